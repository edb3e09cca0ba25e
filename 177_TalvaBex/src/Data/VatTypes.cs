using System;
using System.Linq;
using System.Text;

namespace TalvaBex
{
    /// <summary>
    /// One VAT rate in tenths of a percent (18% is 180); 999 marks an unused slot.
    /// </summary>
    public struct Vat
    {
        public int index;
        public int percent;
    }

    /// <summary>
    /// The FCU's VAT rates: MAX_VAT_COUNT entries of 4 digits each.
    /// </summary>
    public class VatTable
    {
        public const int VAT_FIELD_SIZE = 4;
        public Vat[] vats;

        public static VatTable create()
        {
            VatTable t = new VatTable();
            t.vats = new Vat[FiscalPrinter.MAX_VAT_COUNT];
            for (int i = 0; i < t.vats.Length; i++)
            {
                t.vats[i].index = i;
                t.vats[i].percent = 999;
            }
            return t;
        }

        /// <summary>
        /// Reads count rates from data at offset; index numbering starts at firstIndex. False
        /// when the data is short or not numeric.
        /// </summary>
        public bool fromLANNELIXBytesSafe(byte[] data, int offset, int count, int firstIndex)
        {
            try
            {
                FieldReader r = new FieldReader(data, offset);
                Vat[] read = new Vat[count];
                for (int i = 0; i < count; i++)
                {
                    read[i].index = firstIndex + i;
                    read[i].percent = r.num(VAT_FIELD_SIZE);
                }
                vats = read;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] toLANNELIXBytes()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < FiscalPrinter.MAX_VAT_COUNT; i++)
                sb.Append(FieldReader.field(vats != null && i < vats.Length ? vats[i].percent : 999, VAT_FIELD_SIZE));
            return FieldReader.toBytes(sb.ToString());
        }
    }

    /// <summary>
    /// A department (or VAT section) with its rate in tenths of a percent and a 20-character name.
    /// </summary>
    public struct DepartmentVat
    {
        public const int NAME_SIZE = 20;
        public int index;
        public int percent;
        public char[] deptName;

        public string DeptName
        {
            get { return deptName == null ? "" : new string(deptName).TrimEnd('\0', ' '); }
        }
    }

    /// <summary>
    /// Department table: DEP_SIZE8 entries for the VAT sections, DEP_SIZE12 for departments.
    /// Each entry is a 4-digit rate and a 20-character name; replies carry the current day's
    /// table followed by the next day's.
    /// </summary>
    public class DepartmentVatTable
    {
        public const int DEP_SIZE4 = 4;
        public const int DEP_SIZE8 = 8;
        public const int DEP_SIZE12 = 12;
        public const int VAT_SIZE4 = 4;

        public DepartmentVat[] deptVats;

        public DepartmentVatTable()
        {
        }

        public DepartmentVatTable(int size)
        {
            deptVats = new DepartmentVat[size];
            for (int i = 0; i < size; i++)
            {
                deptVats[i].index = i;
                deptVats[i].percent = 999;
                deptVats[i].deptName = new char[DepartmentVat.NAME_SIZE];
            }
        }

        public static DepartmentVatTable create()
        {
            return new DepartmentVatTable(DEP_SIZE8);
        }

        static int entrySize
        {
            get { return VAT_SIZE4 + DepartmentVat.NAME_SIZE; }
        }

        public static int fromLANNELIXBytes(byte[] data, int deptSize, ref DepartmentVatTable current, ref DepartmentVatTable nextDay)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                current = readTable(r, deptSize);
                nextDay = readTable(r, deptSize);
                return ERROR_CODE.EC_ERR_NO_ERROR.toInt();
            }
            catch (Exception)
            {
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }

        static DepartmentVatTable readTable(FieldReader r, int deptSize)
        {
            DepartmentVatTable t = new DepartmentVatTable(deptSize);
            for (int i = 0; i < deptSize; i++)
            {
                t.deptVats[i].percent = r.num(VAT_SIZE4);
                t.deptVats[i].deptName = r.str(DepartmentVat.NAME_SIZE).ToCharArray();
            }
            return t;
        }

        public byte[] toLANNELIXBytes(int deptSize)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < deptSize; i++)
            {
                bool has = deptVats != null && i < deptVats.Length;
                sb.Append(FieldReader.field(has ? deptVats[i].percent : 999, VAT_SIZE4));
                sb.Append(FieldReader.field(has ? deptVats[i].DeptName : "", DepartmentVat.NAME_SIZE));
            }
            return FieldReader.toBytes(sb.ToString());
        }
    }

    /// <summary>
    /// Sales and VAT totals per department of the current day: records of department 2, rate 4,
    /// total 12, VAT 12.
    /// </summary>
    public class DeptVatDistributions
    {
        public struct DeptVatDistribution
        {
            public int index;
            public int percent;
            public long saleTotal;
            public long vatTotal;
        }

        public DeptVatDistribution[] sales = new DeptVatDistribution[0];
        public int count;

        public int fromCmdBytes(byte[] data)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                var list = new System.Collections.Generic.List<DeptVatDistribution>();
                while (!r.AtEnd)
                {
                    DeptVatDistribution d;
                    d.index = r.num(2);
                    d.percent = r.num(4);
                    d.saleTotal = r.lng(12);
                    d.vatTotal = r.lng(12);
                    list.Add(d);
                }
                sales = list.ToArray();
                count = sales.Length;
                return ERROR_CODE.EC_ERR_NO_ERROR.toInt();
            }
            catch (Exception)
            {
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }
    }
}
