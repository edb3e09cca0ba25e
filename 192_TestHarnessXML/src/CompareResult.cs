/*
 * Outcome flags for comparing nodes; as bit values they can be combined into one result.
 */
using System;

namespace TestHarness.XML
{
	[Flags]
	public enum CompareResult
	{
		Unknown = 0x0,

		Equal = 0x1,

		OrderMismatchEqual = 0x2,

		Different = 0x4,

		OrderMismatchDifferent = 0x8,

		Missing = 0x10,

		Ignored = 0x20,

		Excluded = 0x40

	}
}
