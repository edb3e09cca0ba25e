/*
 * Keeps a concurrent map of string properties, filled from -Dname=value arguments or by Set and
 * SetMany. Values are read as strings or converted to a requested type through its TypeDescriptor
 * converter. The class derives from MarshalByRefObject with no lease, so it can be used across
 * application domains. Resolve hands out this instance only when ISystemProperties is asked for.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel
{
	[Export(typeof(ISystemProperties))]
	[Export(typeof(IResolverProvider))]
	public class SystemProperties : MarshalByRefObject, ISystemProperties, IResolverProvider
	{
		private readonly ConcurrentDictionary<string, string> _properties = new ConcurrentDictionary<string, string>();
		private static readonly Type SystemPropertiesContractType = typeof (ISystemProperties);
		
		/// <summary>
		/// Returning null gives the remoting object an unlimited lifetime, so proxies to it do not
		/// expire.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void AddFromArguments(IEnumerable<string> args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}

			foreach (string arg in args)
			{
				if (arg.StartsWith("-D", StringComparison.Ordinal))
				{
					// The first '=' splits key from value: -Da=b=c stores a as b=c, -Dflag without
					// '=' is skipped, and a repeated key keeps its last value.
					int keyEndValueStartIndex = arg.IndexOf('=');
					if (keyEndValueStartIndex != -1)
					{
						string name = arg.Substring(2, keyEndValueStartIndex - 2);
						string value = arg.Substring(keyEndValueStartIndex + 1);

						_properties[name] = value;
					}
				}
			}
		}

		public string Get(string name, string defaultValue = null)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			string value;
			if (!_properties.TryGetValue(name, out value))
			{
				return defaultValue;
			}

			return value;
		}

		public T Get<T>(string name, T defaultValue = default(T))
		{
			string value = Get(name);
			if (value == null)
				return defaultValue;

			// A value the converter cannot parse throws instead of falling back to defaultValue.
			return (T) TypeDescriptor.GetConverter(typeof (T)).ConvertFrom(value);
		}

		public IEnumerable<KeyValuePair<string, string>> GetAll()
		{
			return _properties.ToArray();
		}

		public void Set(string name, string value)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (value != null)
			{
				_properties[name] = value;
			}
			else
			{
				// A null value removes the property instead of storing null.
				_properties.TryRemove(name, out value);
			}
		}

		public void SetMany(IEnumerable<KeyValuePair<string, string>> properties)
		{
			if (properties == null)
			{
				throw new ArgumentNullException("properties");
			}

			foreach (var pair in properties)
			{
				Set(pair.Key, pair.Value);
			}
		}

		public T Resolve<T>(Guid pluginId, string key=null) where T:class
		{
			return typeof (T) == SystemPropertiesContractType ? this as T : default(T);
		}
	}
}
