/*
 * Gives the UI driver helpers over native memory read at fixed byte offsets: UTF-8 to UTF-16
 * string conversion and resizing, list and tree construction, node allocation, swapping, splicing
 * and teardown, and Expat-based loading of outage screen data. Many methods manage GCHandle values
 * kept as an int in the first slot of small native structs, so native objects can refer to managed
 * objects such as sales panel items, fonts, outage lists and product tagging dialogs. AllocHandle
 * creates such a handle, GetTarget casts it back, SetHandleTarget and ResetHandle swap the object,
 * and FreeHandle releases it and zeroes the slot. The string helpers share one layout test: at or
 * above a threshold in the int at offset 20, the characters sit behind the pointer at offset 0,
 * otherwise inline in the object. ApplySalesPanelMessage copies window message fields into a sales
 * panel record for two message codes.
 */
using msclr;
using ZaldeVio.Contracts.Pos.Common.Enums;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Code;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.MessageAreas;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Contracts.ScreenDb.Models;
using ZaldeVio.Drivers.Pos.Ui.CCW;
using ZaldeVio.Drivers.Pos.Ui.CPP;
using ZaldeVio.Drivers.Pos.Ui.Dialog;
using ZaldeVio.Drivers.Pos.Ui.Enums;
using ZaldeVio.Drivers.Pos.Ui.Interop;
using ZaldeVio.Drivers.Pos.Ui.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using NumpadFormat = ZaldeVio.Drivers.Pos.Ui.Enums.NumpadFormat;
using PinpadFormat = ZaldeVio.Drivers.Pos.Ui.Enums.PinpadFormat;
using Font = ZaldeVio.Contracts.Pos.Common.Models.Font;

internal partial class Module1
{
    /// <summary>
    /// Windows code page number for UTF-8, passed to MultiByteToWideChar.
    /// </summary>
    private const uint CP_UTF8 = 65001u;

