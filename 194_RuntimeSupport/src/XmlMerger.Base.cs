/*
 * Loads a full and a partial XML file into two DataSets, merges the partial rows into the full
 * set, and writes the full set back out as XML. Initialize must run first. It rewrites each file
 * through an XmlDataDocument into a memory stream, reads both streams into dsFull and dsPartial,
 * then calls the subclass's fixDataKeys so rows can be matched by key. merge then merges, runs
 * removeAuxiliaryFields and writes tab-indented UTF-8. Each step enqueues a ProcessDescriptor, and
 * on failure the queued descriptors and details become the message of the wrapping exception.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

abstract internal partial class XmlMerger
{
	/// <summary>
	/// Readers over the rewritten memory streams; they are used only inside Initialize and are
	/// closed there.
	/// </summary>
	private XmlTextReader xmlreaderFull;
	private XmlTextReader xmlreaderPartial;
	
	/// <summary>
	/// Set by Initialize and shared by merge_, the print helpers, getDsFull and removeField; dsFull
	/// receives the merge and is the set that gets written.
	/// </summary>
	private DataSet dsFull;
	private DataSet dsPartial;
	
	/// <summary>
	/// Runs at the end of Initialize, after both sets are read; the keys set here decide which
	/// partial rows replace full rows rather than being appended by Merge.
	/// </summary>
	protected abstract void fixDataKeys(DataSet dsFull, DataSet dsPartial);

	public virtual unsafe void merge(
											sbyte* resultXmlPath
										 )
	{
		try
		{
			// The path arrives as a null-terminated 8-bit string pointer and is copied into a
			// managed string.
			merge_(new String((sbyte*)resultXmlPath));
		}
		catch (System.Exception e	)
		{
			// Wraps any failure with the text of the queued process descriptors, so the message
			// names the steps still open.
			throw new Exception(this.getProcessStackDescriptor(), e);
		}
	}

	protected virtual void printDataSchema()
	{
		Console.WriteLine("FULL");
		Console.WriteLine("");
		printDataSchema(dsFull);

		Console.WriteLine("");
		Console.WriteLine("--------------------------------------------------------------------------------");
		Console.WriteLine("");

		Console.WriteLine("PARTIAL");
		Console.WriteLine("");
		printDataSchema(dsPartial);
	}



	/// <summary>
	/// For each table this prints the columns with their types, the primary key columns, the
	/// constraint names and then every row; relations follow with their parent and child columns.
	/// </summary>
	public virtual void printDataSchema(DataSet ds)
	{
		//loop per tutte le tabelle
		for (int i = 0; i < ds.Tables.Count; i++) 
		{
			Console.WriteLine("");
			Console.WriteLine("TABLE {0}", ds.Tables[i].TableName);

			Console.WriteLine("\tCOL");
			//loop per tutte le colonne
			DataColumnCollection dcs = ds.Tables[i].Columns;
			for (int j = 0; j < dcs.Count; j++)
			{
				Console.WriteLine("\t\t{0}\t{1}", dcs[j].ColumnName, dcs[j].DataType);
			}
			Console.WriteLine("\tKEY");
			DataColumn[] keys = ds.Tables[i].PrimaryKey;
			for (int jj = 0; jj < keys.Length; jj++)
			{
				Console.WriteLine("\t\t{0}\t{1}", keys[jj].ColumnName, keys[jj].DataType);
			}

			Console.WriteLine("\tCONTRAINTS");
			//loop per tutte i vincoli
			ConstraintCollection ccs = ds.Tables[i].Constraints;
			for (int k = 0; k < ccs.Count; k++)
			{
				Console.WriteLine("\t\t{0}", ccs[k].ConstraintName);
			}

			printTableContent(ds.Tables[i]);
		}


		//loop per tutte le relazioni
		DataRelationCollection drc = ds.Relations;
		for (int l = 0; l < drc.Count; l++)
		{
			Console.WriteLine("");
			Console.WriteLine("REL {0} - {1} - {2}", drc[l].RelationName, drc[l].ParentTable.TableName, drc[l].ChildTable.TableName);
			Console.WriteLine("   PARENT");
			for (int m = 0; m < drc[l].ParentColumns.Length; m++)
			{
				Console.WriteLine("\t\t{0}.{1}", drc[l].ParentTable.TableName, drc[l].ParentColumns[m].ColumnName);
			}
			Console.WriteLine("\tCHILD");
			for (int n = 0; n < drc[l].ChildColumns.Length; n++)
			{
				Console.WriteLine("\t\t{0}.{1}", drc[l].ChildTable.TableName, drc[l].ChildColumns[n].ColumnName);
			}
		}
	}
	
	
	/// <summary>
	/// Prints the same named table from both sets, full first, separated by a dashed line.
	/// </summary>
	protected virtual void printTableContent(string tableName)
	{
		Console.WriteLine("FULL");
		Console.WriteLine("");
		printTableContent(dsFull.Tables[tableName]);

		Console.WriteLine("");
		Console.WriteLine("--------------------------------------------------------------------------------");
		Console.WriteLine("");

		Console.WriteLine("PARTIAL");
		Console.WriteLine("");
		printTableContent(dsPartial.Tables[tableName]);
	}
	
	/**
	 * Print the DataTable's content to STDOUT.
	 */
	public virtual void printTableContent(DataTable dt)
	{
		Console.WriteLine("");
		
		DataColumnCollection dcc = dt.Columns;
		for (int j = 0; j < dcc.Count; j++)
		{
			Console.Write("{0}\t", dcc[j].ColumnName);
		}
		Console.WriteLine("");

		// Cells are tab-separated in column order, one row per line under the header of column
		// names.
		for (int i = 0; i < dt.Rows.Count; i++)
		{
			DataRow dr = dt.Rows[i];

			for (int j = 0; j < dcc.Count; j++)
			{
				Console.Write("{0}\t", dr[j]);
			}
			Console.WriteLine("");
		}
		Console.WriteLine("");
	}

	protected virtual void merge_(
											 string resultXmlPath
											)
	{
		try
		{
			ProcessDescriptor pd = pushProc("XmlMerger::merge : " + resultXmlPath);

			// DataSet.Merge replaces full rows whose primary key matches a partial row and appends
			// the rest, which is why fixDataKeys must set keys first.
			dsFull.Merge(dsPartial);

			pd.setDetail("removing Auxiliary fields");
			// Hook, empty here, that subclasses can use to drop columns from the merged set (see
			// removeField) before it is written.
			removeAuxiliaryFields();

			pd.setDetail("writing resulting XML");
			//	03-02-2004 to avoid utf-8 preamble
			XmlTextWriterEE myXmlWriter = new XmlTextWriterEE (
												resultXmlPath, 
												new System.Text.UTF8Encoding(false)
											);

			myXmlWriter.Formatting = Formatting.Indented;
			myXmlWriter.IndentChar = (char)('\t');	
		

			// Writes the XML declaration before DataSet.WriteXml emits the data; Close then
			// flushes everything to the file.
			myXmlWriter.WriteStartDocument();
			dsFull.WriteXml(myXmlWriter);
			myXmlWriter.Close();

			popProc();
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}
	
	protected virtual void Initialize(string fullXmlPath, string partialXmlPath)
	{
		try
		{
			ProcessDescriptor pd = pushProc("XmlMerger::Initialize : " + fullXmlPath + " - " + partialXmlPath);

			MemoryStream mms = null;
			MemoryStream mmp = null;

			// changeXML leaves each stream rewound to position 0; an empty or null path leaves its
			// stream empty.
			mms = new MemoryStream();
			mmp = new MemoryStream();
			changeXML(fullXmlPath, mms);
			changeXML(partialXmlPath, mmp);

			pd.setDetail("reading " + fullXmlPath);
			xmlreaderFull = new XmlTextReader(mms);
			// A null resolver stops external DTDs and entities from being fetched while reading.
			xmlreaderFull.XmlResolver = null;

			pd.setDetail("reading " + partialXmlPath);
			xmlreaderPartial = new XmlTextReader(mmp);
			xmlreaderPartial.XmlResolver = null;



			pd.setDetail("creating DataSet for " + fullXmlPath);
			dsFull = new DataSet();
			dsFull.ReadXml(xmlreaderFull);
			pd.setDetail("creating DataSet for " + partialXmlPath);
			dsPartial = new DataSet();
			dsPartial.ReadXml(xmlreaderPartial);

			pd.setDetail("");

			// Both sets are fully loaded by now, so the readers can be closed before fixDataKeys
			// works on the data.
			xmlreaderFull.Close();
			xmlreaderPartial.Close();
			
			fixDataKeys(dsFull, dsPartial);
			popProc();
		} 
		catch (System.Exception e)
		{
			throw new Exception(this.getProcessStackDescriptor(), e);
		}
	}

	protected virtual void Initialize()
	{}

	protected virtual void fixTableKeys(DataSet dsFull, DataSet dsPartial,
															string tableName, string keyName, string inferedKeyName)
	{
		// Forwards to the seven-argument overload with the last two arguments null.
		fixTableKeys(dsFull, dsPartial, tableName, keyName, inferedKeyName, null, null);
	}
	
	protected virtual void addPrimaryKey(DataSet dsFull, DataSet dsPartial, string tableName, 
																						string[] keyNames)
	{
		// Applies the same key to both sets so Merge can match rows between them.
		addPrimaryKey(dsFull, tableName, keyNames);
		addPrimaryKey(dsPartial, tableName, keyNames);
	}
	
	protected virtual void addPrimaryKey(DataSet ds, string tableName, string[] keyNames)
	{
		ProcessDescriptor pd = pushProc("XmlMerger::addPrimaryKey : " + tableName);

		// A name with no matching column leaves its slot null, since the column indexer returns
		// null for unknown names.
		DataColumn[] newKey = new DataColumn[keyNames.Length];
		DataTable tbl = ds.Tables[tableName];
		// A table absent from the set is left unchanged.
		if (null != tbl)
		{
			for (int i = 0; i < keyNames.Length; i++)
			{
				// The detail grows per column, e.g. keys {"a","b"} append " - a" and then " - b".
				pd.setDetail(pd.getDetail() + " - " + keyNames[i]);
				
				newKey[i] = tbl.Columns[keyNames[i]];
			}
			tbl.PrimaryKey = newKey;
		}
		popProc();
	}
	
	
	/// <summary>
	/// Overwrites the column in every row with the row index plus startFrom, stored as text; with
	/// startFrom 5 and three rows the values are "5", "6", "7". Nothing happens if the table or the
	/// column is missing.
	/// </summary>
	protected virtual void renumUniqueId(DataSet ds, string tableName, string uniqueIdName, int startFrom)
	{
		ProcessDescriptor pd = pushProc("XmlMerger::renumUniqueId : " + tableName + " - " + uniqueIdName + " - starting from " + System.Convert.ToString(startFrom));

		DataTable tbl = ds.Tables[tableName];

		if (null != tbl && tbl.Columns.Contains(uniqueIdName))
		{
			for (int i = 0; i < tbl.Rows.Count; i++)
			{
				tbl.Rows[i][uniqueIdName] = Convert.ToString(i + startFrom);
			}
		}

		popProc();
	}

	
	protected virtual void renumUniqueId(DataSet ds, string tableName, string uniqueIdName)
	{
		renumUniqueId(ds, tableName, uniqueIdName, 0);
	}
	
	protected virtual void addUniqueId(DataSet dsFull, DataSet dsPartial, string tableName, 
																						string uniqueIdName)
	{
		// Both sets are numbered independently, each starting at 0.
		addUniqueId(dsFull, tableName, uniqueIdName);
		addUniqueId(dsPartial, tableName, uniqueIdName);
	}
		
	protected virtual void addUniqueId(DataSet ds, string tableName, string uniqueIdName, int startFrom)
	{
		pushProc("XmlMerger::addUniqueId : " + tableName + " - " + uniqueIdName + " - starting from " + System.Convert.ToString(startFrom));

		DataTable tbl = ds.Tables[tableName];

		if (null != tbl)
		{
			// An existing column is kept as it is, with no renumbering.
			if (!tbl.Columns.Contains(uniqueIdName))
			{
				DataColumn k = new DataColumn(uniqueIdName, Type.GetType("System.Int32"));
				k.AutoIncrement = true;
				// The seed continues after the rows already present: with 3 rows and startFrom 0,
				// the loop gives existing rows 0, 1, 2 and the next added row gets 3.
				k.AutoIncrementSeed = tbl.Rows.Count + startFrom;
				k.AutoIncrementStep = 1;
				tbl.Columns.Add(k);
				
				for (int i = 0; i < tbl.Rows.Count; i++)
				{
					// The string values are converted to Int32 by the column.
					tbl.Rows[i][uniqueIdName] = Convert.ToString(i + startFrom);
				}
			}
		}
		popProc();
	}
	
	protected virtual void addUniqueId(DataSet ds, string tableName, string uniqueIdName)
	{
		addUniqueId(ds, tableName, uniqueIdName, 0);
	}


	protected virtual void deleteChilds(DataSet dsFull, DataSet dsPartial, string tableName, string childTableName, string keyName)
	{
		deleteChilds(dsFull, dsPartial, tableName, childTableName, keyName, false);
	}
	
	/// <summary>
	/// Round-trips the file through XmlDataDocument into memStream and rewinds it so the caller's
	/// reader starts at the beginning; a null or empty name leaves memStream untouched. Both
	/// branches pop the descriptor pushed here.
	/// </summary>
	protected virtual void changeXML(string xmlName, MemoryStream memStream)
	{
		pushProc("XmlMerger::changeXML : " + xmlName);
		if (null != xmlName && xmlName.Length > 0)
		{
			XmlTextReader xr = new XmlTextReader(xmlName);
			xr.XmlResolver = null;
			XmlDataDocument xdd = new XmlDataDocument();
			xdd.Load(xr);
			xr.Close();
			
			xdd.Save(memStream);
			memStream.Flush();
			memStream.Position = 0;
			this.popProc();
		}
		else
		{
			this.popProc();
		}
	}

	
	/// <summary>
	/// Adds a column of the given type with no default set, so existing rows hold DBNull in it.
	/// </summary>
	protected virtual void createColumn(DataTable dt, string keyName, Type type)
	{
		pushProc("XmlMerger::createColumn : " + dt.TableName + " - " + keyName);

		DataColumn k = new DataColumn(keyName, type);
		dt.Columns.Add(k);

		popProc();
	}

	protected virtual void removeAuxiliaryFields()
	{}

	// class members for internal stack
	private System.Collections.Queue internalStack;
	
	/// <summary>
	/// Creates the queue on first use and records a new step; the returned descriptor lets the
	/// caller update its detail text.
	/// </summary>
	protected virtual ProcessDescriptor pushProc(string str) 
	{
		if (null == internalStack)
		{
			internalStack = new Queue();
		}
		ProcessDescriptor pd = new ProcessDescriptor(str);
		
		internalStack.Enqueue(pd);
		
		return pd;
	}
	
	/// <summary>
	/// Removes the oldest queued descriptor; if nothing was ever pushed, the queue is null and this
	/// does nothing.
	/// </summary>
	protected virtual void popProc() 
	{
		Queue mStack = internalStack;

		if (null != mStack) 
		{
			mStack.Dequeue();
		}
	}
	
	protected virtual DataSet getDsFull()
	{
		return dsFull;
	}
	
	/// <summary>
	/// Builds one block per queued step, oldest first: descriptor, newline, four spaces, detail,
	/// newline.
	/// </summary>
	protected virtual string getProcessStackDescriptor()
	{
		string k = "";
		IEnumerator i = internalStack.GetEnumerator();
		while (i.MoveNext())
		{
			ProcessDescriptor o = i.Current as ProcessDescriptor;
			k += o.getDescriptor();
			k += "\n    ";
			k += o.getDetail();
			k += "\n";
		}
		return k;
	}

	/// <summary>
	/// The primary key is cleared before the column is removed, because a column in a constraint
	/// cannot be removed; the whole key is dropped even if fieldName is not part of it.
	/// </summary>
	protected virtual void removeField(string tableName, string fieldName)
	{
		pushProc("XmlMerger::removeField " + tableName + "." + fieldName);
		if (getDsFull().Tables.Contains(tableName))
		{
			DataTable dt = getDsFull().Tables[tableName];
			if (dt.PrimaryKey.Length > 0)
			{
				dt.PrimaryKey = null;
			}
			if (dt.Columns.Contains(fieldName))
			{
				dt.Columns.Remove(fieldName);
			}			
		}
		popProc();
	
	}

	/// <summary>
	/// Stops the collector from finalizing this object, then calls Object.Finalize on it directly
	/// through reflection.
	/// </summary>
	public void SuppressFinalize()
	{
		System.GC.SuppressFinalize(this);
		typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
	}
}
