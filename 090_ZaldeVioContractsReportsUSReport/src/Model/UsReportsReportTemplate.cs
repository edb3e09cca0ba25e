/*
 * Adds receipt-formatting helpers to the report template base. Number, date and time helpers
 * forward to base overloads with fixed formats or rounding rules. Wrapper helpers surround text
 * with control tags for bold, inverted, hidden, underlined, big, barcode and double-size output,
 * and LineBreaks word-wraps free text to a column width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class UsReportsReportTemplate<T> : ReportTemplateBase<T>
        where T : IViewModel
    {
        /// <summary>
        /// Drops the fraction when it is at most 0.5 and otherwise passes the full number, e.g.
        /// 12.50 is formatted as 12 and 12.51 as 12.51. A negative number has a fraction of zero or
        /// below, so it is always truncated toward zero, e.g. -12.7 becomes -12.
        /// </summary>
        public string Truncate (
            decimal number,
            string decimalSeparator,
            string thousandSeparator,
            int decimalPlaces,
            int size = 39,
            Pad align = Pad.Left)
        {
            decimal roundDecimalNumber = number - Math.Truncate (number);

            if (roundDecimalNumber <= 0.5m)
                return Decimal (
                Math.Truncate (number),
                decimalSeparator,
                thousandSeparator,
                decimalPlaces,
                size,
                align
            );
              
            
            return Decimal (
                number,
                decimalSeparator,
                thousandSeparator,
                decimalPlaces,
                size,
                align
            );
        }

        /// <summary>
        /// Uses the shared date format with each dash replaced by a slash, e.g. a format dd-MM-yyyy
        /// becomes dd/MM/yyyy.
        /// </summary>
        public string Date (
            DateTime dateTime,
            int size = 39,
            Pad align = Pad.Left)
        {
            return Date (
                dateTime,
                Model.DateTimeFormats.DateFormat.Replace("-", "/"),
                size,
                align: 0
            );
        }

        public string Time (
            Framework.Time time,
            int size = 39,
            Pad align = Pad.Left)
        {
            return Time (
                time,
                Model.DateTimeFormats.TimeFormat,
                size,
                align: 0
            );
        }

        /// <summary>
        /// At hour 0 only the literal text 00:00 is rewritten, so midnight prints as 24:00 while
        /// 00:30 stays unchanged.
        /// </summary>
        public string Time24(
            Framework.Time time,
            string format,
            int size = 39,
            Pad align = Pad.Left)
        {
            if(time.Hour == 00)
                return Time (time, format, size, align).Replace ("00:00", "24:00");
            
            return Time (time, format, size, align);
        }

        /// <summary>
        /// Doubles the level, e.g. level 3 gives 6.
        /// </summary>
        public int ScreenLevel (int level)
        {
            return level * 2;
        }
        
        public string CutPaper ()
        {
            return "<@Cut>";
        }
        
        /// <summary>
        /// Joins all pieces with Environment.NewLine inside one tag pair; like Bold and DoubleSize,
        /// calling it with no arguments makes Aggregate throw InvalidOperationException.
        /// </summary>
        public string InvertedColor (params string [] text) 
        {
            return $"<@ReverseOn>{text.Aggregate((current, next) => current + Environment.NewLine + next)}<@ReverseOff>";
        }
        
        public string Hide(string text)
        {
            return $"<@HideOn>{text}<@HideOff>";
        }
        
        public string Bold (params string [] text)
        {
            return $"<@BoldOn>{text.Aggregate((current, next) => current + Environment.NewLine + next)}<@BoldOff>";
        }
        
        public string UnderLine(string text)
        {
            return $"<@UnderLineOn>{text}<@UnderLineOff>";
        }
        
        public string BigChar (string text)
        {
            return $"<@BigCharOn>{text}<@BigCharOff>";
        }
        
        public string BarCode (string text)
        {
            return $"<@BarCodeOn>{text}<@BarCodeOff>";
        }
        
        public string DoubleSize (params string [] text)
        {
            return $"<@DoubleCharOn>{text.Aggregate((current, next) => current + Environment.NewLine + next)}<@DoubleCharOff>";
        }

        /// <summary>
        /// Packs space-separated words greedily, and each word keeps a trailing space. Before a
        /// word is added, the line plus a space plus the word is measured, which equals the line's
        /// length after adding, so a line, trailing space included, stays within lineSize unless
        /// one word alone is longer. E.g. "ab cd ef" at width 6 gives "ab cd " and "ef ", joined
        /// with "\n".
        /// </summary>
        public string LineBreaks (string originValue, int lineSize)
        {
            var returnValue = new List<string>();

            string actualLine = string.Empty;
            
            originValue.Split(' ').Each(letter => 
            {
                if ((actualLine + ' ' + letter).Length > lineSize)     
                {
                    returnValue.Add(actualLine);
                    actualLine = string.Empty;
                }
                
                actualLine += letter + " ";
            });
            
            returnValue.Add (actualLine);

            return returnValue.Join ("\n");
        }
    }
}
