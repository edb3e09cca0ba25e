/*
 * Exposes XML merging through integer handles. getXmlMergerInstance builds a merger chosen by a
 * type code, stores it in the shared ManagedObjects.table list and returns its index; mergeXml
 * then looks the merger up by that index. Failures are caught and recorded in ManagedObjects.ex
 * and ManagedObjects.pd, and the caller sees -1 or false.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

internal static class XmlMergerExports
{
	internal static XmlMerger GetXmlMergerObj(int instance)
	{
		return ManagedObjects.table[instance] as XmlMerger;
	}

	internal unsafe static int getXmlMergerInstance(int type, sbyte* fullXmlPath, sbyte* partialXmlPath)
	{
		XmlMerger xmlMerger = null;
		try
		{
			// Codes 0 to 5 pick a merger; any other code stores null, so a later mergeXml on that
			// handle throws inside its try block and returns false.
			switch (type)
			{
			case 0:
				xmlMerger = new NamesDbXmlMerger(fullXmlPath, partialXmlPath);
				break;
			case 1:
				xmlMerger = new ProductDbXmlMerger(fullXmlPath, partialXmlPath);
				break;
			case 2:
				xmlMerger = new ScreenXmlMerger(fullXmlPath, partialXmlPath);
				break;
			case 3:
				xmlMerger = new WorkflowXmlMerger(fullXmlPath, partialXmlPath);
				break;
			case 4:
				xmlMerger = new StoreDbXmlMerger(fullXmlPath, partialXmlPath);
				break;
			case 5:
				xmlMerger = new PosDbXmlMerger(fullXmlPath, partialXmlPath);
				break;
			default:
				xmlMerger = null;
				break;
			}
			if (null == ManagedObjects.table)
			{
				ManagedObjects.table = new ArrayList();
			}
			// ArrayList.Add returns the new entry's index, so the first merger stored gets handle
			// 0.
			return ManagedObjects.table.Add(xmlMerger);
		}
		catch (Exception ex)
		{
			ManagedObjects.ex = ex.InnerException;
			ManagedObjects.pd = ex.Message;
			return -1;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool mergeXml(int instance, sbyte* resultXmlPath)
	{
		try
		{
			GetXmlMergerObj(instance).merge(resultXmlPath);
		}
		catch (Exception ex)
		{
			ManagedObjects.ex = ex.InnerException;
			ManagedObjects.pd = ex.Message;
			return false;
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool incremetStoreDbNumber(sbyte* storeDbXmlPath)
	{
		try
		{
			if (!StoreDbXmlMerger.increntStoreDbNumber(storeDbXmlPath))
			{
				Exception ex = new Exception("StoreDBSeqNumber cannot be modified");
				throw ex;
			}
		}
		catch (Exception caught)
		{
			ManagedObjects.ex = caught;
			// The native path is copied into a string so the recorded message names the file.
			ManagedObjects.pd = "Incrementing StoreDBSeqNumber - filename = " + new string(storeDbXmlPath);
			return false;
		}
		return true;
	}
}
