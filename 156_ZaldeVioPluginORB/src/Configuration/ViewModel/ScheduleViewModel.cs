using System.Collections.Generic;
using ZaldeVio.Contracts.ORB.Messages;

namespace ZaldeVio.Plugin.ORB.Configuration.ViewModel
{
    /// <summary>
    /// The current schedule as the screen draws it: part of the configuration response and, when
    /// the schedule changes, sent to the screen on its own (ScheduleService).
    /// </summary>
    public class ScheduleViewModel : MessageOrbBase
    {
        public string SubTopic = "Schedule";
        public int Id { get; set; }
        public string BackgroundColor { get; set; }
        public string ArrowColor { get; set; }
        public string Font { get; set; }
        public string ColumnsBackgroundColor { get; set; }
        public string Title { get; set; }
        public string FooterMessage { get; set; }
        public List<MediaViewModel> MainArea { get; set; }
        public List<MediaViewModel> PromoArea { get; set; }
        public List<string> PromoMessages { get; set; }
        public List<ColumnViewModel> Columns { get; set; }
    }

    public class MediaViewModel
    {
        public string Url { get; set; }
        public int Seconds { get; set; }
        public string Type { get; set; }
    }

    public class ColumnViewModel
    {
        public string Name { get; set; }
        public string OrderStatus { get; set; }
        public bool DoubleColumn { get; set; }
        public int QuantityVisibleOrders { get; set; }
    }
}
