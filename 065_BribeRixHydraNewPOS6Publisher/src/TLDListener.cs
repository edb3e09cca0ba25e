using System.Linq;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDListener class
	/// </summary>
	public class TLDListener
	{
		/// <summary>
		/// Shared with TLDInterface; every access is locked on the queue object itself.
		/// </summary>
		protected TLDMessageQueue mMessageQueue;

		protected Thread mThread;

		protected bool mStopping;

		/// <summary>
		/// Initializes a new instance of the TLDListener class
		/// </summary>
		/// <param name="messageQueue"></param>
		public TLDListener(TLDMessageQueue messageQueue)
		{
			mMessageQueue = messageQueue;
		}

		/// <summary>
		/// Placeholder loop for the base class; subclasses replace it with their polling loop.
		/// </summary>
		protected virtual void Main()
		{
			while (!mStopping)
			{
				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Lock, then release the signal, the same order TLDInterface.Publish uses, so a wake-up
		/// always finds the message queued.
		/// </summary>
		protected void EnqueueMessage(TLDMessage tldMessage)
		{
			lock (mMessageQueue)
			{
				mMessageQueue.Enqueue(tldMessage);
			}
			mMessageQueue.Signal.Release();
		}

		/// <summary>
		/// Start the listener
		/// </summary>
		public void Start()
		{
			mThread = new Thread(Main);
			mThread.Name = ToString();
			mThread.Start();
		}
		/// <summary>
		/// Stop the listener
		/// </summary>
		public void Stop()
		{
			mStopping = true;
		}
		/// <summary>
		/// Join the listener
		/// </summary>
		public void Join()
		{
			if (mThread != null) mThread.Join();
		}
		/// <summary>
		/// Abort the listener
		/// </summary>
		public void Abort()
		{
			mThread.Abort();
		}

		public bool IsAlive()
		{
			// A thread that was never started counts as not alive.
			return mThread != null && mThread.ThreadState != ThreadState.Stopped;
		}

		public override string ToString()
		{
			return string.Format("TLDListener()");
		}
	}
}
