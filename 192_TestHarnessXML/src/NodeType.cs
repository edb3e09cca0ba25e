/*
 * Node kinds as bit flags, so one value can name several kinds at once.
 */
using System;

namespace TestHarness.XML
{
	[Flags]
	public enum NodeType
	{
		Unknown = 0,

		Document = 0x1,

		Attribute = 0x2,

		Element = 0x4,
		
		Comment = 0x8,
		
		CData = 0x10,
		
		Text = 0x20,
		
		Declaration = 0x40,
		
		ProcessingInstruction = 0x80
	}
}
