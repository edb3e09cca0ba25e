/*
 * Internal pairing of a new Record, built for the given view type, with a topic that defaults to
 * SimplifiedStldMessage.DefaultTopic.
 */
namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    internal class View
    {
        public Record Record;
        public string Topic = SimplifiedStldMessage.DefaultTopic;

        public View(string viewType)
        {
            this.Record = new Record(viewType);
        }
    }
}
