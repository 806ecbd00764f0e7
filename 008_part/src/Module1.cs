/*
 * Static helpers that work on raw native memory through fixed byte offsets, each pointer kept in a
 * 4-byte slot and read back by casting an int. Wide and narrow string objects keep their length at
 * offset 16, and several helpers write a zero terminator after changing it. Views are
 * pointer-plus-length pairs built from strings or terminated buffers. Pointer pairs are moved by
 * copying both slots and zeroing the source, and error codes and conditions are
 * value-plus-category pairs. The last group zeroes, reads or polls flag bytes and counters,
 * sleeping between checks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using cl = CppImplementationDetails;
using cq = CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Returns the pointer held in the first 4-byte slot; ownership stays with self.
    /// </summary>
    internal static unsafe char* UniquePtrGet(std.qd* self)
    {
        return (char*)*(int*)((nint)self + 0);
    }

    /// <summary>
    /// A zero slot is skipped, so calling this after UniquePtrRelease never passes the released
    /// pointer to lvk.
    /// </summary>
    internal static unsafe void UniquePtrDestroy(std.qd* self)
    {
        uint n = (uint)*(int*)((nint)self + 0);
        if (n != 0u)
        {
            lvk(n);
        }
    }

    /// <summary>
    /// Tests only the first slot; the second slot, which SharedPtrDestroy uses, is not looked at.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SharedPtrIsSet(std.pz* self)
    {
        return *(int*)((nint)self + 0) != 0;
    }

    /// <summary>
    /// Acts on the second slot at offset 4, not the first. A zero there means nothing is passed to
    /// hev.
    /// </summary>
    internal static unsafe void SharedPtrDestroy(std.pz* self)
    {
        uint n = (uint)*(int*)((nint)self + 4);
        if (n != 0u)
        {
            hev(n);
        }
    }

    /// <summary>
    /// Both slots are copied before the source is zeroed, so after the move exactly one object
    /// holds the pair and destroying the emptied source passes nothing to hev.
    /// </summary>
    internal static unsafe std.pz* SharedPtrMoveConstruct(std.pz* self, std.pz* _Right)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)_Right + 0);
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)_Right + 0) = 0;
        *(int*)((nint)_Right + 4) = 0;
        return self;
    }

    internal static unsafe void WStringDispose(std.pu* self)
    {
    }

    internal static unsafe char* WStringData(std.pu* self)
    {
        return mds((std.ry*)self);
    }

    internal static unsafe char* WStringCStr(std.pu* self)
    {
        return hgg((std.ry*)self);
    }

    /// <summary>
    /// The view gets its pointer from hgg and its length from the size slot at offset 16, so it is
    /// only as current as the string at the time of the call.
    /// </summary>
    internal static unsafe std.op* WStringToView(std.pu* self, std.op* view)
    {
        *(int*)((nint)view + 0) = (int)hgg((std.ry*)self);
        *(int*)((nint)view + 4) = *(int*)((nint)self + 16);
        return view;
    }

    /// <summary>
    /// Sets the size to zero and writes a zero character at the start of the buffer from mds, so
    /// the data reads as an empty terminated string.
    /// </summary>
    internal static unsafe void WStringClear(std.pu* self)
    {
        *(int*)((nint)self + 16) = 0;
        *(short*)mds((std.ry*)self) = 0;
    }

    /// <summary>
    /// _Off may equal the current size but not exceed it; a larger value goes to hex first. For
    /// _Off 3 the size becomes 3 and a zero is written 6 bytes into the buffer, because each
    /// character is two bytes.
    /// </summary>
    internal static unsafe std.pu* WStringEraseFrom(std.pu* self, uint _Off)
    {
        if ((uint)*(int*)((nint)self + 16) < _Off)
        {
            hex();
        }

        *(int*)((nint)self + 16) = (int)_Off;
        *(short*)((int)(_Off * 2u) + (nint)mds((std.ry*)self)) = 0;
        return self;
    }

    /// <summary>
    /// Assigning a string to itself returns at once, so hbu never reads and writes the same buffer.
    /// </summary>
    internal static unsafe std.pu* WStringAssign(std.pu* self, std.pu* _Right)
    {
        if ((nint)self == (nint)_Right)
        {
            return self;
        }
        // Length and data are read from _Right before hbu runs, and hbu is given them as a pointer
        // and count.
        uint n = (uint)*(int*)((nint)_Right + 16);
        char* ptr = hgg((std.ry*)_Right);
        hbu(self, ptr, n);
        return self;
    }

    internal static unsafe std.it* StringPlusAssign(std.it* self, sbyte _Ch)
    {
        grk(self, _Ch);
        return self;
    }

    /// <summary>
    /// True only when the length slot at offset 4 is zero; the pointer slot is ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WViewEmpty(std.op* self)
    {
        if (*(int*)((nint)self + 4) == 0)
        {
            return (byte)1 != 0;
        }
        return (byte)0 != 0;
    }

    internal static unsafe uint WViewSize(std.op* self)
    {
        return (uint)*(int*)((nint)self + 4);
    }

    /// <summary>
    /// The length comes from WStrLength, so it counts 16-bit units up to the first zero, not bytes.
    /// </summary>
    internal static unsafe std.op* WViewFromCStr(std.op* self, char* _Ntcts)
    {
        *(int*)((nint)self + 0) = (int)_Ntcts;
        *(int*)((nint)self + 4) = (int)WStrLength(_Ntcts);
        return self;
    }

    internal static unsafe uint ViewSize(std.oz* self)
    {
        return (uint)*(int*)((nint)self + 4);
    }

    /// <summary>
    /// Counts bytes up to the first zero; an empty string leaves ptr at _Ntcts and gives length 0.
    /// For "abc" ptr stops 3 bytes in and the length is 3.
    /// </summary>
    internal static unsafe std.oz* ViewFromCStr(std.oz* self, sbyte* _Ntcts)
    {
        *(int*)((nint)self + 0) = (int)_Ntcts;
        sbyte* ptr = _Ntcts;
        if (*_Ntcts != 0)
        {
            do
            {
                ptr++;
            }
            while (*ptr != 0);
        }
        int value = (int)((nint)ptr - (nint)_Ntcts);
        *(int*)((nint)self + 4) = value;
        return self;
    }

    internal static unsafe void SeekIterator(char** _It, char** _UIt)
    {
        *(int*)((nint)_It + 0) = *(int*)((nint)_UIt + 0);
    }

    internal static unsafe std.op* WViewCopy(std.op* self, std.op* _Source)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)_Source + 0);
        *(int*)((nint)self + 4) = *(int*)((nint)_Source + 4);
        return self;
    }

    internal static unsafe char** ForwardIterator(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.rh* PairConstructZero(std.rh* self, std._Zero_then_variadic_args_t tag, char** arg)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)arg + 0);
        return self;
    }

    internal static unsafe std.ri* ForwardDeleter(std.ri* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.rh* PairConstructOne(std.rh* self, std._One_then_variadic_args_t tag, std.ri* _Val1, char** arg)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)arg + 0);
        return self;
    }

    internal static unsafe void SeekIteratorUnchecked(char** _It, char** _UIt)
    {
        *(int*)((nint)_It + 0) = *(int*)((nint)_UIt + 0);
    }

    /// <summary>
    /// Returns the old pointer after storing the new one in its place.
    /// </summary>
    internal static unsafe sbyte* ExchangeBytePointer(sbyte** _Val, sbyte** _New_val)
    {
        sbyte* result = (sbyte*)*(int*)((nint)_Val + 0);
        *(int*)((nint)_Val + 0) = *(int*)((nint)_New_val + 0);
        return result;
    }

    internal static unsafe void DeleteBytes(std.rj* self, sbyte* _Ptr)
    {
        lvk(_Ptr);
    }

    internal static unsafe std.rk* CompressedPairInit(std.rk* self, std._Zero_then_variadic_args_t tag)
    {
        *(int*)((nint)self + 0) = 0;
        return self;
    }

    /// <summary>
    /// Reads the pointer stored in *_Source, then measures it with WStrLength, so the view spans
    /// the buffer up to its first zero character.
    /// </summary>
    internal static unsafe std.op* WViewFromIterator(std.op* self, char** _Source)
    {
        char* ptr = (char*)*(int*)((nint)_Source + 0);
        *(int*)((nint)self + 0) = (int)ptr;
        *(int*)((nint)self + 4) = (int)WStrLength(ptr);
        return self;
    }

    internal static unsafe char* UnwrapIterator(char** _It)
    {
        return (char*)*(int*)((nint)_It + 0);
    }

    /// <summary>
    /// Null for either argument goes to AfxThrowInvalidArgException. The result is 1 only when lwc
    /// returns 0 and 0 otherwise, so it is a match flag and not a less-or-greater ordering.
    /// </summary>
    internal static unsafe int CompareStrings(ATL.hf* pElement1, ATL.hf* pElement2)
    {
        if (pElement1 == null || pElement2 == null)
        {
            AfxThrowInvalidArgException();
        }
        if (lwc(pElement1, lvw((ATL.iv*)pElement2)) == 0)
        {
            return 1;
        }
        return 0;
    }

    internal static unsafe void DeleteArray(std.ri* self, char* _Ptr)
    {
        lvk(_Ptr);
    }

    internal static unsafe std.pz* ForwardSharedPtr(std.pz* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same two-slot move as SharedPtrMoveConstruct: copy both words, then zero the source.
    /// </summary>
    internal static unsafe void PtrBaseMoveConstruct(std.qa* self, std.qa* _Right)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)_Right + 0);
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)_Right + 0) = 0;
        *(int*)((nint)_Right + 4) = 0;
    }

    internal static unsafe std.pu* ForwardWString(std.pu* _Val)
    {
        return _Val;
    }

    internal static unsafe void PropagateAllocatorOnSwap(std.qk* _Left, std.qk* _Right)
    {
    }

    /// <summary>
    /// Walks a singly linked chain whose head is at offset 4; each node keeps its next link at
    /// offset 0 and an element at offset 8, which is handed to lvl.
    /// </summary>
    internal static unsafe void StringListRemoveAll(qn* self)
    {
        qn.CNode* ptr = (qn.CNode*)*(int*)((nint)self + 4);
        if (ptr != null)
        {
            do
            {
                lvl((ATL.hf*)((nint)ptr + 8));
                // The next link is read after lvl has handled the element, so the loop depends on
                // lvl leaving the node's first word intact.
                ptr = (qn.CNode*)*(int*)((nint)ptr + 0);
            }
            while (ptr != null);
        }
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 4) = 0;
        // The value at offset 20 is passed to lxh before the slot is zeroed, so it is handed over
        // once and then cleared.
        lxh(*(int*)((nint)self + 20));
        *(int*)((nint)self + 20) = 0;
    }

    internal static unsafe std.rj* CompressedPairGetFirst(std.rk* self)
    {
        return (std.rj*)self;
    }

    internal static unsafe std.ri* PairGetFirst(std.rh* self)
    {
        return (std.ri*)self;
    }

    /// <summary>
    /// Hands the pointer to the caller and zeros the slot, so a later UniquePtrDestroy does
    /// nothing.
    /// </summary>
    internal static unsafe char* UniquePtrRelease(std.qd* self)
    {
        char* result = (char*)*(int*)((nint)self + 0);
        *(int*)((nint)self + 0) = 0;
        return result;
    }

    internal static unsafe std.ri* UniquePtrGetDeleter(std.qd* self)
    {
        return (std.ri*)self;
    }

    /// <summary>
    /// Like SharedPtrDestroy, only the second slot is checked and passed to hev when it is nonzero.
    /// </summary>
    internal static unsafe void PtrBaseDecref(std.qa* self)
    {
        uint n = (uint)*(int*)((nint)self + 4);
        if (n != 0u)
        {
            hev(n);
        }
    }

    internal static unsafe std.filesystem._Dir_enum_impl* PtrBaseGet(std.qa* self)
    {
        return (std.filesystem._Dir_enum_impl*)*(int*)((nint)self + 0);
    }

    internal static unsafe void SharedPtrSwap(std.pz* self, std.pz* _Other)
    {
        PtrBaseSwap((std.qa*)self, (std.qa*)_Other);
    }

    internal static unsafe std.qk* AllocatorCopyConstruct(std.qk* self, std.qk* _Al)
    {
        return self;
    }

    /// <summary>
    /// The new size goes to offset 16, then a zero is written at byte offset _New_size * 2 of the
    /// buffer; for size 4 that is byte 8.
    /// </summary>
    internal static unsafe void WStringSetSize(std.pu* self, uint _New_size)
    {
        *(int*)((nint)self + 16) = (int)_New_size;
        *(short*)((int)(_New_size * 2u) + (nint)mds((std.ry*)self)) = 0;
    }

    /// <summary>
    /// Passes through to the wmemcmp below, so the result is -1, 0 or 1.
    /// </summary>
    internal static unsafe int CompareChars(char* _First1, char* _First2, uint _Count)
    {
        return wmemcmp(_First1, _First2, _Count);
    }

    [SpecialName]
    internal static unsafe std.oz* ViewAssign(std.oz* self, std.oz* other)
    {
        *(int*)((nint)self + 0) = *(int*)((nint)other + 0);
        *(int*)((nint)self + 4) = *(int*)((nint)other + 4);
        return self;
    }

    [SpecialName]
    internal static unsafe std.qj* AssignEmpty(std.qj* self, std.qj* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std.qi* AssignEmpty(std.qi* self, std.qi* other)
    {
        return self;
    }

    /// <summary>
    /// lvl always runs on self. The memory is passed to delete with a size of 4 only when bit 0 of
    /// flags is set: flags 1 or 3 delete it, while 0 or 2 leave it in place. self is returned in
    /// both cases.
    /// </summary>
    internal static unsafe void* StringDeletingDestructor(ATL.hf* self, uint flags)
    {
        lvl(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self, 4u);
        }
        return self;
    }

    internal static unsafe std.filesystem._Dir_enum_impl._Creator* ForwardCreator(std.filesystem._Dir_enum_impl._Creator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.filesystem.directory_options* ForwardDirectoryOptions(std.filesystem.directory_options* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.filesystem._Dir_enum_impl* ForwardDirEnum(std.filesystem._Dir_enum_impl* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Stores both pointers directly; the count of references in _Rx is not changed.
    /// </summary>
    internal static unsafe void SharedPtrSet(std.pz* self, std.filesystem._Dir_enum_impl* _Px, std._Ref_count_base* _Rx)
    {
        *(int*)((nint)self + 0) = (int)_Px;
        *(int*)((nint)self + 4) = (int)_Rx;
    }

    internal static unsafe char** ForwardBuffer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the previous pointer and overwrites the slot with the value read from _New_val.
    /// </summary>
    internal static unsafe char* ExchangeCharPointer(char** _Val, void** _New_val)
    {
        char* result = (char*)*(int*)((nint)_Val + 0);
        *(int*)((nint)_Val + 0) = *(int*)((nint)_New_val + 0);
        return result;
    }

    /// <summary>
    /// The object is inside the block at offset 16, so hej is given an address inside self and no
    /// separate pointer.
    /// </summary>
    internal static unsafe void RefCountDestroyObject(std.sg* self)
    {
        hej((std.filesystem._Dir_enum_impl*)((nint)self + 16));
    }

    /// <summary>
    /// Swaps both slots one at a time using a temporary for each, so the object pointer and count
    /// pointer in each pair stay matched.
    /// </summary>
    internal static unsafe void PtrBaseSwap(std.qa* self, std.qa* _Right)
    {
        std.filesystem._Dir_enum_impl* ptr = (std.filesystem._Dir_enum_impl*)*(int*)((nint)self + 0);
        *(int*)((nint)self + 0) = *(int*)((nint)_Right + 0);
        *(int*)((nint)_Right + 0) = (int)ptr;
        std._Ref_count_base* ptr2 = (std._Ref_count_base*)*(int*)((nint)self + 4);
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)_Right + 4) = (int)ptr2;
    }

    /// <summary>
    /// The options are read as a 4-byte integer and converted to directory_options before being
    /// passed by value to gyl.
    /// </summary>
    internal static unsafe void ConstructDirEnum(std.filesystem._Dir_enum_impl* _Obj, std.filesystem._Dir_enum_impl._Creator* creator, std.filesystem.directory_options* options)
    {
        gyl(_Obj, creator, (std.filesystem.directory_options)(*(int*)((nint)options + 0)));
    }

    internal static unsafe void SwapRefCount(std._Ref_count_base** _Left, std._Ref_count_base** _Right)
    {
        std._Ref_count_base* ptr = (std._Ref_count_base*)*(int*)((nint)_Left + 0);
        *(int*)((nint)_Left + 0) = *(int*)((nint)_Right + 0);
        *(int*)((nint)_Right + 0) = (int)ptr;
    }

    internal static unsafe void SwapDirEnum(std.filesystem._Dir_enum_impl** _Left, std.filesystem._Dir_enum_impl** _Right)
    {
        std.filesystem._Dir_enum_impl* ptr = (std.filesystem._Dir_enum_impl*)*(int*)((nint)_Left + 0);
        *(int*)((nint)_Left + 0) = *(int*)((nint)_Right + 0);
        *(int*)((nint)_Right + 0) = (int)ptr;
    }

    internal static unsafe std._Ref_count_base** ForwardRefCount(std._Ref_count_base** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.filesystem._Dir_enum_impl** ForwardDirEnumPointer(std.filesystem._Dir_enum_impl** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns null for any requested type.
    /// </summary>
    internal static unsafe void* RefCountGetDeleter(std._Ref_count_base* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void RefCountDestroy(std._Ref_count_base* self)
    {
    }

    /// <summary>
    /// Sets the two counters at offsets 4 and 8 to 1; offset 0 is not written.
    /// </summary>
    internal static unsafe std._Ref_count_base* RefCountInit(std._Ref_count_base* self)
    {
        *(int*)((nint)self + 4) = 1;
        *(int*)((nint)self + 8) = 1;
        return self;
    }

    /// <summary>
    /// Compares _N 16-bit units as unsigned numbers and returns at the first difference. With _N 0
    /// the loop is skipped and the result is 0.
    /// </summary>
    internal static unsafe int wmemcmp(char* _S1, char* _S2, uint _N)
    {
        uint num = 0u;
        if (0u < _N)
        {
            char* ptr = _S2;
            // Stores the distance between the buffers so one walking pointer reaches both: ptr
            // walks _S2 and ptr plus num2 gives the matching unit in _S1.
            int num2 = (int)((nint)_S1 - (nint)_S2);
            do
            {
                ushort c2 = *(ushort*)((nint)num2 + (nint)ptr);
                ushort c = *(ushort*)((nint)ptr + 0);
                if (c2 != c)
                {
                    // The result is -1 when the unit from _S1 is lower and 1 when it is higher.
                    // Comparing "ab" with "ac", the second units are 0x62 and 0x63, so the result
                    // is -1.
                    int num3 = -1;
                    if (c2 >= c)
                    {
                        num3 = -num3;
                    }
                    return num3;
                }
                num++;
                ptr = (char*)((nint)ptr + 2);
            }
            while (num < _N);
        }
        return 0;
    }

    internal static unsafe std.iu* ForwardValue(std.iu* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The data area starts 8 bytes past the start of the block.
    /// </summary>
    internal static unsafe void* PlexData(CPlex* self)
    {
        return (byte*)(void*)self + 8;
    }

    /// <summary>
    /// Same bounds rule as WStringEraseFrom: an offset equal to the size passes and only a larger
    /// one goes to hex.
    /// </summary>
    internal static unsafe void CheckOffset(std.ry* self, uint _Off)
    {
        if ((uint)(*(int*)((nint)self + 16)) < _Off)
        {
            hex();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AlwaysFalse()
    {
        return false;
    }

    /// <summary>
    /// Counts 16-bit units before the first zero unit; the byte distance is halved at the end. For
    /// "hi" ptr moves 4 bytes and the result is 2; an empty string gives 0.
    /// </summary>
    internal static unsafe uint WStrLength(char* _First)
    {
        char* ptr = _First;
        if (*(short*)((nint)_First + 0) != 0)
        {
            do
            {
                ptr = (char*)((nint)ptr + 2);
            }
            while (*(short*)((nint)ptr + 0) != 0);
        }
        return (uint)(int)((nint)ptr - (nint)_First >> 1);
    }

    /// <summary>
    /// Inverts the int at offset 24 and keeps bit 0, so the result is 1 when that bit is clear and
    /// 0 when it is set. A value of 2 gives 1 and a value of 3 gives 0.
    /// </summary>
    internal static unsafe int ArchiveIsStoring(CArchive* self)
    {
        return (*(int*)((nint)self + 24) ^ -1) & 1;
    }

    internal static unsafe void ObjectDestroy(CObject* self)
    {
    }

    internal static unsafe CObject* ObjectConstruct(CObject* self)
    {
        return self;
    }

    internal static unsafe std.qk* ForwardAllocator(std.qk* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the size, then a single zero byte at that index of the narrow buffer from mde.
    /// </summary>
    internal static unsafe void StringSetSize(std.it* self, uint _New_size)
    {
        *(int*)((nint)self + 16) = (int)_New_size;
        *(sbyte*)((nint)mde((std.lh*)self) + (int)_New_size) = 0;
    }

    /// <summary>
    /// Shrinking, or keeping the same size, sets the size and writes a zero byte at the new end.
    /// Growing hands the difference to hfo: from size 5 to 8 it calls hfo with 3 and _Ch.
    /// </summary>
    internal static unsafe void StringResize(std.it* self, uint _New_size, sbyte _Ch)
    {
        uint num = (uint)(*(int*)((nint)self + 16));
        if (_New_size <= num)
        {
            *(int*)((nint)self + 16) = (int)_New_size;
            *(sbyte*)((nint)mde((std.lh*)self) + (int)_New_size) = 0;
        }
        else
        {
            hfo(self, _New_size - num, _Ch);
        }
    }

    internal static unsafe void VerifyRange(char** _First, char** _Last)
    {
    }

    internal static unsafe void delete(void* pointer, void* where, cq.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// A zero value paired with the category pointer from lxt.
    /// </summary>
    internal static unsafe std.error_code* ErrorCodeInit(std.error_code* self)
    {
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = (int)lxt();
        return self;
    }

    /// <summary>
    /// Resets to the same value and category that ErrorCodeInit sets.
    /// </summary>
    internal static unsafe void ErrorCodeClear(std.error_code* self)
    {
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = (int)lxt();
    }

    /// <summary>
    /// Only the value decides; the category is not looked at.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ErrorCodeIsSet(std.error_code* self)
    {
        if (*(int*)((nint)self + 0) == 0)
        {
            return (byte)0 != 0;
        }
        return (byte)1 != 0;
    }

    /// <summary>
    /// The length and data of _Right are read before the call to hfo.
    /// </summary>
    internal static unsafe std.it* StringPlusAssign(std.it* self, std.it* _Right)
    {
        uint n = (uint)(*(int*)((nint)_Right + 16));
        sbyte* ptr = ghf((std.lh*)_Right);
        return hfo(self, ptr, n);
    }

    internal static unsafe std.oz* ViewFromPointer(std.oz* self, sbyte* _Cts, uint _Count)
    {
        *(int*)((nint)self + 0) = (int)_Cts;
        *(int*)((nint)self + 4) = (int)_Count;
        return self;
    }

    internal static unsafe std.oz* ViewInit(std.oz* self, sbyte* _Str, uint _Len)
    {
        *(int*)((nint)self + 0) = (int)_Str;
        *(int*)((nint)self + 4) = (int)_Len;
        return self;
    }

    /// <summary>
    /// Measures the narrow terminated string the same way ViewFromCStr does, then appends that many
    /// bytes with hfo. An empty string gives a count of 0.
    /// </summary>
    internal static unsafe std.it* StringAppend(std.it* self, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                ptr++;
            }
            while (*ptr != 0);
        }
        int n = (int)((nint)ptr - (nint)_Ptr);
        return hfo(self, _Ptr, (uint)n);
    }

    internal static unsafe std.it* StringAppend(std.it* self, std.it* _Right)
    {
        uint n = (uint)(*(int*)((nint)_Right + 16));
        sbyte* ptr = ghf((std.lh*)_Right);
        return hfo(self, ptr, n);
    }

    /// <summary>
    /// Placement form: no memory is allocated and _Where is returned as is.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where, cq.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe char* WStringDataConst(std.pu* self)
    {
        return hgg((std.ry*)self);
    }

    /// <summary>
    /// _Count is a number of 16-bit units, so it is doubled into bytes; memmove copes with
    /// overlapping ranges.
    /// </summary>
    internal static unsafe char* MoveChars(char* _First1, char* _First2, uint _Count)
    {
        memmove(_First1, _First2, _Count << 1);
        return _First1;
    }

    internal static unsafe std.pu* MoveWString(std.pu* _Val)
    {
        return _Val;
    }

    internal static unsafe void PropagateAllocatorOnMove(std.qk* _Left, std.qk* _Right)
    {
    }

    /// <summary>
    /// Self-assignment returns at once. Otherwise hhu runs on self before hhm moves from _Right,
    /// and the order of these two calls must stay.
    /// </summary>
    internal static unsafe std.pu* WStringMoveAssign(std.pu* self, std.pu* _Right)
    {
        if ((nint)self == (nint)_Right)
        {
            return self;
        }
        hhu(self);
        hhm(self, _Right);
        return self;
    }

    internal static unsafe std.op* WViewInit(std.op* self, char* _Str, uint _Len)
    {
        *(int*)((nint)self + 0) = (int)_Str;
        *(int*)((nint)self + 4) = (int)_Len;
        return self;
    }

    internal static unsafe std.op* WViewFromPointer(std.op* self, char* _Cts, uint _Count)
    {
        *(int*)((nint)self + 0) = (int)_Cts;
        *(int*)((nint)self + 4) = (int)_Count;
        return self;
    }

    /// <summary>
    /// Reads the length slot at offset 16, which every size-changing helper here writes.
    /// </summary>
    internal static unsafe uint WStringSize(std.pu* self)
    {
        return (uint)(*(int*)((nint)self + 16));
    }

    internal static unsafe uint AllocatorMaxSize(std.qk* allocator)
    {
        return 2147483647u;
    }

    internal static unsafe std.qk* GetPairAllocator(std.tt* self)
    {
        return (std.qk*)(void*)self;
    }

    internal static unsafe std.qk* WStringGetAllocator(std.pu* self)
    {
        return (std.qk*)(void*)self;
    }

    /// <summary>
    /// One below the limit that AllocatorMaxSize returns.
    /// </summary>
    internal static unsafe uint WStringMaxSize(std.pu* self)
    {
        return 2147483646u;
    }

    /// <summary>
    /// Counts above 2147483647 go to gip before the doubling, which limits the multiply to counts
    /// that fit.
    /// </summary>
    internal static uint ByteCountForChars(uint _Count)
    {
        if (_Count > 2147483647u)
        {
            gip();
        }
        return _Count * 2;
    }

    internal static unsafe char* AllocateChars(std.qk* self, uint _Count)
    {
        if (_Count > 2147483647u)
        {
            gip();
        }
        uint count = _Count * 2;
        return (char*)((count == 0) ? null : ((count >= 4096) ? ((void*)giq(count)) : (@new(count))));
    }

    internal static unsafe char* AllocateFor(std.qk* _Al, uint* _Count)
    {
        return AllocateChars(_Al, (uint)*(int*)((nint)_Count + 0));
    }

    /// <summary>
    /// Allocates one element more than the stored capacity by raising the caller's value for the
    /// call and lowering it again afterward. A capacity of 7 gets 8 characters (16 bytes) and the
    /// caller still sees 7.
    /// </summary>
    internal static unsafe char* AllocateForCapacity(std.qk* _Al, uint* _Capacity)
    {
        *(int*)((nint)_Capacity + 0) = *(int*)((nint)_Capacity + 0) + 1;
        uint count = (uint)(*(int*)((nint)_Capacity + 0));
        char* result = AllocateChars(_Al, count);
        *(int*)((nint)_Capacity + 0) = *(int*)((nint)_Capacity + 0) + -1;
        return result;
    }

    internal static unsafe char* UnfancyPointer(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe char** ForwardAllocated(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructPointer(char** _Obj, char** _Alnext)
    {
        *(int*)((nint)_Obj + 0) = *(int*)((nint)_Alnext + 0);
    }

    internal static unsafe std.qk* ForwardAllocatorRef(std.qk* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.qk* ForwardAllocatorMove(std.qk* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ry* ForwardStringValue(std.ry* _Val)
    {
        return _Val;
    }

    internal static unsafe void SwapProxies(std.pu* self, std.pu* _Right)
    {
    }

    internal static unsafe char** MoveCharPointer(char** _Val)
    {
        return _Val;
    }

    internal static unsafe char** ForwardNewPointer(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructIterator(char** _Obj, char** _Alnext)
    {
        *(int*)((nint)_Obj + 0) = *(int*)((nint)_Alnext + 0);
    }

    /// <summary>
    /// The given value paired with the category from lxs, unlike ErrorCodeInit, which uses lxt.
    /// </summary>
    internal static unsafe std.error_code* ErrorCodeFromErrc(std.error_code* self, std.errc _Ec)
    {
        std.error_category* ptr = (std.error_category*)lxs();
        *(int*)((nint)self + 0) = (int)_Ec;
        *(int*)((nint)self + 4) = (int)ptr;
        return self;
    }

    /// <summary>
    /// True when the value at offset 20 is above 7. WStringInit stores exactly 7 there, so a
    /// freshly set up string reads as not large.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLargeString(std.ry* self)
    {
        return ((uint)(*(int*)((nint)self + 20)) > 7) ? ((byte)1 != 0) : ((byte)0 != 0);
    }

    internal static unsafe std.qk* GetPairAllocatorConst(std.tt* self)
    {
        return (std.qk*)(void*)self;
    }

    internal static unsafe std.qk* WStringGetAllocatorConst(std.pu* self)
    {
        return (std.qk*)(void*)self;
    }

    internal static unsafe void DestroyPointer(char** _Obj)
    {
    }

    internal static unsafe void BufferConstruct(std.ry._Bxty* self)
    {
    }

    internal static unsafe std.qk* AllocatorConstruct(std.qk* self)
    {
        return self;
    }

    internal static unsafe void BufferDestroy(std.ry._Bxty* self)
    {
    }

    internal static unsafe void StringValConstruct(std.ry* self)
    {
    }

    internal static unsafe void PairDestroy(std.tt* self)
    {
    }

    internal static unsafe void StringValDestroy(std.ry* self)
    {
    }

    internal static unsafe void AssignChar(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    /// <summary>
    /// Size 0 at offset 16, 7 at offset 20, and a zero character at the start so the string reads
    /// as empty.
    /// </summary>
    internal static unsafe void WStringInit(std.pu* self)
    {
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 7;
        *(short*)self = 0;
    }

    internal static unsafe sbyte* StringCStr(std.it* self)
    {
        return ghf((std.lh*)self);
    }

    internal static unsafe std.error_code* ErrorCodeInit(std.error_code* self, int _Val, std.error_category* _Cat)
    {
        *(int*)((nint)self + 0) = _Val;
        *(int*)((nint)self + 4) = (int)_Cat;
        return self;
    }

    /// <summary>
    /// The first slot is zeroed and self is passed as the place where
    /// __std_system_error_allocate_message stores its pointer; its return value goes into the slot
    /// at offset 4.
    /// </summary>
    internal static unsafe std._System_error_message* SystemErrorMessageInit(std._System_error_message* self, uint _Ec)
    {
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = (int)__std_system_error_allocate_message(_Ec, (sbyte**)self);
        return self;
    }

    /// <summary>
    /// Passes the pointer slot stored by SystemErrorMessageInit to
    /// __std_system_error_deallocate_message.
    /// </summary>
    internal static unsafe void SystemErrorMessageFree(std._System_error_message* self)
    {
        __std_system_error_deallocate_message(*(int*)((nint)self + 0));
    }

    internal static unsafe int* AtomicAddress(std.kv* _Source)
    {
        return (int*)_Source;
    }

    internal static void CheckLoadOrder(std.memory_order _Order)
    {
    }

    /// <summary>
    /// Stores the number in the first slot of the storage block.
    /// </summary>
    internal static unsafe std.error_category._Addr_storage* AddrStorageInit(std.error_category._Addr_storage* self, uint _Addr_num)
    {
        *(int*)((nint)self + 0) = (int)_Addr_num;
        return self;
    }

    /// <summary>
    /// The number goes to offset 4, the slot that ErrorCategoryEquals compares.
    /// </summary>
    internal static unsafe std.error_category* ErrorCategoryInit(std.error_category* self, uint _Addr_)
    {
        *(int*)((nint)self + 4) = (int)_Addr_;
        return self;
    }

    internal static unsafe void GenericCategoryDestroy(std._Generic_error_category* self)
    {
    }

    internal static unsafe std._Generic_error_category* ForwardGenericCategory(std._Generic_error_category* _Val)
    {
        return _Val;
    }

    internal static unsafe std.error_category* GenericCategory()
    {
        return (std.error_category*)lxs();
    }

    /// <summary>
    /// Value 0 maps to (0, lxs category). Otherwise lxq translates the value: a result of 0 keeps
    /// the original value with the lxt category, and any other result is paired with the lxs
    /// category.
    /// </summary>
    internal static unsafe std.error_condition* SystemCategoryDefaultErrorCondition(std._System_error_category* self, std.error_condition* condition, int _Errval)
    {
        if (_Errval == 0)
        {
            std.error_category* ptr = (std.error_category*)lxs();
            *(int*)((nint)condition + 0) = 0;
            *(int*)((nint)condition + 4) = (int)ptr;
            return condition;
        }
        int num = lxq(_Errval);
        if (num == 0)
        {
            std.error_category* ptr2 = (std.error_category*)lxt();
            *(int*)((nint)condition + 0) = _Errval;
            *(int*)((nint)condition + 4) = (int)ptr2;
            return condition;
        }
        std.error_category* ptr3 = (std.error_category*)lxs();
        *(int*)((nint)condition + 0) = num;
        *(int*)((nint)condition + 4) = (int)ptr3;
        return condition;
    }

    internal static unsafe std.error_category* ErrorCodeCategory(std.error_code* self)
    {
        return (std.error_category*)*(int*)((nint)self + 4);
    }

    internal static unsafe int ErrorCodeValue(std.error_code* self)
    {
        return *(int*)((nint)self + 0);
    }

    /// <summary>
    /// Two categories count as equal when their offset-4 numbers match, even if they are different
    /// objects.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ErrorCategoryEquals(std.error_category* self, std.error_category* _Right)
    {
        return (*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4)) ? ((byte)1 != 0) : ((byte)0 != 0);
    }

    internal static unsafe std.error_category* ErrorConditionCategory(std.error_condition* self)
    {
        return (std.error_category*)*(int*)((nint)self + 4);
    }

    internal static unsafe int ErrorConditionValue(std.error_condition* self)
    {
        return *(int*)((nint)self + 0);
    }

    internal static unsafe std.error_condition* ErrorConditionInit(std.error_condition* self, int _Val, std.error_category* _Cat)
    {
        *(int*)((nint)self + 0) = _Val;
        *(int*)((nint)self + 4) = (int)_Cat;
        return self;
    }

    /// <summary>
    /// Keeps the value unchanged and uses this category itself as the condition's category.
    /// </summary>
    internal static unsafe std.error_condition* ErrorCategoryDefaultErrorCondition(std.error_category* self, std.error_condition* condition, int _Errval)
    {
        *(int*)((nint)condition + 0) = _Errval;
        *(int*)((nint)condition + 4) = (int)self;
        return condition;
    }

    internal static unsafe void ErrorCategoryDestroy(std.error_category* self)
    {
    }

    internal static unsafe void SystemCategoryDestroy(std._System_error_category* self)
    {
    }

    internal static unsafe std._System_error_category* ForwardSystemCategory(std._System_error_category* _Val)
    {
        return _Val;
    }

    internal static void CheckStoreOrder(std.memory_order _Order)
    {
    }

    internal static unsafe int* AtomicAddressConst(std.kv* _Source)
    {
        return (int*)_Source;
    }

    /// <summary>
    /// A plain 32-bit read; no barrier or interlocked call is made here.
    /// </summary>
    internal static unsafe int AtomicLoad(uint* _Source)
    {
        return *(int*)((nint)_Source + 0);
    }

    internal static unsafe std.error_category* SystemCategory()
    {
        return (std.error_category*)lxt();
    }

    /// <summary>
    /// The Windows error number is stored as an unsigned value and paired with the lxt category,
    /// the same one ErrorCodeInit uses.
    /// </summary>
    internal static unsafe std.error_code* ErrorCodeFromWinError(std.error_code* self, __std_win_error _Errno)
    {
        std.error_category* ptr = (std.error_category*)lxt();
        *(int*)((nint)self + 0) = (int)(uint)_Errno;
        *(int*)((nint)self + 4) = (int)ptr;
        return self;
    }

    internal static unsafe CalcTransferRate* TransferRateConstruct(CalcTransferRate* self)
    {
        TransferRateReset(self);
        return self;
    }

    internal static unsafe void TransferRateDestroy(CalcTransferRate* self)
    {
    }

    /// <summary>
    /// Zeroes four 64-bit fields at offsets 0 to 31, then sets the int at offset 32 to 1 and the
    /// int at offset 36 to 10000. TransferRateConstruct depends on this to give the object its
    /// starting values.
    /// </summary>
    internal static unsafe void TransferRateReset(CalcTransferRate* self)
    {
        *(long*)((nint)self + 0) = 0L;
        *(long*)((nint)self + 8) = 0L;
        *(long*)((nint)self + 16) = 0L;
        *(long*)((nint)self + 24) = 0L;
        *(int*)((nint)self + 32) = 1;
        *(int*)((nint)self + 36) = 10000;
    }

    internal static unsafe void CirListDestroy(CCirList* self)
    {
        lvq((CStringArray*)self);
    }

    /// <summary>
    /// hkm gets nstatus unchanged, and the result is 1 whatever hkm does.
    /// </summary>
    internal static unsafe int CirListAdd(CCirList* self, ATL.hf* strItem, int nstatus)
    {
        hkm(self, strItem, nstatus);
        return 1;
    }

    /// <summary>
    /// Same as CirListAdd with status 1; CirListAddInactive below passes 0.
    /// </summary>
    internal static unsafe int CirListAddActive(CCirList* self, ATL.hf* strItem)
    {
        hkm(self, strItem, 1);
        return 1;
    }

    internal static unsafe int CirListAddInactive(CCirList* self, ATL.hf* strItem)
    {
        hkm(self, strItem, 0);
        return 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CirListWaitUntilDone(CCirList* self)
    {
        // Polls the byte at offset 24 of self.
        CCirList* ptr = (CCirList*)((byte*)(void*)self + 24);
        // Sleeps at least once, for 2 seconds, before the first check, and returns only after the
        // byte becomes nonzero; the result is always true.
        do
        {
            Sleep(2000u);
        }
        while (*(byte*)ptr == 0);
        return true;
    }

    /// <summary>
    /// The index must be at least 0 and below the count at offset 8. The element address is the
    /// array base at offset 4 plus 4 bytes per element, so index 3 is base plus 12. Any other index
    /// goes to AfxThrowInvalidArgException.
    /// </summary>
    internal static unsafe void StringArraySetAt(CStringArray* self, int nIndex, char* newElement)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
        {
            lvm(nIndex * 4 + *(int*)((nint)self + 4), newElement);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Same bounds check and address math as the char* overload, passing the string object to lvm.
    /// </summary>
    internal static unsafe void StringArraySetAt(CStringArray* self, int nIndex, ATL.hf* newElement)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
        {
            lvm(nIndex * 4 + *(int*)((nint)self + 4), newElement);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
    }

    /// <summary>
    /// Clears the four flag bytes at offsets 0 to 3 and the count at offset 48; it always returns
    /// 1.
    /// </summary>
    internal static unsafe int ContainerReset(CCommonContainer* self)
    {
        *(sbyte*)((nint)self + 0) = 0;
        *(sbyte*)((nint)self + 1) = 0;
        *(sbyte*)((nint)self + 2) = 0;
        *(sbyte*)((nint)self + 3) = 0;
        *(int*)((nint)self + 48) = 0;
        return 1;
    }

    internal static unsafe int ContainerGetCount(CCommonContainer* self)
    {
        return *(int*)((nint)self + 48);
    }

    /// <summary>
    /// Returns at once if byte 0 is set. Otherwise it sleeps a second at a time until byte 1, 2 or
    /// 3 becomes nonzero, or byte 0 is set during a sleep. The result is always true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainerWait(CCommonContainer* self)
    {
        if (*(byte*)self == 0)
        {
            CCommonContainer* ptr = (CCommonContainer*)((byte*)(void*)self + 1);
            while (*(byte*)ptr == 0 && *(byte*)((nint)self + 2) == 0 && *(byte*)((nint)self + 3) == 0)
            {
                Sleep(1000u);
                if (*(byte*)self != 0)
                {
                    break;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Always sleeps the full dwMilliSecond first, then reports whether any of bytes 0 to 3 is
    /// nonzero; a flag set and cleared during the sleep is not seen.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainerWaitFor(CCommonContainer* self, uint dwMilliSecond)
    {
        bool result = false;
        Sleep(dwMilliSecond);
        if (*(byte*)self != 0 || *(byte*)((nint)self + 1) != 0 || *(byte*)((nint)self + 2) != 0 || *(byte*)((nint)self + 3) != 0)
        {
            result = true;
        }
        return result;
    }

    internal static unsafe void delete(void* pointer, void* where, cl.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, cl.__clr_placement_new_t tag)
    {
        return _Where;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFirstFlagSet(CCommonData* self)
    {
        return *(byte*)self != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSecondFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 1) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsThirdFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 2) != 0;
    }

    /// <summary>
    /// Returns false only when byte 2 or byte 1 equals exactly 1; any other nonzero value there
    /// still counts as idle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIdle(CCommonData* self)
    {
        bool result = true;
        if (*(byte*)((nint)self + 2) == 1 || *(byte*)((nint)self + 1) == 1)
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFourthFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 3) != 0;
    }

    /// <summary>
    /// Compares bytes 4 and 5 with exactly 1, while IsSixthFlagSet treats any nonzero byte 5 as
    /// set, so a value such as 2 gives different answers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFifthOrSixthFlagSet(CCommonData* self)
    {
        bool result = false;
        if (*(byte*)((nint)self + 4) == 1 || *(byte*)((nint)self + 5) == 1)
        {
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSeventhFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 6) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEighthFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 7) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSixthFlagSet(CCommonData* self)
    {
        return *(byte*)((nint)self + 5) != 0;
    }
}
