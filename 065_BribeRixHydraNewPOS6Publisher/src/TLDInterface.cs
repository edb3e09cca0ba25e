using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The type of TLD interface
	/// </summary>
	public enum TLDInterfaceType
	{
		MethodCall,
		FileListener,
		XmlRpcListener
	};

	/// <summary>
	/// Thread-safe delegate for the TLDMessageArrived event
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void TLDMessageArrivedDelegate(object sender, TLDMessageEventArgs e);

	/// <summary>
	/// The TLDInterface class
	/// </summary>
	public class TLDInterface
	{
		/// <summary>
		/// Chooses the message source: listeners built in the constructor, or direct Publish calls
		/// for MethodCall.
		/// </summary>
		private TLDInterfaceType mType;

		private TLDMessageQueue mMessageQueue;

		private List<TLDListener> mTLDListeners;

		private Thread mThread;

		private bool mStopping;

		/// <summary>
		/// Thread-safe event that is fired when new TLD data is available
		/// </summary>
		public event TLDMessageArrivedDelegate TLDMessageArrived
		{
			// Synchronized keeps concurrent add and remove from losing a handler while the
			// delegate is combined.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mTLDMessageArrived += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mTLDMessageArrived -= value;
			}
		}
		private TLDMessageArrivedDelegate mTLDMessageArrived;

		/// <summary>
		/// Initializes a new instance of the TLDInterface class
		/// </summary>
		public TLDInterface(TLDInterfaceType type)
		{
			mType = type;

			mMessageQueue = new TLDMessageQueue();

			mTLDListeners = new List<TLDListener>();

			switch (type)
			{
				case TLDInterfaceType.FileListener:
					// Each key is a listener name and its value a file path; an empty mapping
					// gives zero listeners, which Start treats as failure.
					SettingDictionary sd = new SettingDictionary(ConfigUtil.GetSettingAsString("TLDFileMapping"), true);
                    foreach (string name in sd.Keys)
                    {
						mTLDListeners.Add(new TLDFileListener(name, sd.LookUp(name, true), mMessageQueue));
					}
                    LoggerUtil.LogMessage(0, string.Format("{0} TLDFileListeners were started", mTLDListeners.Count));
					break;
				case TLDInterfaceType.XmlRpcListener:
					SettingDictionary sd2 = new SettingDictionary(ConfigUtil.GetSettingAsString("TLDXmlRpcMapping"), true);
					foreach (string name in sd2.Keys)
					{
						// The value splits at the first colon only, as host:port; a value without
						// a colon makes s[1] throw and stops construction.
						string[] s = sd2.LookUp(name, true).Split(string.Format(":").ToCharArray(), 2);
						mTLDListeners.Add(new TLDXmlRpcListener(name, s[0], int.Parse(s[1]), mMessageQueue));
					}
					LoggerUtil.LogMessage(0, string.Format("{0} TLDXmlRpcListeners were started", mTLDListeners.Count));
					break;
			}
		}

		/// <summary>
		/// Dispatch loop: waits up to 100 ms per pass so mStopping is checked at least ten times a
		/// second, and delivers one message for each semaphore release.
		/// </summary>
		private void Main()
		{
			LoggerUtil.LogMessage(0, "TLD interface started");

			while (!mStopping)
			{
				if (mMessageQueue.Signal.WaitOne(100))
				{
					TLDMessage tldMessage = null;
					lock (mMessageQueue)
					{
						if (mMessageQueue.Count > 0)
						{
							tldMessage = mMessageQueue.Dequeue();
						}
					}
					// tldMessage can be null when the queue was already empty, and subscribers
					// then receive an event whose Message is null.
					OnTLDMessageArrived(tldMessage);
				}
			}

			LoggerUtil.LogMessage(0, "TLD interface stopped");
		}

		/// <summary>
		/// Determine if any listeners are running
		/// </summary>
		/// <returns></returns>
		public bool IsListenerAlive()
		{
			bool result = false;
			foreach (TLDListener tldListener in mTLDListeners)
			{
				result |= tldListener.IsAlive();
				if (result) break;
			}
			return result;
		}

		/// <summary>
		/// Start the interface
		/// </summary>
		public void Start()
		{
			// The dispatch thread starts before the listeners so queued messages begin to drain at
			// once.
			mThread = new Thread(Main);
			mThread.Name = "NP6TLD";
			mThread.Start();
			foreach (TLDListener tldListener in mTLDListeners)
			{
				tldListener.Start();
			}
		}
		/// <summary>
		/// Stop the interface
		/// </summary>
		public void Stop()
		{
            foreach (TLDListener tldListener in mTLDListeners)
            {
                tldListener.Stop();
            }
			// Set after the listeners are told to stop; Join then waits for them before the
			// dispatch thread.
			mStopping = true;
		}
		/// <summary>
		/// Join the interface
		/// </summary>
		public void Join()
		{
			foreach (TLDListener tldListener in mTLDListeners)
			{
				tldListener.Join();
			}
			if (mThread != null) mThread.Join();
		}
		/// <summary>
		/// Abort the interface
		/// </summary>
		public void Abort()
		{
			foreach (TLDListener tldListener in mTLDListeners)
			{
				tldListener.Abort();
			}
			mThread.Abort();
		}

		/// <summary>
		/// Thread-safe routine implementation for firing the TLDMessageArrived event
		/// </summary>
		/// <param name="message"></param>
		protected void OnTLDMessageArrived(TLDMessage message)
		{
			if (mTLDMessageArrived != null)
			{
				// Each handler is called on its own, so one that throws does not keep the others
				// from the message.
				Delegate[] invocationList = mTLDMessageArrived.GetInvocationList();
				TLDMessageEventArgs e = new TLDMessageEventArgs(message);
				foreach (TLDMessageArrivedDelegate handler in invocationList)
				{
					try
					{
						handler(this, e);
					}
					catch (Exception x)
					{
						LoggerUtil.LogMessage(0, "TLDInterface.OnTLDMessageArrived event subscriber has thrown an exception", x);
					}
				}
			}
		}

		/// <summary>
		/// Gets the number of listeners
		/// </summary>
		/// <returns></returns>
		public int GetListenerCount()
		{
			return mTLDListeners.Count;
		}

		/// <summary>
		/// Gets the interface type
		/// </summary>
		/// <returns></returns>
		public TLDInterfaceType GetInterfaceType()
		{
			return mType;
		}

		/// <summary>
		/// Publish a TLD text to the interface
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public bool Publish(string xml)
		{
			// Only MethodCall accepts text here; every other type returns false and drops it.
			switch (mType)
			{
				case TLDInterfaceType.MethodCall:
					TLDMessage message = new TLDMessage(AppDomain.CurrentDomain.FriendlyName, xml);
					lock (mMessageQueue)
					{
						mMessageQueue.Enqueue(message);
					}
					// Released after the lock, one count per enqueued message, so the count
					// matches the queue length.
					mMessageQueue.Signal.Release();
					return true;
			}
			return false;
		}
	}
}
