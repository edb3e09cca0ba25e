/*
 * Writes XML where an element that got no attribute always ends with a full end tag; also holds a
 * descriptor string with a detail string that starts empty.
 */
using System.Text;
using System.Xml;

internal class XmlTextWriterEE : XmlTextWriter
{
	/// <summary>
	/// Set when an attribute ends and cleared when an element starts, so it reflects the latest of
	/// those two writes.
	/// </summary>
	private bool hasAttr;

	public XmlTextWriterEE(string @string, Encoding en)
		: base(@string, en)
	{
		hasAttr = false;
	}

	public override void WriteEndAttribute()
	{
		hasAttr = true;
		base.WriteEndAttribute();
	}

	public override void WriteStartElement(string prefix, string localName, string namespaceUri)
	{
		hasAttr = false;
		base.WriteStartElement(prefix, localName, namespaceUri);
	}

	public override void WriteEndElement()
	{
		if (hasAttr)
		{
			base.WriteEndElement();
		}
		else
		{
			base.WriteFullEndElement();
		}
	}
}
internal class ProcessDescriptor
{
	private string descriptor;

	private string detail;

	public ProcessDescriptor(string descriptor_)
	{
		descriptor = descriptor_;
		detail = "";
	}

	public string getDescriptor()
	{
		return descriptor;
	}

	public string getDetail()
	{
		return detail;
	}

	public void setDetail(string detail_)
	{
		detail = detail_;
	}
}
