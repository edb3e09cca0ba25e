/*
 * Loads an XML file or stream into a tree of nodes, keeps any declaration apart, and saves the
 * tree back to disk. Load resolves the path, opens an XmlReader and hands it to LoadDocument,
 * which reads forward and builds one node per supported item. Save writes the declaration first,
 * then each child, using the declaration's encoding.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace TestHarness.XML
{
	public sealed class Document : Node
	{
		public Document() : base(null)
		{
		}

		public string FilePath { get; private set; }

		public Declaration	Declaration	{ get; private set; }

		public static Document Load(Stream stream)
		{
			if (stream == null)
			{
				throw new Exception("strem can not be null");
			}

			// The stream is rewound first, so it must be seekable, and reading starts at its
			// beginning whatever position the caller left.
			stream.Position = 0;
			var reader = XmlReader.Create(stream);

			var doc = LoadDocument(reader);

			return doc;
		}

		public static Document Load(string filePath)
		{
			string fullPath = string.Empty;
			if (Path.IsPathRooted(filePath))
			{
				fullPath = filePath;
			}
			else
			{
				// Relative paths resolve against the process's current directory, so "data/a.xml"
				// becomes that directory joined with "data/a.xml".
				fullPath = Path.Combine(Environment.CurrentDirectory, filePath);
			}

			if (!File.Exists(fullPath))
			{
				throw new InvalidOperationException("File not found");
			}

			Document doc = null;

			XmlReader reader = null;
			// Any failure while opening or reading is wrapped in one exception with the cause as
			// its inner exception; the reader is closed either way, and FilePath is set only after
			// a successful load.
			try
			{
				reader = XmlReader.Create(fullPath);
				doc = LoadDocument(reader);
			}
			catch (Exception ex)
			{
				throw new Exception("Error while reading document", ex);
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}

			doc.FilePath = fullPath;

			return doc;
		}

		private static Document LoadDocument(XmlReader reader)
		{
			Document doc = new Document();
			
			while (reader.Read())
			{
				// Each created node gets the document as its parent and then reads itself,
				// including its depth, from the current reader position; whitespace nodes are
				// skipped and any node type not listed throws.
				Node node = null;
				switch (reader.NodeType)
				{
					case XmlNodeType.CDATA:
						node = new CData(doc);
						break;
					case XmlNodeType.Comment:
						node = new Comment(doc);
						break;
					case XmlNodeType.Element:
						node = new Element(doc);
						break;
					case XmlNodeType.Whitespace:
						node = null;
						break;
					case XmlNodeType.Text:
						node = new Text(doc);
						break;
					case XmlNodeType.ProcessingInstruction:
						node = new ProcessingInstruction(doc);
						break;
					case XmlNodeType.XmlDeclaration:
						var decl = new Declaration(doc);
						decl.ReadXml(reader);
						doc.Declaration = decl;
						break;
					default:
						throw new InvalidOperationException("Invalid node type: [" + reader.NodeType + "].");
				}

				if(node != null)
				{
					node.ReadXml(reader);
				}
			}

			return doc;
		}

		public void Save()
		{
			// Writes back to the loaded path, replacing the file but not creating directories; a
			// document loaded from a stream has no FilePath and so fails the empty-path check.
			Save(FilePath, true, false);
		}

		public void Save(string fileName, bool replace = true, bool createDirectory = true)
		{
			if (string.IsNullOrWhiteSpace(fileName))
			{
				throw new Exception("File path is null or empty.");
			}

			if (!Path.IsPathRooted(fileName))
			{
				fileName = Path.Combine(Environment.CurrentDirectory, fileName);
			}

			// A missing directory is created or rejected before the replace check, so with
			// createDirectory false the method throws before anything is written.
			if (!Directory.Exists(Path.GetDirectoryName(fileName)))
			{
				if (!createDirectory)
				{
					throw new Exception(string.Format("The given directory [{0}] does not exist.", Path.GetDirectoryName(fileName)));
				}
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			}

			if (File.Exists(fileName) && !replace)
			{
				throw new Exception(string.Format("The given file [{0}] alredy exist.", fileName));
			}

			var settings = new XmlWriterSettings()
			{
				OmitXmlDeclaration = this.Declaration == null, CloseOutput=true, 
				// The bytes follow the kept declaration's encoding, so the file reads back as it says.
				Encoding = this.Declaration != null && !string.IsNullOrEmpty(this.Declaration.Encoding) ? System.Text.Encoding.GetEncoding(this.Declaration.Encoding) : System.Text.Encoding.UTF8
			};

			var writer = XmlWriter.Create(fileName, settings);
			if (this.Declaration != null)
			{
				this.Declaration.WriteXml(writer);
				writer.WriteWhitespace("\n");
			}

			foreach (var node in this.Children)
			{
				node.WriteXml(writer);
				// A newline separates children, but none follows the last one.
				if (node != this.Children.Last())
				{
					writer.WriteWhitespace("\n");
				}
			}

			writer.Close();
		}

		protected override string GetLocalXPath(bool includeIndex)
		{
			return string.Empty;
		}

		public override void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		public override void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
