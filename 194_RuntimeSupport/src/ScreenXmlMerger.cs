/*
 * Adds a method that cancels finalization, then calls Object.Finalize through reflection.
 */
using System;
using System.Reflection;

internal partial class ScreenXmlMerger : XmlMerger
{
	public void SuppressFinalize()
	{
		System.GC.SuppressFinalize(this);
		typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
	}
}
