using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Extensions;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Plugin.ORB.Configuration.ViewModel;
using ZaldeVio.Plugin.ORB.Helpers;
using Media = ZaldeVio.Contracts.ORB.Configurations.Media;

namespace ZaldeVio.Plugin.ORB.Configuration
{
    /// <summary>
    /// Turns a configured schedule into the model the screen draws; colors as CSS rgba, medias as
    /// URLs of the media database. No schedule gives no model.
    /// </summary>
    [Export(typeof(IScheduleParser))]
    public class ScheduleParser : IScheduleParser
    {
        [Import]
        internal IHttpMediaDb HttpMediaDb;

        [Import]
        internal IMediaPathConverter MediaPathConverter;

        public ScheduleViewModel Parser(ScheduleConfig schedule)
        {
            if (schedule == null) return null;

            return new ScheduleViewModel
            {
                Id = schedule.Id.Value,
                BackgroundColor = schedule.BackgroundColor.ToRgba(),
                ArrowColor = schedule.ArrowColor.ToRgba(),
                Font = schedule.Font.Value,
                ColumnsBackgroundColor = schedule.ColumnsBackgroundColor.ToRgba(),
                Title = schedule.Title.Message.Value,
                FooterMessage = schedule.FooterMessage.Message.Value,
                MainArea = GetMedias(schedule.MainArea.Medias),
                PromoArea = GetMedias(schedule.PromoArea.Medias),
                PromoMessages = schedule.PromoArea.Messages.Select(message => message.Text.Value).ToList(),
                Columns = schedule.Columns.Select(column => new ColumnViewModel
                {
                    Name = column.Name.Value,
                    OrderStatus = column.OrderStatus.Value,
                    DoubleColumn = column.DoubleColumn.Value,
                    QuantityVisibleOrders = column.QuantityVisibleOrders.Value
                }).ToList()
            };
        }

        private List<MediaViewModel> GetMedias(IEnumerable<Media> medias)
        {
            return medias.Select(media => new MediaViewModel
            {
                Url = StringParameterHelper.GetMediaUrl(HttpMediaDb, MediaPathConverter, media),
                Seconds = media.Seconds.Value,
                Type = media.Type.Value
            }).ToList();
        }
    }
}
