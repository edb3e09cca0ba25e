/*
 * Zoom layout settings: row, column, held-cell and bun-cell counts as ints, plus fonts for items,
 * voided items, cell headers and footers, grill items and orders. No ranges are checked, so zero
 * or negative counts are accepted.
 */
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class ZoomParameters
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public int HeldCells { get; set; }

        public int BunCells { get; set; }

        public Font OrderItemFont { get; set; }

        public Font OrderItemVoidedFont { get; set; }

        public Font CellFooterFont { get; set; }

        public Font CellHeaderFont { get; set; }

        public Font GrillItemFont { get; set; }

        public Font GrillItemVoidedFont { get; set; }

        public Font OrbOrderFont { get; set; }
    }
}
