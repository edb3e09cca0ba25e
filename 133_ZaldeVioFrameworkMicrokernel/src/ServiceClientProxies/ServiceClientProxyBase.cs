using System;
using System.ServiceModel;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;

namespace ZaldeVio.Framework.Microkernel.ServiceClientProxies
{
	/// <summary>
	/// The proxy is marked serializable, so its fields, including the channel manager, are part of
	/// its serialized form.
	/// </summary>
	[Serializable]
	public abstract class ServiceClientProxyBase<T> : IDisposable where T : class
	{
		private readonly IChannelManager<T> _channelManager;

		protected ServiceClientProxyBase(IChannelManager<T> channelManager)
		{
			_channelManager = channelManager;
		}

		public void Dispose()
		{
			// Disposing releases the channel manager only when it implements IDisposable.
			var disposable = ChannelManager as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		protected T Dest
		{
			get
			{
				T channel = ChannelManager.CurrentChannel;
				// A channel in an unusable state is discarded via Reset and the getter retries.
				// This recurses for as long as Reset keeps producing unusable channels.
				if (((ICommunicationObject) channel).State.IsUsable())
					return channel;

				ChannelManager.Reset();
				return Dest;
			}
		}

		private IChannelManager<T> ChannelManager
		{
			get { return _channelManager; }
		}

		/// <summary>
		/// Creating a copy requires the derived type to have a public constructor taking just an
		/// IChannelManager, otherwise GetConstructor returns null and this throws.
		/// </summary>
		public ServiceClientProxyBase<T> WithChannelManager(IChannelManager<T> channelManager)
		{
			return
				(ServiceClientProxyBase<T>)
				GetType().GetConstructor(new[] { typeof (IChannelManager<T>) }).Invoke(new object[] { channelManager });
		}

		protected void HandleException(Exception ex)
		{
			// The channel is always reset. Only endpoint-not-found and server-busy errors are
			// rethrown, wrapped; other exceptions return normally.
			ChannelManager.Reset();
            
			// If we have some specific exceptions thrown we may rethrow them here.

			if (ex is EndpointNotFoundException || ex is ServerTooBusyException)
			{
				throw new ServiceCommunicationException("Communication error with service '{0}'".Fmt(typeof(T).Name), ex);
			}
		}

		protected IDisposable GetSubOperationContext()
		{
			return new SubOperationContext();
		}
	}

	/// <summary>
	/// Sets the <see cref="OperationContext"/> to point to the current scope only, and then 
	/// restores the context back to its original value.
	/// </summary>
	/// <remarks>
	/// Use this when making two interdependent service requests in the same plugin, thread or operation context.
	/// For example:
	/// <code>
	/// public ImsItem GetItemById(string id, string locale)
	/// {
	///		using (GetSubOperationContext())
	///		{
	///			SelectedItem item = Dest.GetSelectedItems(id).FirstOrDefault();
	///			if (item == null)
	///				throw new ArgumentException("Could not find selected item with id {0}".Fmt(id));
	/// 
	///			SelectedItemDataVersion dataVersion = Dest.GetSelectedVersion(item.Rid.ToString(), locale);
	///			if (dataVersion == null)
	///				throw new ArgumentException("Could not find data version for selected item with id {0}".Fmt(id));
	///		}
	/// 
	///		// Do something here with selected item and data version
	///		return ...;
	/// }
	/// </code>
	/// </remarks>
	internal class SubOperationContext : IDisposable
	{
		private readonly OperationContext _ctx;

		public SubOperationContext()
		{
			// The current context is saved and cleared so calls in this scope do not reuse it.
			// Dispose restores it, so scopes must be disposed on the same thread in nesting order.
			_ctx = OperationContext.Current;
			OperationContext.Current = null;
		}

		public void Dispose()
		{
			OperationContext.Current = _ctx;
		}
	}
}
