/*
 * Folds the member elements of a command response, laid out as params/param/value/struct/member,
 * into one OpeningCloseStatusItem. Each member carries one named value, so each step reads that
 * one field and keeps any field set by earlier members. The result holds the first non-default
 * value of each field.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose.Reduce
{
    public class OpeningCloseStatusReduce : Reducer<OpeningCloseStatusItem>
    {
        public OpeningCloseStatusReduce(IMapper mapper) : base(mapper) { }

        protected override OpeningCloseStatusItem Reduce(System.Collections.Generic.IEnumerable<XElement> elements)
        {
            return elements
                .Elements("commandResponse").Elements("params").Elements("param").Elements("value").Elements("struct").Elements("member")
                .Aggregate(default(OpeningCloseStatusItem), (accumulated, current) =>
                {
                    var isOpenDay = false;
                    var isForced = false;
                    var businessDate = default(DateTime);
                    var canOpenClose = false;
                    var errorCode = 0;
                    var numberOfPos = 0;

                    // Names are matched case-sensitively with Equals, so "isForced" must start in
                    // lower case while the other names start in upper case.
                    var element = current.GetElement("name", (string)null);
                    if(element.Equals("command"))
                    {
                        // Only the command string SW_OPENDAY sets IsOpenDay; any other command
                        // leaves it false, which Message reads as closing.
                        isOpenDay = current.Element("value").GetElement("string", string.Empty).Equals("SW_OPENDAY");
                    }
                    else if(element.Equals("isForced"))
                    {
                        isForced = current.Element("value").GetElement<int>("i4", 0) == 1;
                    }
                    else if(element.Equals("BusinessDate"))
                    {
                        businessDate = current.Element("value").GetElement("string", (string)null).ParseExactDateTime("yyyyMMdd");
                    }
                    else if(element.Equals("CanOpenClose"))
                    {
                        canOpenClose = current.Element("value").GetElement<int>("i4", 0) == 1;
                    }
                    else if(element.Equals("ErrorCode"))
                    {
                        errorCode = current.Element("value").GetElement<int>("i4", 0);
                    }
                    else if(element.Equals("NumberOfPos"))
                    {
                        numberOfPos = current.Element("value").GetElement<int>("i4", 0);
                    }

                    // A field that is already set is kept. After the members command SW_OPENDAY
                    // and then isForced 1, the item has IsOpenDay and IsForced true, and a later 0
                    // cannot clear either one. The error is compared through Error.Id, so an
                    // unlisted code reads as 0 and counts as unset.
                    return new OpeningCloseStatusItem(accumulated.IsOpenDay == false ? isOpenDay : accumulated.IsOpenDay, accumulated.IsForced == false ? isForced : accumulated.IsForced, accumulated.BusinessDate == default(DateTime) ? businessDate : accumulated.BusinessDate,
                        accumulated.CanOpenClose == false ? canOpenClose : accumulated.CanOpenClose, accumulated.Error.Id == 0 ? errorCode : accumulated.Error.Id, accumulated.NumberOfPos == 0 ? numberOfPos : accumulated.NumberOfPos);
                });
        }
    }
}
