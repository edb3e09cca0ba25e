using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Extension methods for Raven's queryable API.
	/// </summary>
	/// <remarks>Required to test the Raven's queryable API through mocks.</remarks>
	public static class QueryableExtensions {
		/// <summary>
		/// Remains null when neither the test utilities assembly nor the Raven client assembly is
		/// loaded. In that case every query method throws through SourceType.
		/// </summary>
		private static readonly Type SourceTypeInternal;

		private static readonly TypeComparer TypeComparerInstance = new TypeComparer();

		/// <summary>
		/// Matches the open Expression&lt;&gt; type. TypeComparer compares only assembly, namespace
		/// and name, so Expression&lt;Func&lt;T,bool&gt;&gt; matches.
		/// </summary>
		private static readonly Type[] ArgumentsTypesWithExpression = {
			typeof (Expression<>)
		};

		private static readonly Type[] EmptyArgumentsTypes = Enumerable.Empty<Type>().ToArray();

		/// <summary>
		/// Resolved lazily, so reflection runs only on the first use of each operation.
		/// </summary>
		private static readonly Lazy<MethodInfo> ToListAsyncInternal = new Lazy<MethodInfo>(GetToListAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> AnyAsyncInternal = new Lazy<MethodInfo>(GetAnyAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> AnyAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetAnyAsyncWithExpressionMethodInfo);

		private static readonly Lazy<MethodInfo> CountAsyncInternal = new Lazy<MethodInfo>(GetCountAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> CountAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetCountAsyncWithExpressionMethodInfo);

		private static readonly Lazy<MethodInfo> FirstAsyncInternal = new Lazy<MethodInfo>(GetFirstAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> FirstAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetFirstAsyncWithExpressionMethodInfo);

		private static readonly Lazy<MethodInfo> FirstOrDefaultAsyncInternal =
			new Lazy<MethodInfo>(GetFirstOrDefaultAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> FirstOrDefaultAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetFirstOrDefaultAsyncWithExpressionMethodInfo);

		private static readonly Lazy<MethodInfo> SingleAsyncInternal = new Lazy<MethodInfo>(GetSingleAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> SingleAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetSingleAsyncWithExpressionMethodInfo);

		private static readonly Lazy<MethodInfo> SingleOrDefaultAsyncInternal =
			new Lazy<MethodInfo>(GetSingleOrDefaultAsyncMethodInfo);

		private static readonly Lazy<MethodInfo> SingleOrDefaultAsyncWithExpressionInternal =
			new Lazy<MethodInfo>(GetSingleOrDefaultAsyncWithExpressionMethodInfo);

		static QueryableExtensions() {
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();

			// Only assemblies already loaded at the time of this first use are considered. An
			// assembly loaded later is never picked up.
			var sourceAssembly = assemblies.FirstOrDefault(
					       assembly => assembly.GetName().Name.Equals("ZaldeVio.Sdk.TestUtils")) ??
			               assemblies.FirstOrDefault(assembly => assembly.GetName().Name.Equals("Raven.Client.Lightweight"));
			if (sourceAssembly == null) {
				return;
			}
			// Within the chosen assembly, the test type is tried first and then the Raven type.
			// Either may be missing, which leaves the value null.
			SourceTypeInternal = sourceAssembly.GetType("ZaldeVio.Sdk.TestUtils.LinqExtensions") ??
			                     sourceAssembly.GetType("Raven.Client.LinqExtensions");
		}

		/// <summary>
		/// Throws on access rather than in the static constructor, so the type still loads when
		/// neither assembly is present.
		/// </summary>
		private static Type SourceType {
			get {
				if (SourceTypeInternal == null) {
					throw new InvalidOperationException("Operation not available for this instance of IQueryable.");
				}
				return SourceTypeInternal;
			}
		}

		/// <summary>
		/// Materializes an instance of type <see cref="IList{T}"/> from a queryable instance.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>An instance of type <see cref="IList{T}"/>.</returns>
		public static Task<IList<T>> ToListAsync<T>(this IQueryable<T> source) {
			// No extra arguments: the helper inserts the source as the only parameter.
			return ToListAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,IList<T>>(source, new object[] {});
		}

		/// <summary>
		/// Materializes an instance of type <see cref="Boolean"/> from a queryable instance.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>An instance of type <see cref="Boolean">.</see></returns>
		public static Task<bool> AnyAsync<T>(this IQueryable<T> source) {
			return AnyAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,bool>(source, new object[] {});
		}

		/// <summary>
		/// Materializes an instance of type <see cref="Boolean"/> from a queryable instance using a predicate expression.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>An instance of type <see cref="Boolean">.</see></returns>
		public static Task<bool> AnyAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate) {
			// The predicate goes after the source to match the two-parameter overload of the
			// reflected method.
			return AnyAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,bool>(
				source,
				new object[] {predicate});
		}

		/// <summary>
		/// Materializes an instance of type <see cref="int"/> from a queryable instance.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>An instance of type <see cref="int">.</see></returns>
		public static Task<int> CountAsync<T>(this IQueryable<T> source) {
			return CountAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,int>(source, new object[] {});
		}

		/// <summary>
		/// Materializes an instance of type <see cref="int"/> from a queryable instance using a predicate expression.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>An instance of type <see cref="int">.</see></returns>
		public static Task<int> CountAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate) {
			return CountAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,int>(
				source,
				new object[] {predicate});
		}

		/// <summary>
		/// Materializes the first value of type <see cref="{T}"/> from a queryable instance.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>The first value of type <see cref="{T}"/>.</returns>
		public static Task<T> FirstAsync<T>(this IQueryable<T> source) {
			return FirstAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(source, new object[] {});
		}

		/// <summary>
		/// Materializes the first value of type <see cref="{T}"/> from a queryable instance using a search expression.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>The first value of type <see cref="{T}"/>.</returns>
		public static Task<T> FirstAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate) {
			return FirstAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {predicate});
		}

		/// <summary>
		/// Materializes the first value of type <see cref="{T}"/> from a queryable instance or default
		/// if the value does not exist.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>The first value of type <see cref="{T}"/> or null.</returns>
		public static Task<T> FirstOrDefaultAsync<T>(this IQueryable<T> source) {
			return FirstOrDefaultAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {});
		}

		/// <summary>
		/// Materializes the first value of type <see cref="{T}"/> from a queryable instance using a search expression or
		/// default if the value does not exist.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>The first value of type <see cref="{T}"/> or default.</returns>
		public static Task<T> FirstOrDefaultAsync<T>(
			this IQueryable<T> source,
			Expression<Func<T, bool>> predicate) {
			return FirstOrDefaultAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {predicate});
		}

		/// <summary>
		/// Materializes the only value of type <see cref="{T}"/> from a queryable instance.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>The value of type <see cref="{T}"/>.</returns>
		public static Task<T> SingleAsync<T>(this IQueryable<T> source) {
			return SingleAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(source, new object[] {});
		}

		/// <summary>
		/// Materializes the only value of type <see cref="{T}"/> from a queryable instance using a search expression.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>The first value of type <see cref="{T}"/>.</returns>
		public static Task<T> SingleAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate) {
			return SingleAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {predicate});
		}

		/// <summary>
		/// Materializes the only value of type <see cref="{T}"/> from a queryable instance or default
		/// if the value does not exist.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <returns>The (first) value of type <see cref="{T}"/> or null.</returns>
		public static Task<T> SingleOrDefaultAsync<T>(this IQueryable<T> source) {
			return SingleOrDefaultAsyncInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {});
		}

		/// <summary>
		/// Materializes the only value of type <see cref="{T}"/> from a queryable instance using a search expression or
		/// default if the value does not exist.
		/// </summary>
		/// <typeparam name="T">The type of the query.</typeparam>
		/// <param name="source">The queryable instance.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns>The value of type <see cref="{T}"/> or default.</returns>
		public static Task<T> SingleOrDefaultAsync<T>(
			this IQueryable<T> source,
			Expression<Func<T, bool>> predicate) {
			return SingleOrDefaultAsyncWithExpressionInternal.Value.InvokeMethodWithWrappedQueryableAsync<T,T>(
				source,
				new object[] {predicate});
		}

		private static MethodInfo GetToListAsyncMethodInfo() {
			return GetMethod("ToListAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetAnyAsyncMethodInfo() {
			return GetMethod("AnyAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetAnyAsyncWithExpressionMethodInfo() {
			return GetMethod("AnyAsync", ArgumentsTypesWithExpression);
		}

		private static MethodInfo GetCountAsyncMethodInfo() {
			return GetMethod("CountAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetCountAsyncWithExpressionMethodInfo() {
			return GetMethod("CountAsync", ArgumentsTypesWithExpression);
		}

		private static MethodInfo GetFirstAsyncMethodInfo() {
			return GetMethod("FirstAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetFirstAsyncWithExpressionMethodInfo() {
			return GetMethod("FirstAsync", ArgumentsTypesWithExpression);
		}

		private static MethodInfo GetFirstOrDefaultAsyncMethodInfo() {
			return GetMethod("FirstOrDefaultAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetFirstOrDefaultAsyncWithExpressionMethodInfo() {
			return GetMethod("FirstOrDefaultAsync", ArgumentsTypesWithExpression);
		}

		private static MethodInfo GetSingleAsyncMethodInfo() {
			return GetMethod("SingleAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetSingleAsyncWithExpressionMethodInfo() {
			return GetMethod("SingleAsync", ArgumentsTypesWithExpression);
		}

		private static MethodInfo GetSingleOrDefaultAsyncMethodInfo() {
			return GetMethod("SingleOrDefaultAsync", EmptyArgumentsTypes);
		}

		private static MethodInfo GetSingleOrDefaultAsyncWithExpressionMethodInfo() {
			return GetMethod("SingleOrDefaultAsync", ArgumentsTypesWithExpression);
		}

		/// <summary>
		/// Finds a public method by name whose parameter types are IQueryable&lt;&gt; followed by
		/// the given types, matched by generic definition names. Returns null when nothing matches,
		/// which makes the invoking helper throw InvalidOperationException.
		/// </summary>
		private static MethodInfo GetMethod(string methodName, IEnumerable<Type> argumentsTypes) {
			var arguments =
				new[] {
					typeof (IQueryable<>)
				}.Concat(argumentsTypes).ToArray();

			return SourceType
				.GetMethods()
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Select(p => p.ParameterType)
				                                              .SequenceEqual(arguments,
				                                                             TypeComparerInstance));
		}

		/// <summary>
		/// Treats a constructed generic type and its open definition as equal when they share
		/// assembly, namespace and name, for example IQueryable&lt;T&gt; and IQueryable&lt;&gt;.
		/// Generic arguments are ignored.
		/// </summary>
		private class TypeComparer : IEqualityComparer<Type> {
			public bool Equals(Type x, Type y) {
				return x.Assembly == y.Assembly && x.Namespace == y.Namespace && x.Name == y.Name;
			}

			/// <summary>
			/// Kept consistent with Equals by hashing only the namespace and name. Types that
			/// Equals treats as equal always get the same hash code.
			/// </summary>
			public int GetHashCode(Type obj) {
				return (obj.Namespace + "." + obj.Name).GetHashCode();
			}
		}
	}
}
