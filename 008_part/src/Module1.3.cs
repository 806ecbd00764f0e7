/*
 * Module1's helpers here build option strings for an external command-line sync tool from a new
 * CUserInfo. They also read and write flags, counts and handles inside native objects at fixed
 * byte offsets, and manage contiguous arrays of 4-byte slots described by three 32-bit words:
 * start, used end and capacity end. Other helpers post packets to an I/O completion port for a
 * directory watch, poll flags with Sleep until they change, and forward calls to Win32 and GDI+.
 * The class keeps no state of its own: every method works on the memory it is handed, so each
 * offset must match the layout of the object behind the pointer. The array helpers expect their
 * three words zeroed (igm, ill, igv, ilt) or set by an initializer (iig, inh) before any append.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Builds the validate option string; when hng(hlj()) is true the same text gets a leading
    /// "--acl". The indices are crossed: {1} puts userName after --user and {0} puts passWord
    /// inside the quoted --password-file, so the string.Format arguments run opposite to their
    /// order in the text.
    /// </summary>
    internal static string ibf()
    {
        // A new CUserInfo is created on every call, so each call reads the fields of a fresh
        // instance rather than any state kept between calls.
        var ininfo = new CUserInfo();
        string result = string.Empty;
        unsafe
        {
            result = hng(hlj())
                ? string.Format("--acl --validate2 --encode --user={1} --password-file=\"{0}\"", ininfo.passWord, ininfo.userName)
                : string.Format("--validate2 --encode --user={1} --password-file=\"{0}\"", ininfo.passWord, ininfo.userName);
        }
        return result;
    }

    /// <summary>
    /// Follows the same pattern as ibf for the server-address query, but userName is a bare
    /// positional argument ({0}) and passWord fills the quoted --password-file ({1}).
    /// </summary>
    internal static string ibg()
    {
        var ininfo = new CUserInfo();
        string result = string.Empty;
        unsafe
        {
            result = hng(hlj())
                ? string.Format("--acl --getServerAddress --encode {0} --password-file=\"{1}\"", ininfo.userName, ininfo.passWord)
                : string.Format("--getServerAddress --encode {0} --password-file=\"{1}\"", ininfo.userName, ininfo.passWord);
        }
        return result;
    }

    /// <summary>
    /// Always returns an empty string, so callers get no options from it.
    /// </summary>
    internal static string ibh()
    {
        return string.Empty;
    }

    /// <summary>
    /// Builds the transfer option string. --files-from points at filelistPath, --pvt-key takes
    /// encrytionKey, and the remote target has the shape
    /// "&lt;user&gt;"@&lt;server&gt;::home/&lt;OutOfBoxFolder&gt;/&lt;local machine name&gt;.
    /// </summary>
    internal static string ibr(string filelistPath)
    {
        var ininfo = new CUserInfo();
        string result = string.Empty;
        unsafe
        {
            // The host is ServerName when hnk(hlj()) is true and SyncServerDNS otherwise. The
            // "--acl" prefix below is chosen separately by hng(hlj()), so the two choices need not
            // agree.
            string server = hnk(hlj()) ? ininfo.ServerName : ininfo.SyncServerDNS;
            result = hng(hlj())
                ? string.Format("--acl --attrib-ornt2 --password-file=\"{0}\" --pvt-key=\"{6}\" --files-from=\"{1}\" \"{2}\"@{3}::home/{4}/{5}", ininfo.passWord, filelistPath, ininfo.userName, server, ininfo.OutOfBoxFolder, Environment.MachineName, ininfo.encrytionKey)
                : string.Format("--attrib-ornt2 --password-file=\"{0}\" --pvt-key=\"{6}\" --files-from=\"{1}\" \"{2}\"@{3}::home/{4}/{5}", ininfo.passWord, filelistPath, ininfo.userName, server, ininfo.OutOfBoxFolder, Environment.MachineName, ininfo.encrytionKey);
        }
        return result;
    }

    internal unsafe static void delete(void* pointer, void* place, df.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Ignores size and returns _Where unchanged, so the caller must already own at least size
    /// bytes at that address.
    /// </summary>
    internal unsafe static void* @new(uint size, void* _Where, df.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* place, ay.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, ay.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Returns worker unchanged without touching it; icq below has an empty body, so neither call
    /// changes the object.
    /// </summary>
    internal unsafe static CExplorerWorker* icp(CExplorerWorker* worker)
    {
        return worker;
    }

    internal unsafe static void icq(CExplorerWorker* worker)
    {
    }

    internal unsafe static void delete(void* pointer, void* place, at.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, at.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Blocks the calling thread, checking the byte at offset 20 of container once a second until
    /// it is nonzero, then returns true. It never returns false and has no timeout, so the call
    /// stays blocked while that byte remains zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ide(CExpRefreshContainer* container)
    {
        if (*((byte*)container + 20) == 0)
        {
            do
            {
                Sleep(1000u);
            } while (*((byte*)container + 20) == 0);
        }

        return true;
    }

    /// <summary>
    /// Returns thread unchanged; idg below has an empty body, so neither call changes the object.
    /// </summary>
    internal unsafe static CExpRefreshThread* idf(CExpRefreshThread* thread)
    {
        return thread;
    }

    internal unsafe static void idg(CExpRefreshThread* thread)
    {
    }

    internal unsafe static void delete(void* pointer, void* place, ee.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, ee.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Stores the value from hpy() as a 32-bit int at offset 52 of scanner and always returns 1.
    /// </summary>
    internal unsafe static int jalrotia(CFileScanner* scanner)
    {
        *(int*)((byte*)scanner + 52) = hpy();
        return 0x1;
    }

    internal unsafe static void delete(void* pointer, void* place, bk.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, bk.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Writes bStatus into the byte at offset 19 and returns 0. ieg reads that same byte back,
    /// while ien reads the neighbouring byte at offset 18.
    /// </summary>
    internal unsafe static int ief(CFileSyncData* syncData, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((byte*)syncData + 19) = bStatus;
        return 0x0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ieg(CFileSyncData* syncData)
    {
        return *((byte*)syncData + 19) != 0x0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ien(CFileSyncData* syncData)
    {
        return *((byte*)syncData + 18) != 0x0;
    }

    internal unsafe static void delete(void* pointer, void* place, aq.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, aq.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Passes the address at offset 8 of status to lvl; the flag bytes and the count at offsets 0
    /// to 7 are left as they are.
    /// </summary>
    internal unsafe static void ier(CFileVersionsSyncStatus* status)
    {
        lvl((ATL.hf*)((byte*)status + 8));
    }

    /// <summary>
    /// ieu and iev both write bStatus to byte 0, the flag that ifa reports and ifb waits on.
    /// </summary>
    internal unsafe static void ieu(CFileVersionsSyncStatus* status, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)status = bStatus;
    }

    internal unsafe static void iev(CFileVersionsSyncStatus* status, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)status = bStatus;
    }

    /// <summary>
    /// Sets the byte at offset 3, which is separate from the flags at offsets 0 and 2.
    /// </summary>
    internal unsafe static void iew(CFileVersionsSyncStatus* status, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((byte*)status + 3) = bStatus;
    }

    /// <summary>
    /// Sets the byte at offset 2, which ifd reads. Clearing it also resets the 32-bit count at
    /// offset 4, so ife returns 0 until ifc stores a new count; setting it to true leaves the count
    /// unchanged.
    /// </summary>
    internal unsafe static void iex(CFileVersionsSyncStatus* status, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((byte*)status + 2) = bStatus;
        if (!bStatus)
        {
            *(int*)((byte*)status + 4) = 0x0;
        }
    }

    /// <summary>
    /// Blocks while iez(status) is true, rechecking every 2 seconds. It returns at once when iez is
    /// false on entry, and it has no timeout.
    /// </summary>
    internal unsafe static void iey(CFileVersionsSyncStatus* status)
    {
        if (iez(status))
        {
            do
            {
                Sleep(2000u);
            } while (iez(status));
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ifa(CFileVersionsSyncStatus* status)
    {
        return *(byte*)status != 0x0;
    }

    /// <summary>
    /// Waits up to about nTimeOut seconds for byte 0 to become zero, checking once a second, and
    /// returns true when the wait ran out. With nTimeOut = 3 and the flag never clearing, i goes 0,
    /// 1, 2 with a sleep each; then i = 3 meets the check and the method returns true after about 3
    /// seconds. If the flag clears after the first sleep, i = 1 and the result is 1 &gt;= 3, which
    /// is false. If the flag is already clear, the result is 0 &gt;= nTimeOut, true for a timeout
    /// of zero or less.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ifb(CFileVersionsSyncStatus* status, int nTimeOut)
    {
        int i = 0x0;
        if (*(byte*)status != 0x0)
        {
            do
            {
                if (i >= nTimeOut)
                {
                    return true;
                }

                Sleep(1000u);
                i++;
            } while (*(byte*)status != 0x0);
        }

        return i >= nTimeOut;
    }

    /// <summary>
    /// Stores the count at offset 4; iex(false) zeroes this same field and ife reads it.
    /// </summary>
    internal unsafe static void ifc(CFileVersionsSyncStatus* status, int nCount)
    {
        *(int*)((byte*)status + 4) = nCount;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ifd(CFileVersionsSyncStatus* status)
    {
        return *((byte*)status + 2) != 0x0;
    }

    internal unsafe static int ife(CFileVersionsSyncStatus* status)
    {
        return *(int*)((byte*)status + 4);
    }

    /// <summary>
    /// Ignores excludeSet, hands strItem to lvl and always returns 0.
    /// </summary>
    internal unsafe static int ifk(CGenericExcludeSet* excludeSet, ATL.hf* strItem)
    {
        lvl(strItem);
        return 0x0;
    }

    /// <summary>
    /// Calls lvp with 0 and -1 on two arrays, first the one at offset 20 and then the one at the
    /// object's start; always returns 0.
    /// </summary>
    internal unsafe static int ifm(CGenericExcludeSet* excludeSet)
    {
        lvp((CStringArray*)((byte*)excludeSet + 20), 0x0, -1);
        lvp((CStringArray*)excludeSet, 0x0, -1);
        return 0x0;
    }

    internal unsafe static void delete(void* pointer, void* place, l.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, l.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Reads the element count at offset 8, passes it to lvo together with newElement, and returns
    /// that count as read before the call. With 4 elements, lvo receives 4 and the method returns
    /// 4.
    /// </summary>
    internal unsafe static int gjv(CStringArray* array, char* newElement)
    {
        int count = *(int*)((byte*)array + 8);
        lvo(array, count, newElement);
        return count;
    }

    /// <summary>
    /// Stores the address bMsgUpdator, as a 32-bit value, in the first word of client; the bool it
    /// points to is not read.
    /// </summary>
    internal unsafe static void igc(COLWAHttpClient* client, bool* bMsgUpdator)
    {
        *(int*)client = (int)bMsgUpdator;
    }

    /// <summary>
    /// Copies the pointer held in *pQueue to offset 52 of client only when it is nonzero, so a slot
    /// holding null keeps the previously stored queue.
    /// </summary>
    internal unsafe static void igd(COLWAHttpClient* client, COLWADataQueue** pQueue)
    {
        uint queue = (uint)(*(int*)pQueue);
        if (queue != 0u)
        {
            *(int*)((byte*)client + 52) = (int)queue;
        }
    }

    /// <summary>
    /// The element address is the start word plus _Pos * 4: start 0x2000 with _Pos 3 gives 0x200C.
    /// There is no range check, so _Pos must be below the count from igg.
    /// </summary>
    internal unsafe static ATL.hf** igf(std.yb* vector, uint _Pos)
    {
        return (ATL.hf**)((int)(_Pos * 4u) + *(int*)vector);
    }

    /// <summary>
    /// The element count is (used end − start) / 4; start 0x1000 with used end 0x100C gives 3.
    /// </summary>
    internal unsafe static uint igg(std.yb* vector)
    {
        return (uint)(*(int*)((byte*)vector + 4) - *(int*)vector >> 2);
    }

    /// <summary>
    /// Writes the start word into _Iter, which puts the iterator at the first element; for an empty
    /// array this equals the used end.
    /// </summary>
    internal unsafe static std.ya* igh(std.yb* vector, std.ya* _Iter)
    {
        *(int*)_Iter = *(int*)vector;
        return _Iter;
    }

    /// <summary>
    /// Empties the array by moving the used end back to the start. No element is passed to a
    /// release routine, and the capacity word and the storage stay as they were. The store is
    /// skipped when the array is already empty.
    /// </summary>
    internal unsafe static void igi(std.yb* vector)
    {
        uint first = (uint)(*(int*)vector);
        if ((int)first != *(int*)((byte*)vector + 4))
        {
            *(int*)((byte*)vector + 4) = (int)first;
        }
    }

    /// <summary>
    /// Appends through igu, which chooses its path from the remaining capacity.
    /// </summary>
    internal unsafe static void igk(std.yb* vector, ATL.hf** _Val)
    {
        igu(vector, _Val);
    }

    internal unsafe static void igl(std.yb* vector)
    {
        iha(vector);
    }

    /// <summary>
    /// Zeroes the start, used end and capacity end, giving the empty state that the growth helpers
    /// start from; no storage is attached.
    /// </summary>
    internal unsafe static std.yb* igm(std.yb* vector)
    {
        *(int*)vector = 0x0;
        *(int*)((byte*)vector + 4) = 0x0;
        *(int*)((byte*)vector + 8) = 0x0;
        return vector;
    }

    /// <summary>
    /// Measures the zero-terminated byte string by scanning to its terminator, then forwards the
    /// pointer and length to the three-argument ihb. For "abc" the scan stops 3 bytes on, giving
    /// length 3; an empty string gives 0. The two-argument ihb below does the same.
    /// </summary>
    internal unsafe static std.it* ign(std.it* text, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0x0)
        {
            do
            {
                ptr++;
            } while (*ptr != 0x0);
        }

        int length = (int)(ptr - _Ptr);
        return ihb(text, _Ptr, (uint)length);
    }

    /// <summary>
    /// Stores pointer in the iterator's only word; container is accepted but not used. igw, ilm and
    /// the three-argument ilf work the same way.
    /// </summary>
    internal unsafe static std.ya* igo(std.ya* iterator, ATL.hf** pointer, std._Container_base0* container)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal unsafe static std.yc* igp(std.yc* _Val)
    {
        return _Val;
    }

    internal unsafe static void igq(ATL.hf** _First, ATL.hf** _Last, std.yd* _Al)
    {
    }

    /// <summary>
    /// Copies the slots in [_First, _Last) to _Dest through ihc and returns the address just past
    /// the last slot copied.
    /// </summary>
    internal unsafe static ATL.hf** igr(ATL.hf** _First, ATL.hf** _Last, ATL.hf** _Dest)
    {
        return ihc(_First, _Last, _Dest);
    }

    internal unsafe static ATL.hf** igs(ATL.hf** _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void igt(std.yd* allocator, ATL.hf** _Ptr)
    {
    }

    /// <summary>
    /// When the used end (offset 4) differs from the capacity end (offset 8), ihg takes the value.
    /// Otherwise the array is full and ihh receives the used end as the position. The result is
    /// whatever the chosen helper returns.
    /// </summary>
    internal unsafe static ATL.hf** igu(std.yb* vector, ATL.hf** _Newval)
    {
        uint last = (uint)(*(int*)((byte*)vector + 4));
        ATL.hf** result;
        if ((int)last != *(int*)((byte*)vector + 8))
        {
            result = ihg(vector, _Newval);
        }
        else
        {
            int position = (int)last;
            result = ihh(vector, position, _Newval);
        }

        return result;
    }

    /// <summary>
    /// Zeroes the three words at _Location; the tag argument only selects this overload.
    /// </summary>
    internal unsafe static std.yf* igv(std.yf* _Location, std._Zero_then_variadic_args_t tag)
    {
        *(int*)_Location = 0x0;
        *(int*)((byte*)_Location + 4) = 0x0;
        *(int*)((byte*)_Location + 8) = 0x0;
        return _Location;
    }

    internal unsafe static std.xz* igw(std.xz* iterator, ATL.hf** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)iterator = (int)_Parg;
        return iterator;
    }

    /// <summary>
    /// Moves the iterator by _Off 4-byte elements, so _Off = -2 moves it back 8 bytes. ihj does the
    /// same for its iterator type.
    /// </summary>
    internal unsafe static std.ya* igx(std.ya* iterator, int _Off)
    {
        *(int*)iterator = *(int*)iterator + (_Off << 2);
        return iterator;
    }

    internal unsafe static std.yd* igy(std.yb* vector)
    {
        return (std.yd*)vector;
    }

    internal unsafe static void igz(std.yb* vector, ATL.hf** first, ATL.hf** last)
    {
    }

    internal unsafe static std.it* ihb(std.it* _Left, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0x0)
        {
            do
            {
                ptr++;
            } while (*ptr != 0x0);
        }

        int length = (int)(ptr - _Ptr);
        return ihb(_Left, _Ptr, (uint)length);
    }

    /// <summary>
    /// The byte count is _Last − _First and the element count is that divided by 4, so 3 slots give
    /// 12 and 3. An empty range copies nothing, and ihp then returns _Dest.
    /// </summary>
    internal unsafe static ATL.hf** ihc(ATL.hf** _First, ATL.hf** _Last, ATL.hf** _Dest)
    {
        int byteCount = (int)((byte*)_Last - (byte*)_First);
        return ihp((sbyte*)_First, _Dest, (uint)byteCount, (uint)(byteCount >> 2));
    }

    internal unsafe static ATL.hf** ihd(ATL.hf*** _Val)
    {
        return (ATL.hf**)(*(int*)_Val);
    }

    internal unsafe static ATL.hf** ihe(ATL.hf** _Arg)
    {
        return _Arg;
    }

    internal unsafe static ATL.hf** ihf(ATL.hf** _Arg)
    {
        return _Arg;
    }

    internal unsafe static std.yd* ihi(std.yf* vectorValue)
    {
        return (std.yd*)vectorValue;
    }

    internal unsafe static std.xz* ihj(std.xz* iterator, int _Off)
    {
        *(int*)iterator = *(int*)iterator + (_Off << 2);
        return iterator;
    }

    internal unsafe static std.yc* ihk(std.yc* value)
    {
        *(int*)value = 0x0;
        *(int*)((byte*)value + 4) = 0x0;
        *(int*)((byte*)value + 8) = 0x0;
        return value;
    }

    internal unsafe static std.yd* ihm(std.yd* allocator)
    {
        return allocator;
    }

    internal unsafe static ATL.hf*** iho(ATL.hf*** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// memmove tolerates overlapping source and destination, so a range can be shifted within one
    /// array. It returns _Dest + _Byte_count, and _Object_count is not used.
    /// </summary>
    internal unsafe static ATL.hf** ihp(sbyte* _First_ch, ATL.hf** _Dest, uint _Byte_count, uint _Object_count)
    {
        memmove((void*)_Dest, (void*)_First_ch, _Byte_count);
        return (ATL.hf**)((byte*)_Dest + _Byte_count);
    }

    internal unsafe static void ihq(ATL.hf** _Obj, ATL.hf** _Arg)
    {
        *(int*)_Obj = *(int*)_Arg;
    }

    internal unsafe static ATL.hf** ihr(std.yd* _Al, uint* _Count)
    {
        uint num = *_Count;
        return iij(_Al, num);
    }

    internal unsafe static void ihs(std.yd* allocator, ATL.hf** _Ptr, ATL.hf** _Args___1_)
    {
        *(int*)_Ptr = *(int*)_Args___1_;
    }

    /// <summary>
    /// Copies through ihc, then computes the end address itself as _Dest plus the element count
    /// times 4, which is the same address ihc returns.
    /// </summary>
    internal unsafe static ATL.hf** iht(ATL.hf** _First, ATL.hf** _Last, ATL.hf** _Dest, std.yd* _Al)
    {
        ihc(_First, _Last, _Dest);
        return (ATL.hf**)((byte*)_Dest + ((byte*)_Last - (byte*)_First >> 2) * 4);
    }

    internal unsafe static ATL.hf** ihu(ATL.hf*** _It)
    {
        return (ATL.hf**)(*(int*)_It);
    }

    internal unsafe static void ihw(std.xz* iterator, int _Off)
    {
    }

    /// <summary>
    /// The new capacity is the current capacity plus half of it, raised to _Newsize if that is
    /// larger and capped at the maximum from iib. With capacity 10 and _Newsize 11, half is 5 and
    /// the result is 15. With capacity 0 and _Newsize 1 the grown value is 0, so the result is 1.
    /// The test capacity &gt; max − half catches cases where adding half would pass the maximum,
    /// and returns the maximum without forming that sum. ina applies the same rule.
    /// </summary>
    internal unsafe static uint iia(std.yb* vector, uint _Newsize)
    {
        uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
        uint maxSize = iib(vector);
        uint half = capacity >> 1;
        if (capacity > maxSize - half)
        {
            return maxSize;
        }

        uint grown = half + capacity;
        return (grown >= _Newsize) ? grown : _Newsize;
    }

    /// <summary>
    /// 1073741823 is 0x3FFFFFFF, the largest count whose size in 4-byte slots (0xFFFFFFFC bytes)
    /// still fits in a 32-bit uint. iih, inb and ini return the same bound.
    /// </summary>
    internal unsafe static uint iib(std.yb* vector)
    {
        return 1073741823u;
    }

    internal unsafe static ATL.hf** iic(ATL.hf** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Sets the start word to the fill position at offset 4 and returns it, leaving the two words
    /// equal.
    /// </summary>
    internal unsafe static ATL.hf** iie(std.yg* buffer)
    {
        int last = *(int*)((byte*)buffer + 4);
        *(int*)buffer = last;
        return (ATL.hf**)last;
    }

    internal unsafe static void iif(std.yg* buffer)
    {
    }

    /// <summary>
    /// Starts a fill range: the start and the fill position both point at _Dest, and offset 8 holds
    /// the allocator pointer.
    /// </summary>
    internal unsafe static std.yg* iig(std.yg* _Location, ATL.hf** _Dest, std.yd* _Al_)
    {
        *(int*)_Location = (int)_Dest;
        *(int*)((byte*)_Location + 4) = (int)_Dest;
        *(int*)((byte*)_Location + 8) = (int)_Al_;
        return _Location;
    }

    internal unsafe static uint iih(std.yd* allocator)
    {
        return 1073741823u;
    }

    internal unsafe static std.yd* mdx(std.yb* vector)
    {
        return (std.yd*)vector;
    }

    /// <summary>
    /// The capacity in elements is (capacity end − start) / 4; inj computes the same for its array.
    /// </summary>
    internal unsafe static uint iii(std.yb* vector)
    {
        return (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
    }

    internal unsafe static ATL.hf** iij(std.yd* allocator, uint _Count)
    {
        if (_Count > 0x3fffffffu)
        {
            gip();
        }

        uint num = _Count << 2;
        void* result;
        if (num == 0x0)
        {
            result = null;
        }
        else if (num >= 4096u)
        {
            result = giq(num);
        }
        else
        {
            result = @new(num);
        }

        return (ATL.hf**)result;
    }

    internal unsafe static ATL.hf** iik(ATL.hf** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void iil(std.yd* allocator, ATL.hf** _Ptr, ATL.hf** _Args___1_)
    {
        *(int*)_Ptr = *(int*)_Args___1_;
    }

    internal unsafe static std.yd* mdy(std.yf* vectorValue)
    {
        return (std.yd*)vectorValue;
    }

    internal unsafe static void delete(void* pointer, void* place, aa.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, aa.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Forwards to mdz with the same string and character.
    /// </summary>
    internal unsafe static char* wcsrchr(char* _String, [MarshalAs(UnmanagedType.U2)] char _C)
    {
        return mdz(_String, _C);
    }

    /// <summary>
    /// Passes every argument unchanged to the wide-character Win32 FormatMessageW.
    /// </summary>
    internal unsafe static uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
    {
        return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    /// <summary>
    /// Stores 1 in the state word at offset 4164, then posts a 4-byte packet to hCompPort with
    /// watchInfo as the key and the OVERLAPPED at offset 4128. It then waits on the event handle at
    /// offset 4156 in 10-second slices until WaitForSingleObject returns 0 (signaled), with no
    /// overall limit. The event is reset so it can be waited on again, and the thread's last Win32
    /// error is returned.
    /// </summary>
    internal unsafe static uint iip(CIBDirWatchInfo* watchInfo, void* hCompPort)
    {
        *(int*)((byte*)watchInfo + 4164) = 0x1;
        PostQueuedCompletionStatus(hCompPort, 4u, watchInfo, (_OVERLAPPED*)((byte*)watchInfo + 4128));
        while (WaitForSingleObject(*(int*)((byte*)watchInfo + 4156), 10000u) != 0u)
        {
        }

        ResetEvent(*(int*)((byte*)watchInfo + 4156));
        return GetLastError();
    }

    /// <summary>
    /// Closes the handle at offset 8 unless it is -1 (INVALID_HANDLE_VALUE), then stores -1 so a
    /// repeated call skips CloseHandle. Returns CloseHandle's result, or 1 when no handle was open.
    /// </summary>
    internal unsafe static int iiq(CIBDirWatchInfo* watchInfo)
    {
        int num = 1;
        uint handle = (uint)(*(int*)((byte*)watchInfo + 8));
        if (handle != uint.MaxValue)
        {
            num = CloseHandle(handle);
            *(int*)((byte*)watchInfo + 8) = -1;
        }

        return num;
    }

    internal unsafe static void iir(CIBDirWatchInfo* watchInfo, ATL.hf* strDirectoryName)
    {
    }

    /// <summary>
    /// Posts the same kind of packet as iip but with state 2 and no wait; returns
    /// PostQueuedCompletionStatus's result, which is nonzero on success.
    /// </summary>
    internal unsafe static int iis(CIBDirWatchInfo* watchInfo, void* hCompPort)
    {
        *(int*)((byte*)watchInfo + 4164) = 0x2;
        return PostQueuedCompletionStatus(hCompPort, 4u, watchInfo, (_OVERLAPPED*)((byte*)watchInfo + 4128));
    }

    /// <summary>
    /// Calls iit only when the post in iis succeeded; a failed post returns 0 without calling it.
    /// </summary>
    internal unsafe static int iiu(CIBDirWatchInfo* watchInfo, void* hCompPort)
    {
        int result;
        if (iis(watchInfo, hCompPort) != 0x0)
        {
            result = iit(watchInfo);
        }
        else
        {
            result = 0x0;
        }

        return result;
    }

    internal unsafe static int DispatchMessage(tagMSG* lpMsg)
    {
        return DispatchMessageW(lpMsg);
    }

    /// <summary>
    /// Stores Count as a 32-bit int at offset 24 of database.
    /// </summary>
    internal unsafe static void ijy(CIDrDB* database, int Count)
    {
        *(int*)((byte*)database + 24) = Count;
    }

    /// <summary>
    /// Reads a 64-bit value at offset 16; ikl reads the byte at offset 12 as a flag.
    /// </summary>
    internal unsafe static long ikk(CIDrFileInfo* fileInfo)
    {
        return *(long*)((byte*)fileInfo + 16);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ikl(CIDrFileInfo* fileInfo)
    {
        return *((byte*)fileInfo + 12) != 0x0;
    }

    internal unsafe static void delete(void* pointer, void* place, ct.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, ct.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Passes the same address to idu as a CFileSyncData, so the object must begin with that
    /// layout, then returns fileSync. ikq does the same with idv.
    /// </summary>
    internal unsafe static CIDrFileSync* ikp(CIDrFileSync* fileSync)
    {
        idu((CFileSyncData*)fileSync);
        return fileSync;
    }

    internal unsafe static void ikq(CIDrFileSync* fileSync)
    {
        idv((CFileSyncData*)fileSync);
    }

    internal unsafe static void delete(void* pointer, void* place, dh.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, dh.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Compares iterators by their single pointer word and returns true when they differ; ilu is
    /// the equality test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ilc(std.yk* _Left, std.yk* _Right)
    {
        byte b = ((*(int*)_Left != *(int*)_Right) ? (byte)1 : (byte)0);
        return b != 0;
    }

    internal unsafe static ATL.hf* ile(std.yk* _Iter)
    {
        return (ATL.hf*)(*(int*)_Iter);
    }

    internal unsafe static std.yk* ilf(std.yk* iterator)
    {
        *(int*)iterator = 0x0;
        return iterator;
    }

    /// <summary>
    /// Returns an iterator at the used end (offset 4); ilh returns one at the start.
    /// </summary>
    internal unsafe static std.yl* ilg(std.ym* vector, std.yl* _Iter)
    {
        *(int*)_Iter = *(int*)((byte*)vector + 4);
        return _Iter;
    }

    internal unsafe static std.yl* ilh(std.ym* vector, std.yl* _Iter)
    {
        *(int*)_Iter = *(int*)vector;
        return _Iter;
    }

    internal unsafe static void ilj(std.ym* vector, ATL.hf* _Val)
    {
        ils(vector, _Val);
    }

    internal unsafe static void ilk(std.ym* vector)
    {
        ilx(vector);
    }

    internal unsafe static std.ym* ill(std.ym* vector)
    {
        *(int*)vector = 0x0;
        *(int*)((byte*)vector + 4) = 0x0;
        *(int*)((byte*)vector + 8) = 0x0;
        return vector;
    }

    internal unsafe static std.yl* ilm(std.yl* iterator, ATL.hf* pointer, std._Container_base0* container)
    {
        *(int*)iterator = (int)pointer;
        return iterator;
    }

    internal unsafe static ATL.hf* ilo(std.yl* _It)
    {
        return (ATL.hf*)(*(int*)_It);
    }

    internal unsafe static std.yn* ilp(std.yn* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Walks [_First, _Last) in 4-byte steps, calling lvm(dest, source) for each slot, and returns
    /// the position after the last slot written. Two slots return _Dest + 8; an empty range returns
    /// _Dest unchanged.
    /// </summary>
    internal unsafe static ATL.hf* ilq(ATL.hf* _First, ATL.hf* _Last, ATL.hf* _Dest)
    {
        if (_First != _Last)
        {
            do
            {
                lvm(_Dest, _First);
                _Dest = (ATL.hf*)((byte*)_Dest + 4);
                _First = (ATL.hf*)((byte*)_First + 4);
            } while (_First != _Last);
        }

        return _Dest;
    }

    /// <summary>
    /// Calls lvl on every 4-byte slot in [_First, _Last); _Al is not used.
    /// </summary>
    internal unsafe static void ilr(ATL.hf* _First, ATL.hf* _Last, std.yo* _Al)
    {
        if (_First != _Last)
        {
            do
            {
                lvl(_First);
                _First = (ATL.hf*)((byte*)_First + 4);
            } while (_First != _Last);
        }
    }

    /// <summary>
    /// Uses the same capacity test as igu, calling img when room remains and imh with the used end
    /// as the position when the array is full.
    /// </summary>
    internal unsafe static ATL.hf* ils(std.ym* vector, ATL.hf* _Newval)
    {
        uint last = (uint)(*(int*)((byte*)vector + 4));
        ATL.hf* result;
        if ((int)last != *(int*)((byte*)vector + 8))
        {
            result = img(vector, _Newval);
        }
        else
        {
            int position = (int)last;
            result = imh(vector, position, _Newval);
        }

        return result;
    }

    internal unsafe static std.yp* ilt(std.yp* _Location, std._Zero_then_variadic_args_t tag)
    {
        *(int*)_Location = 0x0;
        *(int*)((byte*)_Location + 4) = 0x0;
        *(int*)((byte*)_Location + 8) = 0x0;
        return _Location;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ilu(std.yk* _Left, std.yk* _Right)
    {
        byte b = ((*(int*)_Left == *(int*)_Right) ? (byte)1 : (byte)0);
        return b != 0;
    }

    internal unsafe static std.yk* ild(std.yk* iterator)
    {
        *(int*)iterator = *(int*)iterator + 4;
        return iterator;
    }

    internal unsafe static std.yk* ilf(std.yk* iterator, ATL.hf* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)iterator = (int)_Parg;
        return iterator;
    }

    internal unsafe static std.yo* ilv(std.ym* vector)
    {
        return (std.yo*)vector;
    }

    internal unsafe static void ilw(std.ym* vector, ATL.hf* first, ATL.hf* last)
    {
    }

    internal unsafe static void ily(std.yl* _First, std.yl* _Last)
    {
    }

    /// <summary>
    /// Returns true when lwc, given _Left and lvw applied to _Right, returns 0; _Pred is not
    /// consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ilz(std.pm* _Pred, ATL.hf* _Left, ATL.hf* _Right)
    {
        byte b = ((lwc(_Left, lvw((ATL.iv*)_Right)) == 0) ? (byte)1 : (byte)0);
        return b != 0;
    }

    internal unsafe static ATL.hf* ima(ATL.hf* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void imb(std.yl* _It, ATL.hf** _UIt)
    {
        *(int*)_It = *(int*)_UIt;
    }

    internal unsafe static void imc(std.yl* _It, ATL.hf** _UIt)
    {
        *(int*)_It = *(int*)_UIt;
    }

    internal unsafe static ATL.hf* imd(ATL.hf* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void ime(std.yo* allocator, ATL.hf* _Ptr)
    {
        lvl(_Ptr);
    }

    internal unsafe static ATL.hf* imf(ATL.hf* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls lvg on the slot at the used end before advancing the used end by 4, then returns the
    /// slot just filled. With the used end at 0x3010, lvg gets 0x3010, the end becomes 0x3014 and
    /// 0x3010 is returned. ils calls this only after checking that the capacity end lies beyond the
    /// used end.
    /// </summary>
    internal unsafe static ATL.hf* img(std.ym* vector, ATL.hf* _Val)
    {
        lvg((ATL.hf*)(*(int*)((byte*)vector + 4)), _Val);
        int last = *(int*)((byte*)vector + 4);
        int inserted = last;
        *(int*)((byte*)vector + 4) = last + 4;
        return (ATL.hf*)inserted;
    }

    internal unsafe static std.yo* imi(std.yp* vectorValue)
    {
        return (std.yo*)vectorValue;
    }

    internal unsafe static void imj(std.yk* _Left, std.yk* _Right)
    {
    }

    internal unsafe static ATL.hf* imk(std.yl* iterator)
    {
        return (ATL.hf*)(*(int*)iterator);
    }

    internal unsafe static std.yn* iml(std.yn* value)
    {
        *(int*)value = 0x0;
        *(int*)((byte*)value + 4) = 0x0;
        *(int*)((byte*)value + 8) = 0x0;
        return value;
    }

    internal unsafe static std.yo* imn(std.yo* allocator)
    {
        return allocator;
    }

    internal unsafe static ATL.hf** imo(ATL.hf** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void imp(std.yo* allocator, ATL.hf* _Ptr, ATL.hf* _Args___1_)
    {
        lvg(_Ptr, _Args___1_);
    }

    internal unsafe static ATL.hf* imq(std.yo* _Al, uint* _Count)
    {
        uint num = *_Count;
        return ink(_Al, num);
    }

    internal unsafe static ATL.hf* ims(ATL.hf** _It)
    {
        return (ATL.hf*)(*(int*)_It);
    }

    internal unsafe static ATL.hf* imu(ATL.hf** _It)
    {
        return (ATL.hf*)(*(int*)_It);
    }

    internal unsafe static ATL.hf* imv(ATL.hf* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void imw(std.yk* _Iter, ATL.hf* _It)
    {
        *(int*)_Iter = (int)_It;
    }

    internal unsafe static uint ina(std.ym* vector, uint _Newsize)
    {
        uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
        uint maxSize = inb(vector);
        uint half = capacity >> 1;
        if (capacity > maxSize - half)
        {
            return maxSize;
        }

        uint grown = half + capacity;
        return (grown >= _Newsize) ? grown : _Newsize;
    }

    internal unsafe static uint inb(std.ym* vector)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Fills the slot at the fill position with lvg and moves the position 4 bytes on; ind is
    /// identical. The caller must have room for the slot.
    /// </summary>
    internal unsafe static void inc(std.yr* buffer, ATL.hf* _Newval)
    {
        lvg((ATL.hf*)(*(int*)((byte*)buffer + 4)), _Newval);
        *(int*)((byte*)buffer + 4) = *(int*)((byte*)buffer + 4) + 4;
    }

    internal unsafe static void ind(std.yr* buffer, ATL.hf* _Val)
    {
        lvg((ATL.hf*)(*(int*)((byte*)buffer + 4)), _Val);
        *(int*)((byte*)buffer + 4) = *(int*)((byte*)buffer + 4) + 4;
    }

    internal unsafe static ATL.hf* ine(ATL.hf* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Sets the start to the fill position and returns it, so a later ing on the same range visits
    /// no slots.
    /// </summary>
    internal unsafe static ATL.hf* inf(std.yr* buffer)
    {
        int last = *(int*)((byte*)buffer + 4);
        *(int*)buffer = last;
        return (ATL.hf*)last;
    }

    /// <summary>
    /// Calls lvl on each slot from the start up to the fill position; it does nothing when the two
    /// are equal.
    /// </summary>
    internal unsafe static void ing(std.yr* buffer)
    {
        ATL.hf* last = (ATL.hf*)(*(int*)((byte*)buffer + 4));
        ATL.hf* current = (ATL.hf*)(*(int*)buffer);
        if (current != last)
        {
            do
            {
                lvl(current);
                current = (ATL.hf*)((byte*)current + 4);
            } while (current != last);
        }
    }

    internal unsafe static std.yr* inh(std.yr* _Location, ATL.hf* _Dest, std.yo* _Al_)
    {
        *(int*)_Location = (int)_Dest;
        *(int*)((byte*)_Location + 4) = (int)_Dest;
        *(int*)((byte*)_Location + 8) = (int)_Al_;
        return _Location;
    }

    internal unsafe static uint ini(std.yo* allocator)
    {
        return 1073741823u;
    }

    internal unsafe static std.yo* meb(std.ym* vector)
    {
        return (std.yo*)vector;
    }

    internal unsafe static uint inj(std.ym* vector)
    {
        return (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
    }

    internal unsafe static ATL.hf* ink(std.yo* allocator, uint _Count)
    {
        if (_Count > 0x3fffffffu)
        {
            gip();
        }

        uint num = _Count << 2;
        void* result;
        if (num == 0x0)
        {
            result = null;
        }
        else if (num >= 4096u)
        {
            result = giq(num);
        }
        else
        {
            result = @new(num);
        }

        return (ATL.hf*)result;
    }

    internal unsafe static ATL.hf* inl(ATL.hf* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void inm(std.yo* allocator, ATL.hf* _Ptr, ATL.hf* _Args___1_)
    {
        lvg(_Ptr, _Args___1_);
    }

    internal unsafe static ATL.hf* inn(ATL.hf* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ino(std.yo* allocator, ATL.hf* _Ptr, ATL.hf* _Args___1_)
    {
        lvg(_Ptr, _Args___1_);
    }

    internal unsafe static std.yo* mec(std.yp* vectorValue)
    {
        return (std.yo*)vectorValue;
    }

    internal unsafe static void delete(void* pointer, void* place, aw.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* @new(uint size, void* _Where, aw.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Releases memory through GDI+'s GdipFree; inr does the same.
    /// </summary>
    internal unsafe static void inp(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Allocates in_size bytes through GDI+'s GdipAlloc.
    /// </summary>
    internal unsafe static void* inq(uint in_size)
    {
        return GdipAlloc(in_size);
    }

    internal unsafe static void inr(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Packs the channels with the top byte set to 0xFF. r | -256 gives 0xFFFFFFrr, and the shifts
    /// and ORs with g and b give 0xFFrrggbb. For example, r 0x12, g 0x34 and b 0x56 give
    /// 0xFF123456, full alpha in GDI+'s ARGB word.
    /// </summary>
    internal unsafe static Gdiplus.Color* inu(Gdiplus.Color* color, byte r, byte g, byte b)
    {
        *(int*)color = ((r | -256) << 8 | g) << 8 | b;
        return color;
    }

    /// <summary>
    /// Returns the packed 32-bit ARGB word as stored by inu.
    /// </summary>
    internal unsafe static uint inv(Gdiplus.Color* color)
    {
        return (uint)(*(int*)color);
    }
}
