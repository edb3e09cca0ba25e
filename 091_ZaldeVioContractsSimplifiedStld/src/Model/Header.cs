/*
 * Holds per-record metadata; the constructor sets only ViewType, and Record.Key reads and writes
 * RecordId.
 */
namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class Header
    {
        public string ViewType;
        public int RecordId;
        public int OrderRecordId;
        public string RecordTimestamp;
        public int StoreId;

        public Header(string viewType)
        {
            this.ViewType = viewType;
        }
    }
}
