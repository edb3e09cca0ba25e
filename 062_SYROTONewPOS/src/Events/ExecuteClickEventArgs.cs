/*
 * Event arguments for a click: the constructor stores the X and Y coordinates as given strings and
 * the id as SyncMessageID.
 */
#region Using
#endregion

namespace SYROTO.NewPOS.Events
{
    public class ExecuteClickEventArgs : KioskEventArgs
    {
        public ExecuteClickEventArgs(string x, string y, string id)
        {
            X = x;
            Y = y;
            SyncMessageID = id;
        }

        public string X { get; set; }

        public string Y { get; set; }
    }
}
