using System.Collections.Generic;

namespace Alridex.ORB.MediaScheduler
{
    /// <summary>
    /// One schedule of the board (Schedule.&lt;n&gt; in INIT): its screen parameters, among them
    /// the time range "Value" (empty for the default schedule), and its columns.
    /// </summary>
    public class OrbScheduleMessage
    {
        public OrbScheduleMessage()
        {
            Parameters = new List<ParameterMessage>();
            Columns = new List<ColumnMessage>();
        }

        public List<ParameterMessage> Parameters { get; set; }
        public List<ColumnMessage> Columns { get; set; }
    }
}
