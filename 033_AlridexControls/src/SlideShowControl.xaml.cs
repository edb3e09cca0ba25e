/*
 * Runs a looping slideshow of images and .wmv videos, each shown for a set number of seconds. The
 * item list is rebuilt whenever MediaLocations changes or Start is called, and
 * SetPromotionImageSource loads the current item. It then sets the MediaIn storyboard's length to
 * the fade time plus the item's time. MediaIn completing starts MediaOut, and MediaOut completing
 * loads the next item, so the cycle runs through the two storyboards' Completed events. Hiding the
 * control stops it and showing it resumes it. A one-second timer reloads a video that stays at
 * position zero for two ticks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Alridex.Controls.Effects;
using Alridex.Utils;
using taldero.Module;

namespace Alridex.Controls
{
    public partial class SlideShowControl : UserControl
    {
        public string MediaLocations
        {
            get { return (string)GetValue(MediaLocationsProperty); }
            set { SetValue(MediaLocationsProperty, value); }
        }

        public static readonly DependencyProperty MediaLocationsProperty = DependencyProperty.Register("MediaLocations", typeof(string), typeof(SlideShowControl),
                                                                                                       new FrameworkPropertyMetadata(OnMediaLocationChanged));
        /// <summary>
        /// A null value becomes an empty list, which clears the display. An empty string instead
        /// splits into one empty entry, whose loading is skipped but whose storyboards still run.
        /// </summary>
        private static void OnMediaLocationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var ctrl = (SlideShowControl)obj;
            ctrl.Start(ctrl.MediaLocations == null ? new List<string>() : ctrl.MediaLocations.Split('|').ToList());
        }


        /// <summary>
        /// Lets the control react to its own Visibility, which has no change callback here: hiding
        /// stops playback and showing restarts it.
        /// </summary>
        private readonly DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(UIElement));
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.WSC);
        private readonly List<SlideShowItem> _currentMediaList = new List<SlideShowItem>();
        private readonly Storyboard _mediaIn;
        private readonly Storyboard _mediaOut;
        /// <summary>
        /// Watchdog for video playback, started only in movie_MediaOpened.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer() {Interval = TimeSpan.FromSeconds(1)}; 
        private TimeSpan _zeroPosition = TimeSpan.FromSeconds(0);
        private int _currentIndex;

        private bool _shouldMediaBeRunning;
        /// <summary>
        /// Records that the previous tick already saw the playing video at zero; a second such tick
        /// in a row forces a reload.
        /// </summary>
        private bool _lastPositionWasZero;

        /// <summary>
        /// The XAML resources must contain storyboards named MediaIn and MediaOut; their Completed
        /// handlers drive the whole cycle.
        /// </summary>
        public SlideShowControl()
        {
            InitializeComponent();
            descriptor.AddValueChanged(this, VisibilityChanged);
            _mediaIn = (Storyboard)Resources["MediaIn"];
            _mediaIn.Completed += MediaIn_Completed;
            _mediaOut = (Storyboard)Resources["MediaOut"];
            _mediaOut.Completed += MediaOut_Completed;
            movie.Effect = new DeeperColorEffect();

            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// Unlike the property callback, a null or empty MediaLocations does nothing here, so the
        /// current show keeps running.
        /// </summary>
        public void Start()
        {
            if (string.IsNullOrEmpty(MediaLocations) == false)
            {
                Start(MediaLocations.Split('|').ToList());
            }
        }

        /// <summary>
        /// Each entry is "path" or "path#seconds". For example, "a.jpg#5" shows a.jpg for 5
        /// seconds, while "a.jpg" or "a#b#3" uses DefaultPromotionTimeInSeconds with the whole
        /// string as the path.
        /// </summary>
        public void Start(List<string> mediaList)
        {
            Stop();
            _currentMediaList.Clear();
            foreach (var m in mediaList)
            {
                double mediaTime;
                string pathToMedia;
                if (m.Split('#').Count() == 2 && double.TryParse(m.Split('#').Last(), out mediaTime))
                {
                    pathToMedia = m.Split('#').First();
                }
                else
                {
                    pathToMedia = m;
                    mediaTime = DefaultPromotionTimeInSeconds;
                }
                _currentMediaList.Add(new SlideShowItem() { MediaLocation = pathToMedia, MediaTimeInSeconds = mediaTime });
            }
            SetPromotionImageSource();
        }

        /// <summary>
        /// Resets to the first item but keeps the list. The timer is not stopped, yet with
        /// _shouldMediaBeRunning false its ticks only clear _lastPositionWasZero.
        /// </summary>
        public void Stop()
        {
            _mediaIn.Stop();
            _mediaOut.Stop();
            _currentIndex = 0;
            movie.Stop();
            movie.Source = null;
            image.Source = null;
            _shouldMediaBeRunning = false;
            _log.Debug(string.Format("Slideshow '{0}' stopped.", Name));
        }

        /// <summary>
        /// With a single item, MediaOut never starts, so that item stays on screen and is not
        /// reloaded.
        /// </summary>
        private void MediaIn_Completed(object sender, EventArgs e)
        {
            if (_currentMediaList.Count > 1)
            {
                _mediaOut.Begin();
            }
        }

        /// <summary>
        /// While the control is hidden the cycle pauses here; VisibilityChanged picks it up again.
        /// </summary>
        private void MediaOut_Completed(object sender, EventArgs e)
        {
            if (Visibility == System.Windows.Visibility.Visible)
            {
                SetPromotionImageSource();
            }
        }

        /// <summary>
        /// Loads the item at _currentIndex, times MediaIn for it, advances the index and starts
        /// MediaIn. Load errors are logged, and the storyboard still runs.
        /// </summary>
        private void SetPromotionImageSource()
        {
            image.Source = null;
            movie.Source = null;
            _shouldMediaBeRunning = false;
            _timer.Stop();
            if (_currentMediaList.Count() == 0)
            {
                return;
            }
            if (_currentMediaList.Count() > 0)
            {
                string mediaLocation = _currentMediaList[_currentIndex].MediaLocation;
                if (String.IsNullOrEmpty(mediaLocation) == false)
                {
                    try
                    {
                        // If the .wmv URI comes back null, neither element's visibility changes,
                        // so the storyboards target whichever element was visible before.
                        if (mediaLocation.EndsWith(".wmv"))
                        {
                            Uri uriIfFileExists = Util.GetUriFromMediaString(mediaLocation);
                            if (uriIfFileExists != null)
                            {
                                image.Visibility = Visibility.Hidden;
                                movie.Visibility = Visibility.Visible;
                                movie.Source = uriIfFileExists;
                                movie.Play();
                            }
                        }
                        else
                        {
                            movie.Visibility = Visibility.Hidden;
                            image.Visibility = Visibility.Visible;
                            image.Source = mediaLocation.BitmapImageZip();
                        }
                        _log.Debug(string.Format("Slideshow '{0}' started.", Name));
                    }
                    catch (Exception e)
                    {
                        _log.Error(string.Format("An '{0}' occured while trying to load slideshow media file '{1}'. {2}", e.GetType(), mediaLocation, e.Message));
                    }
                }
            }
            // Only the first child of each storyboard is retargeted, to whichever of image or
            // movie is now visible.
            Storyboard.SetTargetName(_mediaIn.Children.First(), image.Visibility == Visibility.Visible ? image.Name : movie.Name);
            Storyboard.SetTargetName(_mediaOut.Children.First(), image.Visibility == Visibility.Visible ? image.Name : movie.Name);

            // Takes the longest timeline starting at zero as the fade-in. For example, a 1 s fade
            // plus a 5 s item gives a 6 s MediaIn.
            Duration mediaInWithoutDuration = new Duration(TimeSpan.FromSeconds(0));
            foreach (var timeline in _mediaIn.Children)
            {
                if (timeline.BeginTime != null && timeline.BeginTime == TimeSpan.FromSeconds(0))
                {
                    mediaInWithoutDuration = Max(mediaInWithoutDuration, timeline.Duration - (Duration)timeline.BeginTime.Value);
                }
            }
            _mediaIn.Duration = mediaInWithoutDuration + TimeSpan.FromSeconds(_currentMediaList[_currentIndex].MediaTimeInSeconds);

            // The index advances now, so the next MediaOut completion loads the following item,
            // wrapping to 0 after the last.
            if (_currentIndex == _currentMediaList.Count() - 1)
            {
                _currentIndex = 0;
            }
            else
            {
                _currentIndex++;
            }
            _mediaIn.Begin();
        }

        private static Duration Max(Duration a, Duration b)
        {
            return a >= b ? a : b;
        }

        /// <summary>
        /// Stop resets _currentIndex, so showing the control again restarts from the first item.
        /// </summary>
        private void VisibilityChanged(object sender, EventArgs e)
        {
            if(Visibility != Visibility.Visible)
            {
                Stop();
            }
            else
            {
                SetPromotionImageSource();              
            }
        }

        /// <summary>
        /// Used for entries without a valid "#seconds"; it is 0 unless set.
        /// </summary>
        public double DefaultPromotionTimeInSeconds { get; set; }

        private void movie_Loaded(object sender, RoutedEventArgs e)
        {
            _log.Debug(string.Format("Slideshow '{0}' loaded.", Name));
        }

        private void movie_Unloaded(object sender, RoutedEventArgs e)
        {
            _log.Debug(string.Format("Slideshow '{0}' unloaded.", Name));
        }

        private void movie_MediaOpened(object sender, RoutedEventArgs e)
        {
            _log.Debug(string.Format("Slideshow '{0}' media opened.", Name));
            // Arms the watchdog only once a video has actually opened.
            _shouldMediaBeRunning = true;
            _timer.Start();
        }

        private void movie_MediaEnded(object sender, RoutedEventArgs e)
        {
            _log.Debug(string.Format("Slideshow '{0}' media ended. Restarting media.", Name));
            // Rewinding on end makes videos loop for as long as their item is shown.
            movie.Position = new TimeSpan(0);
        }

        private void movie_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            _log.Error(string.Format("Slideshow '{0}' media failed because of a {1}. {2}", Name, e.ErrorException.GetType(), e.ErrorException.Message));
        }

        /// <summary>
        /// A single zero reading can be a loop restart, so the watchdog waits for two consecutive
        /// ticks before treating the video as stalled.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (_shouldMediaBeRunning == true && movie.Position == _zeroPosition)
            {
                if (_lastPositionWasZero == true)
                {
                    _lastPositionWasZero = false;
                    _timer.Stop();
                    _log.Error(string.Format("Slideshow '{0}' has stopped unexpectedly and will be restarted.", Name));
                    movie.Stop();
                    // Clearing and reassigning Source forces the file to reopen; if it opens,
                    // movie_MediaOpened starts the timer again.
                    var uri = movie.Source;
                    movie.Source = null;
                    movie.Source = uri;
                    movie.Play();
                }
                else
                {
                    _log.Debug("Movie is at position zero. Will restart at next timer tick if still stopped.");
                    _lastPositionWasZero = true;
                }
            }
            else
            {
                _lastPositionWasZero = false;
            }
        }
    }

    /// <summary>
    /// One slideshow entry: the media path and how many seconds it stays visible.
    /// </summary>
    public class SlideShowItem
    {
        public string MediaLocation { get; set; }
        public double MediaTimeInSeconds { get; set; }
    }
}
