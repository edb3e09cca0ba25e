/*
 * Adds a method that opts this merger out of finalization, then calls Object.Finalize through
 * reflection.
 */
using System;

internal partial class StoreDbXmlMerger : XmlMerger
{
	public void SuppressFinalize()
	{
		System.GC.SuppressFinalize(this);
		typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
	}
}
