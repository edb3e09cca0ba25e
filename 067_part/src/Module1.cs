/*
 * Helper routines that work on native-layout structures through raw pointers and fixed byte
 * offsets, with every pointer held in a 32-bit word. They scan numbers and strings for a JSON
 * reader, and they build, copy, swap and tear down JSON values, keys, comments and tree nodes.
 * They also provide size-checked allocators and GCHandle slots that let native code hold managed
 * screen, order, price and button objects. Most helpers come in pairs: construct and destroy,
 * allocate and delete, or store and get. A structure built by one helper in a pair is released by
 * the other. The only shared static state is zo and yp, which are set in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Drivers.Pos.Ui;
using ZaldeVio.Drivers.Pos.Ui.Communicator;
using ZaldeVio.Drivers.Pos.Ui.Screen;

internal sealed partial class Module1
{
	/// <summary>
	/// Scans a number in place: a run of ASCII digits (48 to 57), then an optional '.' (46) with
	/// digits, then an optional 'e' or 'E' (101, 69) with an optional '+' or '-' (43, 45) and
	/// digits. It parses no value and only moves the position word at offset 72, bounded by the
	/// word at offset 68.
	/// </summary>
	internal unsafe static void ReaderReadNumber(Json.Reader* p)
	{
		sbyte* current = *(sbyte**)((long)(ulong)p + 72L);
		sbyte* end = *(sbyte**)((long)(ulong)p + 68L);
		// Seeding c with a digit code makes the first loop run once without a separate first read.
		sbyte c = 48;
		while (c >= 48 && c <= 57)
		{
			*(sbyte**)((long)(ulong)p + 72L) = current;
			c = current < end ? *current++ : (sbyte)0;
		}
		if (c == 46)
		{
			*(sbyte**)((long)(ulong)p + 72L) = current;
			c = current < end ? *current++ : (sbyte)0;
			while (c >= 48 && c <= 57)
			{
				*(sbyte**)((long)(ulong)p + 72L) = current;
				c = current < end ? *current++ : (sbyte)0;
			}
		}
		if (c == 101 || c == 69)
		{
			*(sbyte**)((long)(ulong)p + 72L) = current;
			c = current < end ? *current++ : (sbyte)0;
			if (c == 43 || c == 45)
			{
				*(sbyte**)((long)(ulong)p + 72L) = current;
				c = current < end ? *current++ : (sbyte)0;
			}
			while (c >= 48 && c <= 57)
			{
				*(sbyte**)((long)(ulong)p + 72L) = current;
				c = current < end ? *current++ : (sbyte)0;
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReaderReadString(Json.Reader* p)
	{
		int found;
		// When the position word equals the end word, no input is left and the method returns
		// false without calling ayn.
		if (*(int*)((long)(ulong)p + 72L) == *(int*)((long)(ulong)p + 68L))
		{
			found = 0;
		}
		else
		{
			sbyte c;
			do
			{
				c = ayn(p);
				// A backslash makes a second ayn call take the next character, so an escaped quote
				// does not end the scan; continue jumps to the end-of-input test.
				if (c == 92)
				{
					ayn(p);
					continue;
				}
				if (c == 34)
				{
					break;
				}
			}
			while (*(int*)((long)(ulong)p + 72L) != *(int*)((long)(ulong)p + 68L));
			// The method succeeds only when the last character taken was the closing quote (34).
			// Running out of input, even right after a backslash, leaves another value in c and
			// gives false.
			if (c != 34)
			{
				found = 0;
			}
			else
			{
				found = 1;
			}
		}
		return (byte)found != 0;
	}

	internal unsafe static void DestroyMemberAt96(std.kz* p)
	{
		std.kz* p2 = (std.kz*)((long)(ulong)p + 96L);
		// The member at offset 96 goes through bau before the shared brg step; DestroyMemberAt80
		// follows the same order for its member at 80.
		bau(p2);
		brg((std.bh*)p2);
	}

	internal unsafe static Json.Reader.ErrorInfo* ConstructErrorInfo(Json.Reader.ErrorInfo* p)
	{
		// Zeroes the words at 16 and 20 of the member at offset 12 before calling alq with false.
		// CopyString uses the same sequence before bbc. DestroyErrorInfo later passes true to alq
		// on this same member.
		std.av* ptr = (std.av*)((long)(ulong)p + 12L);
		*(int*)((long)(ulong)ptr + 16L) = 0;
		*(int*)((long)(ulong)ptr + 20L) = 0;
		alq(ptr, false, 0u);
		return p;
	}

	internal unsafe static void DestroyErrorInfo(Json.Reader.ErrorInfo* p)
	{
		alq((std.av*)((long)(ulong)p + 12L), true, 0u);
	}

	internal unsafe static void DestroyMemberAt80(std.la* p)
	{
		std.la* p2 = (std.la*)((long)(ulong)p + 80L);
		baw(p2);
		brg((std.bh*)p2);
	}

	internal unsafe static Json.Value* DereferenceValueIterator(Json.ValueIteratorBase* p)
	{
		// The iterator's first word is a node pointer, and the Value lies 24 bytes into the node.
		// That is 8 bytes past the key/value pair at offset 16 that EraseTree and TreeNodesEqual
		// use.
		return (Json.Value*)(*(int*)p + 24);
	}

	internal unsafe static void DestroyValueIteratorBase(Json.ValueIteratorBase* p)
	{
		bbj((std.kx*)p);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValueIteratorIsEqual(Json.ValueIteratorBase* p, Json.ValueIteratorBase* other)
	{
		// When p's flag byte at offset 4 is set, equality depends only on other's flag. Otherwise
		// only the node words are compared and other's flag is not read. For example, p with flag
		// 0 and node 0x1000 equals other with flag 1 and node 0x1000.
		if (*(byte*)((long)(ulong)p + 4L) != 0)
		{
			return *(byte*)((long)(ulong)other + 4L) != 0;
		}
		return (byte)((*(int*)p == *(int*)other) ? 1 : 0) != 0;
	}

	internal unsafe static void InitializeNullValue()
	{
		// InitializeNullAlias copies zo, so it must run after this method, or yp keeps zo's
		// earlier value.
		zo = (Json.Value*)zg;
	}

	internal unsafe static void InitializeNullAlias()
	{
		yp = zo;
	}

	internal unsafe static void DestroyRuntimeError(Json.RuntimeError* p)
	{
		// Both error kinds are torn down through aza by casting to Json.Exception, so that layout
		// must start at offset 0 of each.
		aza((Json.Exception*)p);
	}

	internal unsafe static void DestroyLogicError(Json.LogicError* p)
	{
		aza((Json.Exception*)p);
	}

	internal unsafe static Json.Value.CommentInfo* ConstructCommentInfo(Json.Value.CommentInfo* p)
	{
		*(int*)p = 0;
		return p;
	}

	internal unsafe static void DestroyCommentInfo(Json.Value.CommentInfo* p)
	{
		uint comment = (uint)(*(int*)p);
		if (comment != 0)
		{
			free((void*)comment);
		}
	}

	[SpecialName]
	internal unsafe static Json.Value.CZString* CopyCZString(Json.Value.CZString* p, Json.Value.CZString* other)
	{
		// The flags word keeps a two-bit policy in its low bits and a length in the bits above
		// them (sourceFlags >> 2).
		uint sourceFlags = (uint)(*(int*)((long)(ulong)other + 4L));
		uint source;
		sbyte* ptr;
		// A copy is duplicated with length sourceFlags >> 2 only when the low two bits are non-zero and
		// the source pointer is non-null; otherwise the pointer is shared, not copied.
		if ((sourceFlags & 3u) != 0 && (source = (uint)(*(int*)other)) != 0)
		{
			ptr = ayw(source, sourceFlags >> 2);
		}
		else
		{
			ptr = *(sbyte**)other;
		}
		*(sbyte**)p = ptr;
		uint flags = (uint)(*(int*)((long)(ulong)other + 4L));
		uint policy;
		// The new policy is worked out from the source. A non-null source pointer gives 1 if any
		// policy bit was set and 0 otherwise; a null pointer keeps the source policy.
		if (*(int*)other != 0)
		{
			policy = ((flags & 3u) != 0) ? 1u : 0u;
		}
		else
		{
			policy = flags & 3u;
		}
		*(int*)((long)(ulong)p + 4L) = (int)(((flags ^ policy) & 3u) ^ flags);
		return p;
	}

	internal unsafe static void DestroyCZString(Json.Value.CZString* p)
	{
		uint buffer = (uint)(*(int*)p);
		// Only policy 1 with a non-null buffer is freed. A copy made by CopyCZString from a
		// non-null source with a non-zero policy gets policy 1, so that copy's buffer is released
		// here.
		if (buffer != 0 && (*(int*)((long)(ulong)p + 4L) & 3) == 1)
		{
			free((void*)buffer);
		}
	}

	internal unsafe static Json.Value* ConstructValue(Json.Value* p, Json.ValueType type)
	{
		// InitBasic sets the type and clears the extra words first. Types without a case below
		// leave the payload as it was.
		InitBasic(p, type, false);
		switch (type)
		{
		case Json.ValueType.intValue:
		case Json.ValueType.uintValue:
			*(long*)p = 0L;
			break;
		case Json.ValueType.realValue:
			*(double*)p = 0.0;
			break;
		case Json.ValueType.stringValue:
			*(int*)p = 0;
			break;
		case Json.ValueType.booleanValue:
			*(sbyte*)p = 0;
			break;
		case Json.ValueType.arrayValue:
		case Json.ValueType.objectValue:
		{
			// An 8-byte block of two words. Its first word is then filled from bcw called on the
			// block itself.
			std.lb* ptr = (std.lb*)@new(8u);
			std.lb* result = null;
			bool constructed = false;
			try
			{
				if (ptr != null)
				{
					*(int*)ptr = 0;
					*(int*)((long)(ulong)ptr + 4L) = 0;
					*(int*)ptr = (int)bcw((std.lk*)ptr);
					result = ptr;
				}
				else
				{
					result = null;
				}
				constructed = true;
			}
			finally
			{
				// If bcw throws before constructed is set, the finally block deletes the block so
				// it is not lost. A null result from @new is stored as a null payload.
				if (!constructed)
				{
					delete((void*)ptr);
				}
			}
			*(int*)p = (int)result;
			break;
		}
		}
		return p;
	}

	internal unsafe static Json.Value* ConstructValue(Json.Value* p, int value)
	{
		InitBasic(p, Json.ValueType.intValue, false);
		*(long*)p = value;
		return p;
	}

	internal unsafe static Json.Value* ConstructValue(Json.Value* p, std.av* value)
	{
		// The allocated flag is set because the payload becomes the buffer returned by ayx.
		InitBasic(p, Json.ValueType.stringValue, true);
		sbyte* ptr;
		// If the capacity word at offset 20 is 16 or more, the characters are behind the pointer
		// at offset 0. Otherwise they sit inline at the start of the string object. The length is
		// taken from offset 16.
		if (16u <= (uint)(*(int*)((long)(ulong)value + 20L)))
		{
			ptr = *(sbyte**)value;
		}
		else
		{
			ptr = (sbyte*)value;
		}
		*(int*)p = (int)ayx(ptr, (uint)(*(int*)((long)(ulong)value + 16L)));
		return p;
	}

	internal unsafe static void SwapValue(Json.Value* p, Json.Value* other)
	{
		azu(p, other);
		// After azu, the words at 12, 16 and 20 (the ones InitBasic clears) are exchanged. The
		// comment pointer and the two words at 16 and 20 therefore move with the contents.
		Json.Value.CommentInfo* ptr = *(Json.Value.CommentInfo**)((long)(ulong)p + 12L);
		*(int*)((long)(ulong)p + 12L) = *(int*)((long)(ulong)other + 12L);
		*(Json.Value.CommentInfo**)((long)(ulong)other + 12L) = ptr;
		uint start = (uint)(*(int*)((long)(ulong)p + 16L));
		*(int*)((long)(ulong)p + 16L) = *(int*)((long)(ulong)other + 16L);
		*(int*)((long)(ulong)other + 16L) = (int)start;
		uint limit = (uint)(*(int*)((long)(ulong)p + 20L));
		*(int*)((long)(ulong)p + 20L) = *(int*)((long)(ulong)other + 20L);
		*(int*)((long)(ulong)other + 20L) = (int)limit;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValueIsEmpty(Json.Value* p)
	{
		// The type is the low byte of the word at offset 8, where InitBasic puts it.
		sbyte type = (sbyte)(*(int*)((long)(ulong)p + 8L));
		// Only type bytes 0, 6 and 7 can report empty, and only when bab returns 0. Every other
		// type returns false.
		if ((byte)((type == 0) ? 1 : 0) == 0 && (byte)((type == 6) ? 1 : 0) == 0 && (byte)((type == 7) ? 1 : 0) == 0)
		{
			return false;
		}
		return (byte)((bab(p) == 0) ? 1 : 0) != 0;
	}

	internal unsafe static void InitBasic(Json.Value* p, Json.ValueType type, [MarshalAs(UnmanagedType.U1)] bool allocated)
	{
		*(int*)((long)(ulong)p + 8L) = (allocated ? 1 : 0) << 8 | (*(int*)((long)(ulong)p + 8L) & -512) | (int)((uint)type & 0xFFu);
		*(int*)((long)(ulong)p + 12L) = 0;
		*(int*)((long)(ulong)p + 16L) = 0;
		*(int*)((long)(ulong)p + 20L) = 0;
	}

	internal unsafe static Json.Value* GetValueMember(Json.Value* p, sbyte* key)
	{
		sbyte* ptr = key;
		// Counts the bytes before the terminating zero. An empty key gives length 0, so bag
		// receives an empty range.
		if (*key != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int length = (int)((long)(ulong)ptr - (long)(ulong)key);
		return bag(p, key, key + length);
	}

	internal unsafe static Json.Value* GetValueMember(Json.Value* p, std.av* key)
	{
		uint capacity = (uint)(*(int*)((long)(ulong)key + 20L));
		sbyte* ptr;
		// Uses the same capacity rule as ConstructValue. The begin pointer is computed twice with
		// the same result, and the end is begin plus the size word at offset 16.
		if (16u <= capacity)
		{
			ptr = *(sbyte**)key;
		}
		else
		{
			ptr = (sbyte*)key;
		}
		uint size = (uint)(*(int*)((long)(ulong)key + 16L));
		sbyte* keyBegin;
		if (16u <= capacity)
		{
			keyBegin = *(sbyte**)key;
		}
		else
		{
			keyBegin = (sbyte*)key;
		}
		return bag(p, keyBegin, ptr + (int)size);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValueIsString(Json.Value* p)
	{
		return (byte)(((sbyte)(*(int*)((long)(ulong)p + 8L)) == 4) ? 1 : 0) != 0;
	}

	internal unsafe static void StringResize(std.av* p, uint _Newsize)
	{
		// New characters added by growing the string are filled with 0.
		ban(p, _Newsize, (sbyte)0);
	}

	internal unsafe static void DestroyString(std.ay* p)
	{
		bbc(p, true, 0u);
	}

	internal unsafe static void DeleteOwnedObject(std.lg* p)
	{
		delete((void*)*(int*)p);
	}

	[SpecialName]
	internal unsafe static std.ay* CopyString(std.ay* p, std.ay* _Right)
	{
		*(int*)((long)(ulong)p + 16L) = 0;
		*(int*)((long)(ulong)p + 20L) = 0;
		// Zeroing the size and capacity words puts the target in the empty state before bbc with
		// false. bca then copies from offset 0 of _Right with count uint.MaxValue.
		bbc(p, false, 0u);
		bca(p, _Right, 0u, uint.MaxValue);
		return p;
	}

	internal unsafe static void EraseTree(std.ld* p, std.lj* _Rootnode)
	{
		std.lj* ptr = _Rootnode;
		// A non-zero byte at offset 13 marks a node that ends a branch. When the root itself
		// carries it, nothing is freed.
		if (*(sbyte*)((long)(ulong)_Rootnode + 13L) == 0)
		{
			do
			{
				// Recurses on the pointer at 8 and loops along the pointer at 0, so the recursion
				// depth follows only one side. The next pointer is read before the node is
				// deleted.
				EraseTree(p, *(std.lj**)((long)(ulong)ptr + 8L));
				ptr = *(std.lj**)ptr;
				// The payload at offset 16 is torn down through bae before the node's memory is
				// released.
				bae((std.lc*)((long)(ulong)_Rootnode + 16L));
				delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((long)(ulong)ptr + 13L) == 0);
		}
	}

	internal unsafe static void DecrementUseCount(std.le* p)
	{
		*(int*)((long)(ulong)p + 16L) = *(int*)((long)(ulong)p + 16L) + -1;
		if (*(int*)((long)(ulong)p + 16L) == 0)
		{
			*(int*)((long)(ulong)p + 12L) = 0;
		}
	}

	internal unsafe static Json.Reader.ErrorInfo* AllocateErrorInfos(std.lo* p, uint _Count)
	{
		// All allocators here follow one pattern. A count of zero returns null without calling
		// brc. A count above the limit, or a null result from @new, calls brc and then returns
		// null. Each limit keeps the byte total within 32 bits: 107374182 * 40 = 4,294,967,280.
		if (_Count == 0)
		{
			return null;
		}
		void* result = (_Count <= 107374182u) ? @new(_Count * 40u) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (Json.Reader.ErrorInfo*)result;
	}

	internal unsafe static void DestroyEmptyAllocator(std.lq* p)
	{
	}

	internal unsafe static void OrphanAllIteratorsA(std.lr* p)
	{
		brv((std._Container_base12*)p);
	}

	internal unsafe static void OrphanAllIteratorsB(std.lp* p)
	{
		brv((std._Container_base12*)p);
	}

	internal unsafe static void FreeContainerProxyA(std.lm* p)
	{
		brw((std._Container_base12*)p);
		delete((void*)*(int*)p);
		*(int*)p = 0;
	}

	internal unsafe static Json.Value** AllocateValuePointers(std.lt* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		// 1073741823 * 4 = 4,294,967,292 bytes, the largest multiple of 4 that fits in a uint.
		void* result = (_Count <= 1073741823u) ? @new(_Count << 2) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (Json.Value**)result;
	}

	internal unsafe static void FreeContainerProxyB(std.ln* p)
	{
		brw((std._Container_base12*)p);
		delete((void*)*(int*)p);
		*(int*)p = 0;
	}

	internal unsafe static Json.Reader.ErrorInfo** AllocateErrorInfoPointers(std.lv* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		void* result = (_Count <= 1073741823u) ? @new(_Count << 2) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (Json.Reader.ErrorInfo**)result;
	}

	internal unsafe static Json.Value*** AllocateValuePointerBlocks(std.lu* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		void* result = (_Count <= 1073741823u) ? @new(_Count << 2) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (Json.Value***)result;
	}

	internal unsafe static std._Container_proxy* AllocateContainerProxies(std.lw* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		// 536870911 * 8 = 4,294,967,288 bytes.
		void* result = (_Count <= 536870911u) ? @new(_Count << 3) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (std._Container_proxy*)result;
	}

	internal unsafe static char* AllocateChars(std.cj* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		// 2147483647 * 2 = 4,294,967,294 bytes.
		void* result = (_Count <= 2147483647u) ? @new(_Count << 1) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (char*)result;
	}

	internal unsafe static std.lj* AllocateTreeNodes(std.ll* p, uint _Count)
	{
		if (_Count == 0)
		{
			return null;
		}
		// 89478485 * 48 = 4,294,967,280 bytes. AllocateTreeNodesWithHint uses the same limit and
		// ignores its hint.
		void* result = (_Count <= 89478485u) ? @new(_Count * 48u) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (std.lj*)result;
	}

	internal unsafe static std.lj* AllocateTreeNodesWithHint(uint _Count, std.lj* _Hint)
	{
		if (_Count == 0)
		{
			return null;
		}
		void* result = (_Count <= 89478485u) ? @new(_Count * 48u) : null;
		if (result == null)
		{
			brc();
			return null;
		}
		return (std.lj*)result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool RangesEqual(std.ks _First1, std.ks _Last1, std.ks _First2)
	{
		// The arguments reach bdl in the order first1, last1, first2, after conversion from std.ks
		// to std.kx.
		std.kx kx = _First2;
		std.kx kx2 = _Last1;
		return bdl(_First1, kx2, kx);
	}

	internal unsafe static void DestroyTreeNode(std.ld* p, std.lj* _Newnode)
	{
		bae((std.lc*)((long)(ulong)_Newnode + 16L));
		delete((void*)_Newnode);
	}

	internal unsafe static void DeleteTreeNode(std.lh* p, std.lj* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static Json.Reader.ErrorInfo** CopyErrorInfoPointers(Json.Reader.ErrorInfo** _First, Json.Reader.ErrorInfo** _Last, Json.Reader.ErrorInfo** _Dest, std.lv* _UNUSED001, std._Scalar_ptr_iterator_tag _UNUSED002)
	{
		// The byte count is rounded down to whole 4-byte pointers, and memmove allows the ranges
		// to overlap. Three pointers move 12 bytes, and the result is _Dest plus 3 elements.
		uint byteCount = (uint)(int)((((long)(ulong)_Last - (long)(ulong)_First) >> 2) * 4);
		return (Json.Reader.ErrorInfo**)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
	}

	internal unsafe static Json.Value*** CopyValuePointerBlocks(Json.Value*** _First, Json.Value*** _Last, Json.Value*** _Dest, std.lu* _UNUSED001, std._Scalar_ptr_iterator_tag _UNUSED002)
	{
		uint byteCount = (uint)(int)((((long)(ulong)_Last - (long)(ulong)_First) >> 2) * 4);
		return (Json.Value***)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TreeNodesEqual(std.lc* _Left, std.lc* _Right)
	{
		// The key at offset 0 is compared first. The value at offset 8 is compared only when the
		// keys match.
		return azq((Json.Value.CZString*)_Left, (Json.Value.CZString*)_Right) && azw((Json.Value*)((long)(ulong)_Left + 8L), (Json.Value*)((long)(ulong)_Right + 8L));
	}

	internal unsafe static MobileScreen* InitializeMobileScreen(MobileScreen* p)
	{
		return p;
	}

	internal unsafe static cs* ConstructStringListRoot(cs* p, List<string> value)
	{
		// Allocates a normal GCHandle and stores it in the first word, truncated to 32 bits. The
		// matching Get and Destroy methods rebuild the handle from that word.
		void* ptr = ((IntPtr)GCHandle.Alloc((object)value)).ToPointer();
		*(int*)p = (int)(long)(ulong)ptr;
		return p;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyStringListRoot(cs* p)
	{
		// Frees the handle and zeroes the word. A second Destroy would call Free on a zero handle,
		// which throws InvalidOperationException.
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static List<string> GetStringList(cs* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		// Target is cast to the slot's type. A freed slot throws InvalidOperationException, and an
		// object of another type throws InvalidCastException.
		return (List<string>)((GCHandle)val).Target;
	}

	internal unsafe static mh* ConstructRecallScreenRoot(mh* p, MobileRecallScreen value)
	{
		void* ptr = ((IntPtr)GCHandle.Alloc((object)value)).ToPointer();
		*(int*)p = (int)(long)(ulong)ptr;
		return p;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyRecallScreenRoot(mh* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static MobileRecallScreen GetRecallScreen(mh* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (MobileRecallScreen)((GCHandle)val).Target;
	}

	internal unsafe static mi* ConstructRecallOrderListRoot(mi* p, List<MobileRecallOrder> value)
	{
		void* ptr = ((IntPtr)GCHandle.Alloc((object)value)).ToPointer();
		*(int*)p = (int)(long)(ulong)ptr;
		return p;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void DestroyRecallOrderListRoot(mi* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static List<MobileRecallOrder> GetRecallOrderList(mi* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (List<MobileRecallOrder>)((GCHandle)val).Target;
	}

	internal unsafe static mj* ConstructRecallOrderRoot(mj* p, MobileRecallOrder value)
	{
		void* ptr = ((IntPtr)GCHandle.Alloc((object)value)).ToPointer();
		*(int*)p = (int)(long)(ulong)ptr;
		return p;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyRecallOrderRoot(mj* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static MobileRecallOrder GetRecallOrder(mj* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (MobileRecallOrder)((GCHandle)val).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyRecallOrderViewRoot(mk* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static MobileRecallOrderView GetRecallOrderView(mk* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (MobileRecallOrderView)((GCHandle)val).Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void DestroySearchScreenRoot(ml* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static MobileSearchScreen GetSearchScreen(ml* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (MobileSearchScreen)((GCHandle)val).Target;
	}

	internal unsafe static uint npGUIWSSC_SetSIData(tagMsgWinPOS* siData)
	{
		// These two entry points do no work and always report 0.
		return 0u;
	}

	internal unsafe static uint npGUI_Transaction(sbyte* transaction)
	{
		return 0u;
	}

	internal unsafe static uint npGUI_RequestData(tagMsgWinPOS* pMsg, int iSrv)
	{
		// Only the message is forwarded; iSrv is not used.
		RequestDataFromPlugin(pMsg);
		return 0u;
	}

	internal unsafe static uint npGUI_DeleteData(tagMsgWinPOS* pMsg, int iSrv)
	{
		DeleteDataFromPlugin(pMsg);
		return 0u;
	}

	internal unsafe static void ResetGuiSharpRoot(msclr.bt* p, INpGuiSharp _new_ptr)
	{
		// Assigning the object already held disposes nothing, so a live object is not torn down
		// while it stays in the slot.
		if ((object)ang((cy*)(void*)p) != _new_ptr)
		{
			if ((object)ang((cy*)(void*)p) != null)
			{
				IDisposable disposable = ang((cy*)(void*)p);
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetGuiSharpRoot((cy*)(void*)p, _new_ptr);
		}
	}

	internal unsafe static void ResetCommunicatorRoot(msclr.bu* p, IPosServiceCommunicator _new_ptr)
	{
		if ((object)avr((cz*)(void*)p) != _new_ptr)
		{
			// The as cast disposes the old object only when it implements IDisposable. A null old
			// value gives null and is skipped.
			IDisposable disposable = (IDisposable)((object)avr((cz*)(void*)p) as IDisposable);
			if (disposable != null)
			{
				disposable.Dispose();
			}
			SetCommunicatorRoot((cz*)(void*)p, _new_ptr);
		}
	}

	internal unsafe static void DeleteOwnedBuffer(std.bz* p)
	{
		// The owned pointer is deleted but the word is not zeroed, unlike in FreeContainerProxyA.
		delete((void*)*(int*)p);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static cy* SetGuiSharpRoot(cy* p, INpGuiSharp value)
	{
		// Retargets the existing handle without allocating a new one. If the word does not hold an
		// allocated handle, setting Target throws InvalidOperationException.
		nint val = (nint)(new IntPtr(*(int*)p));
		GCHandle handle = (GCHandle)val;
		handle.Target = (object)value;
		return p;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static cz* SetCommunicatorRoot(cz* p, IPosServiceCommunicator value)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		GCHandle handle = (GCHandle)val;
		handle.Target = (object)value;
		return p;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void DestroySalesPanelOrderRoot(ms* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static SalesPanelOrder GetSalesPanelOrder(ms* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (SalesPanelOrder)((GCHandle)val).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyPriceInfoListRoot(mt* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static List<ShowPriceInfo> GetPriceInfoList(mt* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (List<ShowPriceInfo>)((GCHandle)val).Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void DestroyPriceInfoRoot(mu* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static ShowPriceInfo GetPriceInfo(mu* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (ShowPriceInfo)((GCHandle)val).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyButtonListRoot(mv* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static List<ButtonProperties> GetButtonList(mv* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (List<ButtonProperties>)((GCHandle)val).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void DestroyButtonRoot(mw* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		((GCHandle)val).Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static ButtonProperties GetButton(mw* p)
	{
		nint val = (nint)(new IntPtr(*(int*)p));
		return (ButtonProperties)((GCHandle)val).Target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringNotEqual(std.av* _Left, sbyte* _Right)
	{
		// Any non-zero result from aoj counts as not equal.
		return (byte)((0 != aoj(_Left, _Right)) ? 1 : 0) != 0;
	}

	internal unsafe static void DestroyUpdateSalesPanelQuantity(UpdateSalesPanelQuantity* p)
	{
		// The structure is torn down by passing the same address to bes as a SalesPanelDriver.
		bes((SalesPanelDriver*)(void*)p);
	}
}
