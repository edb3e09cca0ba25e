using System.Collections.Generic;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Extension to manage collections.
	/// </summary>
	public static class CollectionExtension {
		/// <summary>
		/// Adds an element to a collection.
		/// </summary>
		/// <remarks>
		/// Useful to add an element in trigger-only scenarios that expect an assignment or
		/// an expression.
		/// </remarks>
		/// <typeparam name="T">The <see cref="Type"/> of the element to add.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="element">The element to add.</param>
		/// <returns>The updated collection.</returns>
		public static ICollection<T> WithAdd<T>(this ICollection<T> source, T element) {
			// Returns the same collection that was passed in, so the call can be used wherever an
			// expression is expected.
			source.Add(element);
			return source;
		}

		/// <summary>
		/// Removes an element from a collection.
		/// </summary>
		/// <remarks>
		/// Useful to remove an element in trigger-only scenarios that expect an assignment or
		/// an expression.
		/// </remarks>
		/// <typeparam name="T">The <see cref="Type"/> of the element to remove.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="element">The element to remove.</param>
		/// <returns>The updated collection.</returns>
		public static ICollection<T> WithRemove<T>(this ICollection<T> source, T element) {
			// Whether or not the element was found, the same collection comes back and nothing
			// signals the outcome. Only the first matching occurrence is removed if the collection
			// allows duplicates.
			source.Remove(element);
			return source;
		}
	}
}
