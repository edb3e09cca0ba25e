/*
 * Builds a Response XML element from the selected order for the main, bun buffer and runner tabs,
 * the recall and held-shift values, the Rows and Columns strings, and two cell lists. Children are
 * written in a fixed order. Each cell's markup comes from its own serializer, and held cells use a
 * separate held-cell form.
 */
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    /// <summary>
    /// Response Record Object
    /// </summary>
    public class Response
    {
        private static readonly XName ResponseTag = "Response";
        private static readonly XName SelectedOrderTag = "SelectedOrder";
        private static readonly XName BunBufferSelectedOrderTag = "BunBufferSelectedOrder";
        private static readonly XName RunnerSelectedOrderTag = "RunnerSelectedOrder";
        private static readonly XName RecallPreviousTag = "RecallPrevious";
        private static readonly XName RecallNextTag = "RecallNext";
        private static readonly XName RecallShiftTag = "RecallShift";
        private static readonly XName RowsTag = "Rows";
        private static readonly XName ColumnsTag = "Columns";
        
        private static readonly XName HeldShiftTag = "HeldShift";
        private static readonly XName CellIdsTag = "CellIds";
        private static readonly XName HeldCellIdsTag = "HeldCellIds";

        /// <summary>
        /// Both lists start empty so that ToXml can call Select on them even when no cells are
        /// added. If either property is set to null later, ToXml throws ArgumentNullException.
        /// </summary>
        public Response()
        {
            Cells = new System.Collections.Generic.List<Cell>();
            HeldCells=new System.Collections.Generic.List<Cell>();
        }

        /// <summary>
        /// Response Id
        /// </summary>
        public long ResponseId { get; set; }

        /// <summary>
        /// Selected Order Id
        /// </summary>
        public string SelectedOrder { get; set; }

        /// <summary>
        /// Held Shift Value
        /// </summary>
        public string HeldShift { get; set; }

        /// <summary>
        /// Recall Next Value
        /// </summary>
        public string RecallNext { get; set; }

        /// <summary>
        /// Recall Previous Value
        /// </summary>
        public string RecallPrevious { get; set; }

        /// <summary>
        /// Recall Shift Value
        /// </summary>
        public string RecallShift { get; set; }

        /// <summary>
        /// Selected Order Id for Bun Buffer Tab
        /// </summary>
        public string BunBufferSelectedOrder { get; set; }

        /// <summary>
        /// Selected Order Id for Runner Tab
        /// </summary>
        public string RunnerSelectedOrder { get; set; }

        public string Rows { get; set; }

        public string Columns { get; set; }

        /// <summary>
        /// Any sequence can be assigned. ToXml enumerates it on each call, so a lazy query runs
        /// again every time.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Cell> Cells { get;set;}

        public  System.Collections.Generic.IEnumerable<Cell> HeldCells { get;set;}
        /// <summary>
        /// Returns XML Format
        /// </summary>
        public XElement ToXml()
        {
            // Null string properties still produce their elements, only empty. For example, a null
            // SelectedOrder writes <SelectedOrder />. Cells are wrapped in CellIds and held cells
            // in HeldCellIds, and an empty list gives an empty wrapper.
            return new XElement(ResponseTag, new XElement(SelectedOrderTag, SelectedOrder),
                new XElement(HeldShiftTag, HeldShift),
                new XElement(RecallNextTag, RecallNext),
                new XElement(RecallPreviousTag, RecallPrevious),
                new XElement(RecallShiftTag, RecallShift),
                new XElement(BunBufferSelectedOrderTag, BunBufferSelectedOrder),
                new XElement(RunnerSelectedOrderTag, RunnerSelectedOrder),
                new XElement(RowsTag,Rows),
                new XElement(ColumnsTag,Columns),
                new XElement(CellIdsTag, Cells.Select(g => g.ToXml())),
                new XElement(HeldCellIdsTag, HeldCells.Select(g => g.HeldCellToXml()))
                );
        }

    }
}
