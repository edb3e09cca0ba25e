/*
 * Builds the dialog for an offer that was not applied from a PickImage message. The first '@'
 * field of the title becomes the text, and a '|'-separated image list supplies up to three buttons
 * plus offer details. Any parsing exception is logged and the partly filled dialog is still
 * returned, so callers can see null buttons or names.
 */
using SYROTO.NewPOS.Common;
using SYROTO.Common.Logging;
using System;
using System.Linq;
using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
  public class OfferNotAppliedEventArgs : KioskEventArgs
  {
    private const int TITLE_FIELD_MSG = 0;
    public string Text { get; set; }
    public string OfferName { get; set; }
    public string OfferDescription { get; set; }
    public string OfferNameDefaultLanguage {  get; set; }
    public DialogButton YesButton { get; set; }
    public DialogButton NoButton { get; set; }
    public DialogButton SeeConditionsButton { get; set; }

    public static OfferNotAppliedEventArgs ForPickImage(string title, string images, string id)
    {
      var dialog = new OfferNotAppliedEventArgs();
      try
      {
        dialog.SyncMessageID = id;

        var splittedTitle = title.Split('@');

        dialog.Text = splittedTitle[TITLE_FIELD_MSG];

        var sizesAndImages = images.Split('|');

        // String.Split yields at least one element, so a non-null images string always produces
        // the Yes button.
        if(sizesAndImages.Count() > 0)
        {
          dialog.YesButton = new DialogButton(sizesAndImages[0], DialogButtonAction.BTApplyOffer, null);
        }
        if(sizesAndImages.Count() > 1)
        {
          dialog.NoButton = new DialogButton(sizesAndImages[1], DialogButtonAction.BTReturnToOrderCycle, null);
          dialog.NoButton.CausesTransition = true;
        }
        if(sizesAndImages.Count() > 2)
        {
          dialog.SeeConditionsButton = new DialogButton(sizesAndImages[2], DialogButtonAction.Unhandled, null);
        }
        if(sizesAndImages.Count() > 3)
        {
          // The fourth entry is name@description with an optional third default-language field;
          // without that field the default-language name falls back to the plain name, so "A@B"
          // gives A, B, A.
          var offerInfo = sizesAndImages[3].Split('@');

          dialog.OfferName = offerInfo[0];
          dialog.OfferDescription = offerInfo[1];
          dialog.OfferNameDefaultLanguage = offerInfo.Count() > 2 ? offerInfo[2] : offerInfo[0];
        }
      }
      catch(Exception ex)
      {
        LogHelper.Log.ErrorFormat("Exception parsing a PickImage dialog message: {0}", ex.ToString(), LogEventID.NPOSExceptions);
      }

      return dialog;
    }
  }
}
