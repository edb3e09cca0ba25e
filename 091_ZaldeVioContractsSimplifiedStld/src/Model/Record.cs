/*
 * A Record pairs a Header with a Data payload, and Key exposes Header.RecordId as the persistence
 * key. The constructor creates the Header, so Key has one to read unless Header is reassigned;
 * Data starts null.
 */
using ZaldeVio.Framework.Persistence;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class Record
    {
        /// <summary>
        /// IgnoreDataMember keeps Key out of serialized output, since the same value already
        /// travels inside Header.
        /// </summary>
        [PersistenceKey]
        [IgnoreDataMember]
        public int Key
        {
            get
            {
                return this.Header.RecordId;
            }
            set
            {
                this.Header.RecordId = value;
            }
        }

        public Header Header;
        public Data Data;
        
        public Record(string viewType)
        {
            this.Header = new Header(viewType);
        }
    }
}
