using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Represents the <see cref="MethodInfo"/> extensions class.
	/// </summary>
	public static class MethodInfoExtensions {
		/// <summary>
		/// Bound once to the non-public Exception method by reflection. If that method is absent,
		/// GetMethod returns null and this initializer throws when the type is first used.
		/// </summary>
		private static readonly Action<Exception> InternalPreserveStackTrace = (Action<Exception>) Delegate.CreateDelegate(
			typeof (Action<Exception>),
			typeof (Exception).GetMethod(
				"InternalPreserveStackTrace",
				BindingFlags.NonPublic | BindingFlags.Instance));

		/// <summary>
		/// Invokes a method preserving the exception stack-trace.
		/// </summary>
		/// <param name="method">The <see cref="MethodInfo"/> to invoke.</param>
		/// <param name="obj">The object used to invoke the method.</param>
		/// <param name="parameters">Arguments for the invocation.</param>
		/// <returns>The object returned by the invocation.</returns>
		public static object InvokePreservingException(this MethodInfo method, object obj, params object[] parameters) {
			try {
				return method.Invoke(obj, parameters);
			} catch (TargetInvocationException tiex) {
				// Rethrows the real exception from the invoked method instead of the reflection
				// wrapper, so callers can catch the original exception type.
				var ex = tiex.InnerException;
				// Stamps the inner stack trace before the rethrow so the original frames survive
				// "throw ex". A failure here is swallowed, so the exception is still thrown.
				IgnoreErrors(InternalPreserveStackTrace, ex);
				throw ex;
			}
		}

		/// <summary>
		/// Runs the action and discards any exception it throws. A null action is skipped.
		/// </summary>
		private static void IgnoreErrors<T>(Action<T> action, T arg) {
			try {
				if (action != null) {
					action(arg);
				}
			} catch {
				// ignored
			}
		}

		internal static Task<TReturn> InvokeMethodWithWrappedQueryableAsync<TSource,TReturn>(
			this MethodInfo method,
			IQueryable<TSource> source,
			object[] parameters) {
			// A null source is rejected with ArgumentException rather than ArgumentNullException.
			if (source == null) {
				throw new ArgumentException("'source' argument cannot be null.");
			}

			// A null method means the lookup found no matching async method on the resolved
			// extension type.
			if (method == null) {
				throw new InvalidOperationException(
					"Method should only be used for IPersistenceQueryable or IRavenQueryable providers.");
			}

			// Persistence queryables are unwrapped to the query they wrap, because the reflected
			// method expects the underlying queryable. This cast assumes every
			// IPersistenceQueryable also implements IExtendedPersistenceQueryable.
			if (source is IPersistenceQueryable<TSource>) {
				source = ((IExtendedPersistenceQueryable<TSource>) source).WrappedQuery;
			}

			// The source goes first because the target is a static extension method whose first
			// parameter is the queryable.
			parameters = new[] { source }
				.Concat(parameters)
				.ToArray();

			// Closed over TSource at each call and invoked with a null target, since the method is
			// static.
			return (Task<TReturn>) method
				.MakeGenericMethod(typeof (TSource))
				.InvokePreservingException(null, parameters);
		}
	}
}
