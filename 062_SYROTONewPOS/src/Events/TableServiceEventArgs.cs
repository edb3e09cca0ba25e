/*
 * Builds the table-service dialog from a PickImage message. An '@'-separated title gives the
 * translated text, an optional map image at field 4 and optional analytics JSON at field 5. A
 * '|'-separated image list becomes the buttons. Exceptions here are not caught, so malformed input
 * propagates to the caller.
 */
using SYROTO.NewPOS.Common;
using SYROTO.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
  public class TableServiceEventArgs : KioskEventArgs
  {
    public string Text { get; set; }
    public string MapImage { get; set; }
    public List<DialogButton> ZoneButtons { get; set; }
    public DialogButton ReturnButton { get; set; }
    public DialogButton NoThanksButton { get; set; }
    public AnalyticsEventArgs AnalyticsInfo { get; set; }

    private const int TITLE_FIELD_LBL = 0;
    private const int TITLE_FIELD_LBL_COLOR = 1;
    private const int TITLE_FIELD_SCR_BG_COLOR = 2;
    private const int TITLE_FIELD_SCR_BORDER_COLOR = 3;
    private const int TITLE_FIELD_IMAGE_PNG = 4;
    private const int TITLE_FIEL_ANALYTICS_INFO = 5;

    public static TableServiceEventArgs ForPickImage(string title, string images, string id)
    {
      var dialog = new TableServiceEventArgs();

      var splittedTitle = title.Split('@');

      dialog.Text = FormatHelper.Translate_I18N(splittedTitle[TITLE_FIELD_LBL]);

      if(splittedTitle.Count() > TITLE_FIELD_IMAGE_PNG)
      {
        dialog.MapImage = splittedTitle[TITLE_FIELD_IMAGE_PNG];
      }

      if(splittedTitle.Count() > TITLE_FIEL_ANALYTICS_INFO)
      {
        dialog.AnalyticsInfo = AnalyticsEventArgs.FromJson(splittedTitle[TITLE_FIEL_ANALYTICS_INFO], dialog.Text);
      }

      // This is null when no analytics field was sent, and each button then gets a null analytics
      // key.
      var screenNameAnalyticsKey = dialog.AnalyticsInfo?.ScreenNameKey;

      var imagesInfo = images.Split('|');

      // Button indexes are 1-based and follow image order.
      var cntImages = imagesInfo.Select((i, index) => DialogButton.ForTableService(i, index + 1, screenNameAnalyticsKey)).ToList();

      if(cntImages.Count < 3)
      {
        throw new Exception("This table service event is not configured to send back enough buttons");
      }
      // The last image is Return, the one before it is No Thanks, and the rest are zones:
      // "a|b|c|d" gives zones a and b, No Thanks c and Return d.
      dialog.ReturnButton = cntImages.Last();
      cntImages.RemoveAt(cntImages.Count - 1);

      dialog.NoThanksButton = cntImages.Last();
      cntImages.RemoveAt(cntImages.Count - 1);

      dialog.ZoneButtons = cntImages;
      dialog.SyncMessageID = id;

      return dialog;
    }
  }
}