    /// <summary>
    /// Converts the null-terminated UTF-8 bytes in utf8_text into text, first sizing text to the
    /// exact UTF-16 length and then converting straight into its buffer.
    /// </summary>
    internal unsafe static void ToUnicodeString(std.ay* text, std.av* utf8_text)
    {
        sbyte* _utf8_buf;
        char* _w_buf;
        int _w_length;
        sbyte* _u;

        char* _unique_ptr;
        sbyte* _unique_ptr2;
        // For the byte string the inline limit is 16: at or above it the bytes live behind the
        // pointer at offset 0, below it they sit inline at the object's start.
        if (16u <= *(int*)((nint)utf8_text + 20))
        {
            _u = *(sbyte**)utf8_text;
        }
        else
        {
            _u = (sbyte*)utf8_text;
        }
        // With a length of -1 and no output buffer the call returns the UTF-16 count including the
        // terminator; for the 6 UTF-8 bytes of "héllo" it returns 6.
        _w_length = MultiByteToWideChar(CP_UTF8, 0u, _u, -1, null, 0);
        bgu(text);
        // Drops the terminator from the count, so "héllo" resizes text to 5 characters.
        ResizeWideString(text, (uint)(_w_length - 1), '\0');
        // The character pointer is read only after the resize, because growing can move the
        // characters from inline storage to a heap buffer.
        if (8u <= *(int*)((nint)text + 20))
        {
            _unique_ptr = *(char**)text;
        }
        else
        {
            _unique_ptr = (char*)text;
        }
        _w_buf = _unique_ptr;
        if (16u <= *(int*)((nint)utf8_text + 20))
        {
            _unique_ptr2 = *(sbyte**)utf8_text;
        }
        else
        {
            _unique_ptr2 = (sbyte*)utf8_text;
        }
        _utf8_buf = _unique_ptr2;
        // The output limit is _w_length, so the converted null is written into the string's own
        // terminator slot after the last character.
        MultiByteToWideChar(CP_UTF8, 0u, _utf8_buf, -1, _w_buf, _w_length);
    }
    /// <summary>
    /// Maps the native numpad format to the managed one: 0 and 2 to 6 keep their value, 7 becomes
    /// 3, and 1 or any other value becomes 1.
    /// </summary>
    internal static NumpadFormat ToNumpadFormat(NPCALC_FMT inputFormat)
    {
        switch (inputFormat)
        {
            case (NPCALC_FMT)0:
                return (NumpadFormat)0;
            case (NPCALC_FMT)2:
                return (NumpadFormat)2;
            case (NPCALC_FMT)3:
                return (NumpadFormat)3;
            case (NPCALC_FMT)4:
                return (NumpadFormat)4;
            case (NPCALC_FMT)5:
                return (NumpadFormat)5;
            case (NPCALC_FMT)6:
                return (NumpadFormat)6;
            default:
                NumpadFormat result;
                if (inputFormat == (NPCALC_FMT)7)
                {
                    result = (NumpadFormat)3;
                }
                else
                {
                    result = (NumpadFormat)1;
                }
                return result;
        }
    }
    /// <summary>
    /// Only 1 maps to 1; 0 and every unknown value map to 0.
    /// </summary>
    internal static PinpadFormat ToPinpadFormat(NPALPHA_FMT inputFormat)
    {
        switch (inputFormat)
        {
            case (NPALPHA_FMT)0:
                return (PinpadFormat)0;
            case (NPALPHA_FMT)1:
                return (PinpadFormat)1;
            default:
                return (PinpadFormat)0;
        }
    }
    /// <summary>
    /// Turns the Win32 result, nonzero on success, into exactly 1 or 0.
    /// </summary>
    internal unsafe static int npGuiSharpSetEvent(void* @event)
    {
        return (SetEvent(@event) == 0) ? 0 : 1;
    }
    internal unsafe static int npGuiSharpCloseEvent(void* hEvent)
    {
        return (CloseHandle(hEvent) == 0) ? 0 : 1;
    }
    /// <summary>
    /// Zeroes the length at offset 16 and the int at offset 20 before calling bbc, giving an empty
    /// string with inline storage.
    /// </summary>
    internal unsafe static std.ay* ConstructWideString(std.ay* p)
    {
        *(int*)((nint)p + 16) = 0;
        *(int*)((nint)p + 20) = 0;
        bbc(p, false, 0u);
        return p;
    }
    /// <summary>
    /// Shrinking only rewrites the length and the terminator; growing is handed to bhh with the
    /// number of characters to add.
    /// </summary>
    internal unsafe static void ResizeWideString(std.ay* p, uint _Newsize, [MarshalAs(UnmanagedType.U2)] char _Ch)
    {
        char* _Ptr = default(char*);
        uint _Oldlen = (uint)(*(int*)((nint)p + 16));
        // Example: length 10 resized to 4 sets the length to 4 and writes a zero at character 4,
        // while resizing to 7 from 4 calls bhh with 3 and _Ch.
        if (_Newsize <= _Oldlen)
        {
            *(int*)((nint)p + 16) = (int)_Newsize;
            char* _unique_ptr;
            if (8u <= *(int*)((nint)p + 20))
            {
                _unique_ptr = *(char**)p;
            }
            else
            {
                _unique_ptr = (char*)p;
            }
            _Ptr = _unique_ptr;
            *(ushort*)(_Newsize * 2 + (nint)_Ptr) = 0;
        }
        else
        {
            bhh(p, _Newsize - _Oldlen, _Ch);
        }
    }
    /// <summary>
    /// Deletes the block whose address is stored at offset 0 of the container; the remaining fields
    /// are left as they are.
    /// </summary>
    internal unsafe static void FreeHeadNode(std.cb* p)
    {
        delete((void*)(*(IntPtr*)p));
    }
    internal unsafe static void FreeHeadNode(std.cc* p)
    {
        delete((void*)(*(IntPtr*)p));
    }
    internal unsafe static void FreeHeadNode(std.cd* p)
    {
        delete((void*)(*(IntPtr*)p));
    }
    internal unsafe static void FreeHeadNode(std.ce* p)
    {
        delete((void*)(*(IntPtr*)p));
    }
    internal unsafe static void FreeHeadNode(std.cf* p)
    {
        delete((void*)(*(IntPtr*)p));
    }
    /// <summary>
    /// Frees the GCHandle held in the first int and sets that int to 0, so the slot no longer names
    /// a released handle; each handle must be freed once.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(cx* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(cy* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(cz* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    /// <summary>
    /// Writes _Count copies of _Ch starting at character index _Off, with no bounds or length
    /// update; offsets are in characters, so _Off 3 starts at byte 6.
    /// </summary>
    internal unsafe static void FillChars(std.ay* p, uint _Off, uint _Count, [MarshalAs(UnmanagedType.U2)] char _Ch)
    {
        char* cp = default(char*);
        // A single character is stored directly; a count of 0 falls through and writes nothing.
        if (_Count == 1)
        {
            char* _unique_ptr;
            if (8u <= *(int*)((nint)p + 20))
            {
                _unique_ptr = *(char**)p;
            }
            else
            {
                _unique_ptr = (char*)p;
            }
            cp = _unique_ptr;
            *(ushort*)(_Off * 2 + (nint)cp) = _Ch;
            return;
        }
        char* _unique_ptr2;
        if (8u <= *(int*)((nint)p + 20))
        {
            _unique_ptr2 = *(char**)p;
        }
        else
        {
            _unique_ptr2 = (char*)p;
        }
        uint _Count2 = _Count;
        cp = (char*)(_Off * 2 + (nint)_unique_ptr2);
        if (0 < _Count)
        {
            do
            {
                *(ushort*)cp = _Ch;
                cp++;
                _Count2--;
            }
            while (0 < _Count2);
        }
    }
    /// <summary>
    /// Clears both fields, then stores the result of bie as the head at offset 0; the other two
    /// arguments are not used.
    /// </summary>
    internal unsafe static std.cf* ConstructTree(std.cf* p, std.da* __unnamed000, std.db* _Al)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)bie((std.dc*)p);
        return p;
    }
    /// <summary>
    /// Node payloads start at offset 8; each overload destroys its payload where needed before
    /// deleting the node.
    /// </summary>
    internal unsafe static void FreeNode(std.dc* p, std.dn* _Pnode)
    {
        delete((void*)_Pnode);
    }
    internal unsafe static void FreeNode(std.cb* p, std.di* _Pnode)
    {
        bgr((PosOutagePreFilterItem*)((nint)_Pnode + 8));
        delete((void*)_Pnode);
    }
    internal unsafe static void FreeNode(std.cc* p, std.dj* _Pnode)
    {
        alq((std.av*)((nint)_Pnode + 8), true, 0u);
        delete((void*)_Pnode);
    }
    internal unsafe static void FreeNode(std.cd* p, std.dk* _Pnode)
    {
        // The payload is an entry whose string member lies at offset 4 inside it, matching
        // DestroyEntry.
        std.ec* finfo = (std.ec*)((nint)_Pnode + 8);
        alq((std.av*)((nint)finfo + 4), true, 0u);
        delete((void*)_Pnode);
    }
    /// <summary>
    /// Deletes every node reachable from _Rootnode; a nonzero byte at offset 13 marks a node that
    /// is not deleted and ends the walk.
    /// </summary>
    internal unsafe static void EraseTree(std.bv* p, std.dn* _Rootnode)
    {
        std.dn* _Right = _Rootnode;
        if ((int)(*(sbyte*)((nint)_Rootnode + 13)) != 0)
        {
            return;
        }
        do
        {
            // Recurses into the link at offset 8 and loops along the link at offset 0, so
            // recursion depth follows only one side.
            EraseTree(p, *(std.dn**)((nint)_Right + 8));
            _Right = *(std.dn**)_Right;
            // The next link is read before the node is deleted, because the node's memory is gone
            // afterwards.
            delete((void*)_Rootnode);
            _Rootnode = _Right;
        }
        while ((int)(*(sbyte*)((nint)_Right + 13)) == 0);
    }
    /// <summary>
    /// The iterator holds only the node pointer; the list argument is not stored.
    /// </summary>
    internal unsafe static std.eh* ConstructIterator(std.eh* p, std.dn* _Pnode, std.dz* _Plist)
    {
        *(std.dn**)p = _Pnode;
        return p;
    }
    /// <summary>
    /// Allocates raw storage for _Count nodes of 20 bytes; 0 returns null without allocating, and
    /// above 214748364 the byte size would pass the uint range (214748364 * 20 = 4294967280), so
    /// brc is called and null returned.
    /// </summary>
    internal unsafe static std.dn* AllocateNodes(std.dy* p, uint _Count)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (214748364 < _Count)
            {
                brc();
                return null;
            }
            ptr = @new(_Count * 20);
            if (ptr == null)
            {
                brc();
                return null;
            }
        }
        return (std.dn*)ptr;
    }
    /// <summary>
    /// Same size limit and 20-byte nodes as the overload above, without the allocator argument.
    /// </summary>
    internal unsafe static std.dn* AllocateNodes(uint _Count, std.dn* __unnamed001)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (214748364 < _Count)
            {
                brc();
                return null;
            }
            ptr = @new(_Count * 20);
            if (ptr == null)
            {
                brc();
                return null;
            }
        }
        return (std.dn*)ptr;
    }
    internal unsafe static void DestroyEntry(std.ec* p)
    {
        alq((std.av*)((nint)p + 4), true, 0u);
    }
    internal unsafe static void DestroyOrder(Order* p)
    {
        alr((std.bm*)p);
    }
    /// <summary>
    /// Zeroes both fields, then stores the result of bjl as the head at offset 0, with the int at
    /// offset 4 left at 0.
    /// </summary>
    internal unsafe static std.bp* ConstructList(std.bp* p)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)bjl((std.cu*)p, 0, 0);
        return p;
    }
    /// <summary>
    /// Copies the int at offset 0 of the list into the iterator and returns the iterator.
    /// </summary>
    internal unsafe static std.nd* Begin(std.bp* p, std.nd* t)
    {
        *(int*)t = *(int*)p;
        return t;
    }
    /// <summary>
    /// Iterators are equal when their first ints, the stored node addresses, match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.ne* p, std.ne* _Right)
    {
        return ((*(int*)p == *(int*)_Right) ? true : false);
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(nj* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    /// <summary>
    /// Casts the handle's target back to its managed type; a target of another type makes the cast
    /// throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static SalesPanelItem GetTarget(nj* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (SalesPanelItem)handle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(nk* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static SalesPanelSubItem GetTarget(nk* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (SalesPanelSubItem)handle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(nl* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static SalesPanelTenderInfo GetTarget(nl* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (SalesPanelTenderInfo)handle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(nm* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static Font GetTarget(nm* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (Font)handle.Target;
    }
    internal unsafe static std.cu* ConstructList(std.cu* p, std.ck* A_0)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)bjl(p, 0, 0);
        return p;
    }
    internal unsafe static std.nc* ConstructIterator(std.nc* p, std.dj* _Pnode, std.dt* _Plist)
    {
        *(std.dj**)p = _Pnode;
        return p;
    }
    /// <summary>
    /// 32-byte nodes: 134217727 * 32 = 4294967264 is the largest count whose byte size fits in a
    /// uint.
    /// </summary>
    internal unsafe static std.dj* AllocateNodes(std.ds* p, uint _Count)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (134217727 < _Count)
            {
                brc();
                return null;
            }
            ptr = @new(_Count * 32);
            if (ptr == null)
            {
                brc();
                return null;
            }
        }
        return (std.dj*)ptr;
    }
    /// <summary>
    /// Feeds a buffer to the Expat parser whose handle sits at offset 4 and returns true when
    /// XML_Parse reports success.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Parse(Expat* p, sbyte* pszBuffer, int nLength, [MarshalAs(UnmanagedType.U1)] bool fIsFinal)
    {
        // A negative length means the buffer is null-terminated, so the length is found by
        // scanning: "<a/>" gives 4, and an empty string gives 0.
        if (nLength < 0)
        {
            sbyte* _unique_ptr = pszBuffer;
            if (0 != *pszBuffer)
            {
                do
                {
                    _unique_ptr++;
                }
                while (0 != *_unique_ptr);
            }
            nLength = (int)((nint)_unique_ptr - (nint)pszBuffer);
        }
        int _unique_ptr2;
        if (XML_Parse(*(int*)((nint)p + 4), pszBuffer, nLength, (fIsFinal ? 1 : 0)) == 0)
        {
            _unique_ptr2 = 0;
        }
        else
        {
            _unique_ptr2 = 1;
        }
        return (byte)_unique_ptr2 != 0;
    }
    /// <summary>
    /// A null pointer leaves the screen untouched; otherwise the whole text is parsed as one final
    /// chunk and the parser is then released.
    /// </summary>
    internal unsafe static void LoadOutageData(PosOutageScreen* p, sbyte* outageData)
    {
        if (outageData != null)
        {
            bjr((Expat*)p, 0, 0);
            Parse((Expat*)p, outageData, -1, fIsFinal: true);
            // Freeing and zeroing the parser slot afterwards means a later load starts from
            // whatever bjr sets up, not a finished parser.
            uint parser = (uint)(*(int*)((nint)p + 4));
            if (parser != 0)
            {
                XML_ParserFree(parser);
            }
            *(int*)((nint)p + 4) = 0;
        }
    }
    /// <summary>
    /// Appends exactly nLength bytes to the string at offset 112, because Expat passes character
    /// data without a terminator.
    /// </summary>
    internal unsafe static void AppendCharacterData(PosOutageScreen* p, sbyte* data, int nLength)
    {
        aoh((std.av*)((nint)p + 112), data, (uint)nLength);
    }
    /// <summary>
    /// Calls bjt, then registers afz as the character data handler on the parser held at offset 4.
    /// </summary>
    internal unsafe static void ResetCharacterDataHandler(PosOutageScreen* p)
    {
        bjt((Expat*)p, true);
        int handler = afz;
        XML_SetCharacterDataHandler(*(int*)((nint)p + 4), handler);
    }
    /// <summary>
    /// Stores the number in the int at offset 160.
    /// </summary>
    internal unsafe static void SetScreenNumber(PosOutageScreen* p, int screenNumber)
    {
        *(int*)((nint)p + 160) = screenNumber;
    }
    /// <summary>
    /// Chooses one of three lists, at offsets 40, 72 and 104, by listId 0, 1 or 2; any other value
    /// clears nothing.
    /// </summary>
    internal unsafe static void ClearList(PosOutageScreen* p, LISTID listId)
    {
        switch (listId)
        {
            case (LISTID)0:
                {
                    bho((std.bo*)((nint)p + 40));
                    break;
                }
            case (LISTID)1:
                {
                    bhp((std.bp*)((nint)p + 72));
                    break;
                }
            case (LISTID)2:
                {
                    bhq((std.bq*)((nint)p + 104));
                    break;
                }
        }
    }
    internal unsafe static std.bo* ConstructList(std.bo* p)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)blo((std.ct*)p, 0, 0);
        return p;
    }
    internal unsafe static std.bq* ConstructList(std.bq* p)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)blp((std.cv*)p, 0, 0);
        return p;
    }
    internal unsafe static std.nx* Begin(std.bo* p, std.nx* t)
    {
        *(int*)t = *(int*)p;
        return t;
    }
    internal unsafe static std.of* Begin(std.bq* p, std.of* t)
    {
        *(int*)t = *(int*)p;
        return t;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.ny* p, std.ny* _Right)
    {
        return ((*(int*)p == *(int*)_Right) ? true : false);
    }
    /// <summary>
    /// The handle keeps t reachable from native memory until FreeHandle releases it.
    /// </summary>
    internal unsafe static oh* AllocHandle(oh* p, OutageScreenItems t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(oh* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static OutageScreenItems GetTarget(oh* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (OutageScreenItems)handle.Target;
    }
    internal unsafe static oi* AllocHandle(oi* p, List<OutageItems> t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(oi* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static List<OutageItems> GetTarget(oi* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (List<OutageItems>)handle.Target;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.nz* p, std.nz* _Right)
    {
        return ((*(int*)p == *(int*)_Right) ? true : false);
    }
    internal unsafe static oj* AllocHandle(oj* p, OutageItems t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(oj* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static OutageItems GetTarget(oj* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (OutageItems)handle.Target;
    }
    /// <summary>
    /// Replaces the object held by the handle; when it differs from the current one, the old object
    /// is disposed first if it implements IDisposable.
    /// </summary>
    internal unsafe static void ResetHandle(bn* p, List<string> _new_ptr)
    {
        // Passing the same object does nothing, so it is not disposed while still in use.
        if (bed((cs*)p) != _new_ptr)
        {
            int value;
            if (bed((cs*)p) == null)
            {
                value = 0;
            }
            else
            {
                value = 1;
            }
            if ((byte)value != 0)
            {
                IDisposable val = (bed((cs*)p) as IDisposable);
                if (val != null)
                {
                    val.Dispose();
                }
            }
            // A null _new_ptr still disposes the old object and leaves the handle targeting null.
            SetHandleTarget((cs*)p, _new_ptr);
        }
    }
    internal unsafe static std.ct* ConstructList(std.ct* p, std.oe* A_0)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)blo(p, 0, 0);
        return p;
    }
    internal unsafe static std.cv* ConstructList(std.cv* p, std.og* A_0)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)p = (int)blp(p, 0, 0);
        return p;
    }
    /// <summary>
    /// Changes the target in place; the handle value stored in the first int stays the same, so
    /// native holders of it need no update.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static cs* SetHandleTarget(cs* p, List<string> t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Target = t;
        return p;
    }
    internal unsafe static std.nv* ConstructIterator(std.nv* p, std.di* _Pnode, std.dr* _Plist)
    {
        *(std.di**)p = _Pnode;
        return p;
    }
    internal unsafe static std.nw* ConstructIterator(std.nw* p, std.dk* _Pnode, std.dv* _Plist)
    {
        *(std.dk**)p = _Pnode;
        return p;
    }
    /// <summary>
    /// 56-byte nodes: 76695844 * 56 = 4294967264 is the largest count whose byte size fits in a
    /// uint.
    /// </summary>
    internal unsafe static std.di* AllocateNodes(std.dq* p, uint _Count)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (76695844 < _Count)
            {
                brc();
                return null;
            }
            ptr = @new(_Count * 56);
            if (ptr == null)
            {
                brc();
                return null;
            }
        }
        return (std.di*)ptr;
    }
    /// <summary>
    /// 36-byte nodes: 119304647 * 36 = 4294967292 is the largest count whose byte size fits in a
    /// uint.
    /// </summary>
    internal unsafe static std.dk* AllocateNodes(std.du* p, uint _Count)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (119304647 < _Count)
            {
                brc();
                return null;
            }
            ptr = @new(_Count * 36);
            if (ptr == null)
            {
                brc();
                return null;
            }
        }
        return (std.dk*)ptr;
    }
    /// <summary>
    /// Swaps two lists by exchanging their head pointers at offset 0 and the ints at offset 4; no
    /// nodes are copied or moved.
    /// </summary>
    internal unsafe static void SwapList(std.bo* p, std.bo* _Right)
    {
        // Swapping a list with itself is skipped.
        if (p != _Right)
        {
            // brd is called with both lists before their fields are exchanged.
            brd((std._Container_base0*)p, (std._Container_base0*)_Right);
            uint count;
            std.di* _Pmyhead = *(std.di**)p;
            *(int*)p = *(int*)_Right;
            *(std.di**)_Right = _Pmyhead;
            count = (uint)(*(int*)((nint)p + 4));
            *(int*)((nint)p + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)_Right + 4) = (int)count;
        }
    }
    internal unsafe static void SwapList(std.bp* p, std.bp* _Right)
    {
        if (p != _Right)
        {
            brd((std._Container_base0*)p, (std._Container_base0*)_Right);
            uint count;
            std.dj* _Pmyhead = *(std.dj**)p;
            *(int*)p = *(int*)_Right;
            *(std.dj**)_Right = _Pmyhead;
            count = (uint)(*(int*)((nint)p + 4));
            *(int*)((nint)p + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)_Right + 4) = (int)count;
        }
    }
    internal unsafe static void SwapList(std.bq* p, std.bq* _Right)
    {
        if (p != _Right)
        {
            brd((std._Container_base0*)p, (std._Container_base0*)_Right);
            uint count;
            std.dk* _Pmyhead = *(std.dk**)p;
            *(int*)p = *(int*)_Right;
            *(std.dk**)_Right = _Pmyhead;
            count = (uint)(*(int*)((nint)p + 4));
            *(int*)((nint)p + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)_Right + 4) = (int)count;
        }
    }
    /// <summary>
    /// Each overload forwards its iterators and count unchanged to bmb, bme or bmh.
    /// </summary>
    internal unsafe static void SpliceList(std.bo* p, std.ny _Where, std.bo* _Right, std.ny _First, std.ny _Last, uint _Count)
    {
        bmb(p, _Where, _Right, _First, _Last, _Count);
    }
    internal unsafe static void SpliceList(std.bp* p, std.ne _Where, std.bp* _Right, std.ne _First, std.ne _Last, uint _Count)
    {
        bme(p, _Where, _Right, _First, _Last, _Count);
    }
    internal unsafe static void SpliceList(std.bq* p, std.nz _Where, std.bq* _Right, std.nz _First, std.nz _Last, uint _Count)
    {
        bmh(p, _Where, _Right, _First, _Last, _Count);
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(oq* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static PickListDialogData GetTarget(oq* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (PickListDialogData)handle.Target;
    }
    internal unsafe static ov* AllocHandle(ov* p, ProductTaggingDialog t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(ov* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static ProductTaggingDialog GetTarget(ov* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (ProductTaggingDialog)handle.Target;
    }
    internal unsafe static ow* AllocHandle(ow* p, List<ProductTaggingItem> t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(ow* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static List<ProductTaggingItem> GetTarget(ow* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (List<ProductTaggingItem>)handle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(ox* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static ProductTaggingItem GetTarget(ox* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (ProductTaggingItem)handle.Target;
    }
    /// <summary>
    /// Returns p without writing to it.
    /// </summary>
    internal unsafe static PromotionArea* ConstructPromotionArea(PromotionArea* p)
    {
        return p;
    }
    internal unsafe static oz* AllocHandle(oz* p, PromotionMessageArea t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(void**)p = handle.ToPointer();
        return p;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(oz* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }
    [SecuritySafeCritical]
    internal unsafe static PromotionMessageArea GetTarget(oz* p)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)p);
        return (PromotionMessageArea)handle.Target;
    }
    /// <summary>
    /// Updates the record embedded at offset 8 of p and returns its address.
    /// </summary>
    internal unsafe static SalesPanelDriver* ApplySalesPanelMessage(UpdateSalesPanelList* p, tagMsgWinPOS* message)
    {
        UpdateSalesPanelList* _unique_ptr = (UpdateSalesPanelList*)((nint)p + 8);
        // bno runs on the embedded record for every message, before the message code is checked.
        bno((SalesPanelDriver*)_unique_ptr);
        int messageCode = *(int*)message;
        // Only codes 1758 and 1759 copy message data; any other code leaves the record as bno left
        // it.
        if ((messageCode == 1758 || messageCode == 1759) ? true : false)
        {
            // Builds an order from the int at message offset 16 through bil, then passes it with
            // the embedded record to alj.
            Order* order = bil((LineListToOrder*)p, *(int*)((nint)message + 16));
            alj((std.bm*)_unique_ptr, (std.bm*)order);
            *(int*)((nint)p + 16) = *(int*)((nint)message + 20);
            // Five byte strings from the message are copied into the string fields at offsets 20
            // to 116, which lie 24 bytes apart.
            alo((std.av*)((nint)p + 20), (sbyte*)((nint)message + 156));
            alo((std.av*)((nint)p + 44), (sbyte*)((nint)message + 60));
            alo((std.av*)((nint)p + 68), (sbyte*)((nint)message + 76));
            alo((std.av*)((nint)p + 92), (sbyte*)((nint)message + 236));
            alo((std.av*)((nint)p + 116), (sbyte*)((nint)message + 220));
            *(int*)((nint)p + 188) = *(int*)((nint)message + 372);
        }
        return (SalesPanelDriver*)_unique_ptr;
    }
}
