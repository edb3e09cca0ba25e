#region Using directives
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Alridex.Messages.ORB;
using taldero.Module;
#endregion

namespace Alridex.MiniORB
{
	/// <summary>
	/// This model holds data for a single order ready item.
	/// </summary>
	public class OrderReadyViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged = delegate { };
		public event EventHandler RemoveOrderHandled = delegate { };

		private readonly ORBMessage _message;
		private readonly ResourceDictionary _resources;
		private readonly DateTime _orderAssemblyStartTime;
		private readonly double _orbHeight;
		private string _timeSinceCompletion = "";
		private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.MiniORB);

		private readonly DispatcherTimer _timer;
		private int _index;
		private bool _startOrderRemoval;
		private bool _miniORBItemVisible;
		private bool _miniORBItemReady;
		private DateTime _orderRemovalStartTime;
		private TimeSpan _orderRemovalElapsed;
		private TimeSpan _elapsed;

		/// <summary>
		/// Constructs a new view model instance.
		/// </summary>
		/// <param name="message">The order ready message.</param>
		public OrderReadyViewModel(ORBMessage message, DispatcherTimer timer, int index, ResourceDictionary resources, double height)
		{
			_message = message;
			Index = index;
			_resources = resources;
			_orbHeight = height;

			// Defaults to construction time, so an empty, zero, negative or unparsable ServedTime
			// counts elapsed time from when this item was created.
			_orderAssemblyStartTime = DateTime.UtcNow;
			try
			{
				var time = long.Parse(message.ServedTime);
				if (time > 0)
				{
					var epochTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					// ServedTime is read as Unix seconds, so "90" gives 00:01:30 on 1 January
					// 1970.
					_orderAssemblyStartTime = epochTime.AddSeconds(Convert.ToDouble(time));
				}
			}
			catch (Exception ex)
			{
				_log.Debug("Exception: " + ex);
			}

			_timer = timer;
			// The timer is passed in and its Tick subscription keeps this instance reachable until
			// UnhookTimer is called.
			_timer.Tick += _timer_Tick;
		}

		/// <summary>
		/// Gets the order ready message model.
		/// </summary>
		public ORBMessage Model
		{
			get { return _message; }
		}

		/// <summary>
		/// Returns a message to be published when orders area ready.
		/// This query is created due to the way the POS updates states for a cancelled order. the register cancel notification comes back with state = 4, when no
		/// items remain on the order. We honor this notification for the for the popup orb message, but use that event to generate an OrderReady message to
		/// be published to the NOW! state handler queues.
		/// </summary>
		/// <returns>A publish order ready message.</returns>
		public ORBMessage GetPublishOrderReadyMessage()
		{
			return new ORBMessage
			{
				AllAssemblyMonitorIdentifiers = Model.AllAssemblyMonitorIdentifiers,
				AssemblyMonitorIdentifier = Model.AssemblyMonitorIdentifier,
				DisplayOrderNumber = Model.DisplayOrderNumber,
				SendTime = DateTime.Now,
				PickUpReady = false,
				RegisterIdentifier = Model.RegisterIdentifier,
				OrderState = Model.OrderState,
				OrderKey = Model.OrderKey,
				AutoBumped = Model.AutoBumped,
				ServedTime = Model.ServedTime,
				DisplayOnOrb = Model.DisplayOnOrb
			};
		}

		/// <summary>
		/// Removes the timer from the model, so that when the view model is animated
		/// out of existence the timer no longer has a hold on the view model.
		/// </summary>
		/// <returns>View model.</returns>
		public OrderReadyViewModel UnhookTimer()
		{
			_timer.Tick -= _timer_Tick;
			return this;
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Until StartOrderRemoval is set, the start time is the default value and this
				// span is very large, so only the flag stops removal from firing.
				_orderRemovalElapsed = DateTime.Now.Subtract(_orderRemovalStartTime);
				if (_orderRemovalElapsed.TotalSeconds >= MiniORBSettings.Current.OrderReadyRemovalDelayInSeconds
					&& _startOrderRemoval)
				{
					// Raised on every tick once the delay has passed, as long as the handler stays
					// hooked.
					RemoveOrderHandled(this, EventArgs.Empty);
				}

				_elapsed = DateTime.UtcNow.Subtract(_orderAssemblyStartTime);
				var minutes = 0;
				var seconds = 0;
				// A served time later than the current clock shows as 0:00 instead of a negative
				// value.
				if (_elapsed.CompareTo(TimeSpan.FromSeconds(0)) > 0)
				{
					// Only the minute and second parts are shown, so 1 h 5 min 3 s displays as
					// "5:03".
					minutes = _elapsed.Minutes;
					seconds = _elapsed.Seconds;
				}

				if (_elapsed.TotalSeconds >= MiniORBSettings.Current.OrderReadyWarningInSeconds || _startOrderRemoval)
				{
					// Before the warning threshold or removal, the colour is refreshed only when
					// Index changes.
					PropertyChanged(this, new PropertyChangedEventArgs("TextColor"));
				}

				TimeSinceCompletion = string.Format("{0}:{1:D2}",
					minutes,
					seconds);
				if (!_miniORBItemReady)
				{
					// The first tick makes the item visible, after the time text has been set.
					_miniORBItemReady = true;
					PropertyChanged(this, new PropertyChangedEventArgs("MiniORBItemVisible"));
				}
			}
			catch (Exception ex)
			{
				_log.Error("Exception: " + ex);
			}
		}

		/// <summary>
		/// Gets the possibly anonymous register number used for displaying to the the guest.
		/// </summary>
		public string OrderNumber
		{
			get { return _message.DisplayOrderNumber; }
		}

		/// <summary>
		/// Gets the unique identifier for the order.
		/// </summary>
		public string OrderKey
		{
			get { return _message.OrderKey; }
		}

		/// <summary>
		/// Gets the height of an orb item.
		/// </summary>
		public double ItemHeight
		{
			// Items share the board height equally; 600 with 5 visible gives 120 each.
			get { return _orbHeight/MiniORBSettings.Current.ORBTotalVisible; }
		}

		/// <summary>
		/// Gets a value indicating whether the elapsed time since order ready should 
		/// be displayed to the guest.
		/// </summary>
		public bool DisplayTime
		{
			get { return MiniORBSettings.Current.DisplayTimeFeature; }
		}

		/// <summary>
		/// Gets or sets the time elapsed since the order was completed.
		/// </summary>
		public string TimeSinceCompletion
		{
			get { return _timeSinceCompletion; }
			set
			{
				_timeSinceCompletion = value;
				PropertyChanged(this, new PropertyChangedEventArgs("TimeSinceCompletion"));
			}
		}

		/// <summary>
		/// Gets or sets the visibility value. It is wrapped with a ready flag to prevent
		/// flicker of elements being position for animation.
		/// </summary>
		public bool MiniORBItemVisible
		{
			get { return _miniORBItemVisible && _miniORBItemReady; }
			set
			{
				_miniORBItemVisible = value;
				PropertyChanged(this, new PropertyChangedEventArgs("MiniORBItemVisible"));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the timer should start ticking downwards
		/// until removal of the order is triggered.
		/// </summary>
		public bool StartOrderRemoval
		{
			get { return _startOrderRemoval; }
			set
			{
				_startOrderRemoval = value;
				if (_startOrderRemoval)
				{
					// Setting this to true again restarts the removal delay.
					_orderRemovalStartTime = DateTime.Now;
				}
			}
		}

		/// <summary>
		/// Gets the text format color. Changes to animate color change.
		/// </summary>
		public Brush TextColor
		{
			get
			{
				var brush = _resources["MiniORBStandardTextColor"] as SolidColorBrush;
				if (_startOrderRemoval)
				{
					brush = _resources["MiniORBRemovalTextColor"] as SolidColorBrush;
				}
				else
				{
					if (_elapsed.TotalSeconds >= MiniORBSettings.Current.OrderReadyWarningInSeconds)
					{
						brush = _resources["MiniORBElapsedTimeTextColor"] as SolidColorBrush;
					}

					// The pending colour overrides the warning colour for items beyond the visible
					// count.
					if (Index >= MiniORBSettings.Current.ORBTotalVisible)
					{
						brush = _resources["MiniORBPendingTextColor"] as SolidColorBrush;
					}
				}

				// White is used when a resource is missing or is not a SolidColorBrush.
				return brush ?? new SolidColorBrush(Colors.White);
			}
		}

		/// <summary>
		/// Gets or sets the index of the item. This changes based off the contents of the container.
		/// </summary>
		public int Index
		{
			get { return _index; }
			set
			{
				_index = value;
				PropertyChanged(this, new PropertyChangedEventArgs("TextColor"));
				// Items at or beyond the visible count are hidden; 5 visible hides indexes 5 and
				// up.
				MiniORBItemVisible = _index < MiniORBSettings.Current.ORBTotalVisible;
			}
		}
	}
}
