/*
 * Drives the promotion area: a logo, a rotating pair of message and image with fade storyboards,
 * and a slideshow location, all read from the main window's current ContentSchedule.
 * UpdatePromoItems stores a pending message, and PromoAnimationFinished acts only once both
 * fade-outs have completed, or on the first call. It then applies the pending update or advances
 * to the next pair. Each UpdateCurrentPromo starts the fade-ins, each fade-in completion starts
 * its fade-out, and each fade-out completion re-enters PromoAnimationFinished, which keeps the
 * rotation going. The storyboards exist only when PromoAreaEnabled is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Alridex.ORB.MediaScheduler;
using Alridex.Utils;
using taldero.Module;

namespace Alridex.ORB.View
{
    /// <summary>
    /// Interaction logic for PromotionInfo.xaml
    /// </summary>
    public partial class PromotionInfo
    {
        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.Orb);

        private readonly Storyboard _sbPromoMessageAnimationFadeIn;

        private readonly Storyboard _sbPromoImageAnimationFadeIn;

        private readonly Storyboard _sbPromoMessageAnimationFadeOut;

        private readonly Storyboard _sbPromoImageAnimationFadeOut;

        /// <summary>
        /// Held until the running slide's animations finish, so a schedule change never cuts a fade
        /// short.
        /// </summary>
        private OrbScheduleMessage _pendingUpdateMessage;

        /// <summary>
        /// Shared index into both lists; it wraps at the length of the longer one.
        /// </summary>
        private int _currentPromo;

        /// <summary>
        /// Both flags must be true before the next slide or update starts.
        /// </summary>
        private bool _messageAniFinished;
        private bool _imageAniFinished;

        private List<string> _promoMessages = new List<string>();

        private List<BitmapImage> _promoImageSources = new List<BitmapImage>();

        /// <summary>
        /// Lets the first update through without waiting for animations; ModuleUnloaded sets it
        /// again.
        /// </summary>
        private bool _firstTime = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionInfo" /> class.
        /// </summary>
        public PromotionInfo()
        {
            InitializeComponent();

            // Merged before the storyboards are looked up, so FindResource can also search these
            // styles.
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = ORBSettings.Current.StylesUri });

            PromoSlideShow.DefaultPromotionTimeInSeconds = ORBSettings.Current.DefaultSlideTimeInSeconds;

            if (ORBSettings.Current.PromoAreaEnabled)
            {
                imgLogo.Visibility = Visibility.Visible;
                imgPromoImage.Visibility = Visibility.Visible;
                txtPromoMessage.Visibility = Visibility.Visible;

                // All four storyboards take their duration from the same setting.
                _sbPromoMessageAnimationFadeOut = SetAnimation(ORBSettings.Current.PromoMessageDelayUpdateInSeconds, "sbPromoMessageFadeOut");
                _sbPromoImageAnimationFadeOut = SetAnimation(ORBSettings.Current.PromoMessageDelayUpdateInSeconds, "sbPromoImageFadeOut");
                _sbPromoMessageAnimationFadeIn = SetAnimation(ORBSettings.Current.PromoMessageDelayUpdateInSeconds, "sbPromoMessageFadeIn");
                _sbPromoImageAnimationFadeIn = SetAnimation(ORBSettings.Current.PromoMessageDelayUpdateInSeconds, "sbPromoImageFadeIn");

                _sbPromoMessageAnimationFadeIn.Completed += _sbPromoMessageAnimationFadeIn_Completed;
                _sbPromoImageAnimationFadeIn.Completed += _sbPromoImageAnimationFadeIn_Completed;

                _sbPromoMessageAnimationFadeOut.Completed += _sbPromoMessageAnimationFadeOut_Completed;
                _sbPromoImageAnimationFadeOut.Completed += _sbPromoImageAnimationFadeOut_Completed;
            }
        }

        public void ModuleUnloaded()
        {
            // The storyboards are only created when the area is enabled, so they are only stopped
            // then.
            if (ORBSettings.Current.PromoAreaEnabled)
            {
                this._sbPromoImageAnimationFadeIn.Stop();
                this._sbPromoImageAnimationFadeOut.Stop();
                this._sbPromoMessageAnimationFadeIn.Stop();
                this._sbPromoMessageAnimationFadeOut.Stop();

                this.imgLogo.Source = null;
                this._promoImageSources.Clear();
                this._promoMessages.Clear();
                this._currentPromo = 0;
            }

            _firstTime = true;
        }

        /// <summary>
        /// Updates the promo items.
        /// </summary>
        /// <param name="orbSchedulerMessage">The message.</param>
        public void UpdatePromoItems(OrbScheduleMessage orbSchedulerMessage)
        {
            if (ORBSettings.Current.PromoAreaEnabled)
            {
                _pendingUpdateMessage = orbSchedulerMessage;
                PromoAnimationFinished();
            }
        }

        private void PromoAnimationFinished()
        {
            if ((_messageAniFinished && _imageAniFinished) || _firstTime)
            {
                // The flags are cleared before the next slide starts, so one storyboard finishing
                // alone cannot advance it.
                _firstTime = _messageAniFinished = _imageAniFinished = false;

                if (_pendingUpdateMessage != null)
                {
                    Update();
                }
                else
                {
                    UpdateCurrentPromo();
                }
            }
        }

        private void Update()
        {
            // The logo comes from the window's current ContentSchedule; a missing Logo parameter
            // passes null to Util.BitmapImageZip.
            var parameterMessage = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault(p => p.ParameterName == "Logo");
            string valueLogo = parameterMessage != null ? parameterMessage.ParameterValue : null;

            this.imgLogo.Source = Util.BitmapImageZip(valueLogo);

            this.UpdatePromoMessages(this._pendingUpdateMessage);
            this.UpdatePromoImages(this._pendingUpdateMessage);

            // Cleared before the rotation restarts, so later fade-out completions advance slides
            // instead of repeating the update.
            this._pendingUpdateMessage = null;
            this.UpdateCurrentPromo();
        }

        private void UpdatePromoMessages(OrbScheduleMessage orbSchedulerMessage)
        {
            var parameterMessage = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault(p => p.ParameterName == "PromoMessages");
            string messages = parameterMessage != null ? parameterMessage.ParameterValue : null;

            if (!string.IsNullOrEmpty(messages))
            {
                // "a|b|c" gives three messages; a missing or empty parameter keeps the previous
                // list.
                this._promoMessages = messages.Split('|').ToList();
            }

            // Guarantees at least one entry so UpdateCurrentPromo can show index 0.
            if (this._promoMessages.Count == 0)
            {
                this._promoMessages.Add(string.Empty);
            }
        }

        private void UpdatePromoImages(OrbScheduleMessage orbSchedulerMessage)
        {

            var parameterMessage = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault(p => p.ParameterName == "PromoImages");
            string images = parameterMessage != null ? parameterMessage.ParameterValue : null;

            // "x.png|y.png" loads two images; a missing or empty parameter keeps the previous
            // images.
            if (!string.IsNullOrEmpty(images))
            {
                string[] imagePaths = images.Split('|');
                this._promoImageSources = new List<BitmapImage>(imagePaths.Length);

                foreach (string path in imagePaths)
                {
                    this._promoImageSources.Add(Util.BitmapImageZip(path));
                }

                if (this._promoImageSources.Count == 0)
                {
                    this._promoImageSources.Add(new BitmapImage());
                }
            }
        }

        private void UpdateCurrentPromo()
        {
            // With a single pair, both flags are set at once and the fade-in handlers return
            // early, so no fade-out runs and the pair stays until the next UpdatePromoItems.
            if (this._promoMessages.Count == 1 && this._promoImageSources.Count == 1)
            {
                this.txtPromoMessage.Text = _promoMessages[0];
                this.imgPromoImage.Source = _promoImageSources[0];
                _messageAniFinished = _imageAniFinished = true;
            }
            else
            {
                // With 3 messages and 2 images, index 2 shows the third message with no image, and
                // the index then wraps from 3 back to 0.
                this.txtPromoMessage.Text = this._currentPromo < this._promoMessages.Count ? this._promoMessages[this._currentPromo] : string.Empty;
                this.imgPromoImage.Source = this._currentPromo < this._promoImageSources.Count ? this._promoImageSources[this._currentPromo] : null;

                if (++this._currentPromo >= Math.Max(this._promoMessages.Count, this._promoImageSources.Count))
                {
                    this._currentPromo = 0;
                }
            }

            this._sbPromoMessageAnimationFadeIn.Begin(this);

            // Without an image the image flag is set directly, so only the message fade-out gates
            // the next slide.
            if (this.imgPromoImage.Source != null)
            {
                this._sbPromoImageAnimationFadeIn.Begin(this);
            }
            else
            {
                _imageAniFinished = true;
            }

            this.ReloadPromoImageArea();
        }

        private void ReloadPromoImageArea()
        {
            var parameterMessage = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault(p => p.ParameterName == "PromoImageArea");
            string value = parameterMessage != null ? parameterMessage.ParameterValue : null;

            if (!string.IsNullOrEmpty(value))
            {
                // The slideshow keeps its previous locations when the parameter is missing or
                // empty.
                this.PromoSlideShow.MediaLocations = value;
            }
        }

        private void _sbPromoMessageAnimationFadeOut_Completed(object sender, EventArgs e)
        {
            _messageAniFinished = true;
            PromoAnimationFinished();
        }

        private void _sbPromoImageAnimationFadeOut_Completed(object sender, EventArgs e)
        {
            _imageAniFinished = true;
            PromoAnimationFinished();
        }

        private void _sbPromoMessageAnimationFadeIn_Completed(object sender, EventArgs e)
        {
            if (_promoMessages.Count == 1 && _promoImageSources.Count == 1)
            {
                return;
            }

            _sbPromoMessageAnimationFadeOut.Begin();
        }

        private void _sbPromoImageAnimationFadeIn_Completed(object sender, EventArgs e)
        {
            if (_promoMessages.Count == 1 && _promoImageSources.Count == 1)
            {
                return;
            }

            _sbPromoImageAnimationFadeOut.Begin();
        }

        /// <summary>
        /// Looks up the named storyboard, which FindResource requires to exist, and sets its
        /// duration to the given whole seconds.
        /// </summary>
        private Storyboard SetAnimation(int duration, string storyboardName)
        {
            Storyboard sb = (Storyboard)FindResource(storyboardName);
            sb.Duration = new Duration(TimeSpan.FromSeconds(duration));
            sb.Name = storyboardName;
            return sb;
        }
    }
}
