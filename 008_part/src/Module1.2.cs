/*
 * Static helpers that work on raw pointers to native objects: most read or write a field at a
 * fixed byte offset, and the rest wrap Win32, CRT, OpenSSL and COM string calls. Pointers are
 * stored and read as 4-byte ints, and array slots are found as base plus index times 4, so every
 * offset here assumes 32-bit pointers. The queue pop, the lock guard and the event helpers share
 * critical sections and event handles kept inside the objects. Several wait helpers poll flag
 * bytes of one container in sleep loops until another thread sets them. The placement new and
 * delete overloads allocate nothing.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Writes the flag to byte 8, the same byte hme reads back. The result is always 1, so a caller
	/// cannot detect failure from it.
	/// </summary>
	internal unsafe static int hmd(CCommonData* a, [MarshalAs(UnmanagedType.U1)] bool bStatus)
	{
		*(bool*)((byte*)a + 8) = bStatus;
		return 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hme(CCommonData* a)
	{
		return *((byte*)a + 8) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmh(CCommonData* a)
	{
		// Bytes 8 to 11 hold separate one-byte flags; hna reads byte 9 and hmh and hmj read bytes
		// 10 and 11.
		return *((byte*)a + 10) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmj(CCommonData* a)
	{
		return *((byte*)a + 11) != 0;
	}

	internal unsafe static long hmm(CCommonData* a)
	{
		return *(long*)((byte*)a + 16);
	}

	/// <summary>
	/// Stores the watcher pointer in the 4-byte slot at offset 28, which hmo returns. Any previous
	/// pointer in the slot is overwritten without being released.
	/// </summary>
	internal unsafe static int hmn(CCommonData* a, CIBDirWatcher* ptrInput)
	{
		*(CIBDirWatcher**)((byte*)a + 28) = ptrInput;
		return 1;
	}

	internal unsafe static CIBDirWatcher* hmo(CCommonData* a)
	{
		return *(CIBDirWatcher**)((byte*)a + 28);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmq(CCommonData* a)
	{
		// Offsets 32 to 36 are five independent flag bytes, each true when nonzero.
		return *((byte*)a + 32) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hms(CCommonData* a)
	{
		return *((byte*)a + 33) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmu(CCommonData* a)
	{
		return *((byte*)a + 34) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmw(CCommonData* a)
	{
		return *((byte*)a + 35) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hmy(CCommonData* a)
	{
		return *((byte*)a + 36) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hna(CCommonData* a)
	{
		return *((byte*)a + 9) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hnc(CCommonData* a)
	{
		return *((byte*)a + 44) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hne(CCommonData* a)
	{
		return *((byte*)a + 45) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hng(CCommonData* a)
	{
		return *((byte*)a + 46) != 0;
	}

	/// <summary>
	/// Setter and getter pairs share one byte each: hnh/hni use byte 47, hnj/hnk byte 48, hnl/hnm
	/// byte 49 and hnn/hno byte 50.
	/// </summary>
	internal unsafe static void hnh(CCommonData* a, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)((byte*)a + 47) = bFlag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hni(CCommonData* a)
	{
		return *((byte*)a + 47) != 0;
	}

	internal unsafe static void hnj(CCommonData* a, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)((byte*)a + 48) = bFlag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hnk(CCommonData* a)
	{
		return *((byte*)a + 48) != 0;
	}

	internal unsafe static void hnl(CCommonData* a, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)((byte*)a + 49) = bFlag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hnm(CCommonData* a)
	{
		return *((byte*)a + 49) != 0;
	}

	internal unsafe static void hnn(CCommonData* a, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)((byte*)a + 50) = bFlag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hno(CCommonData* a)
	{
		return *((byte*)a + 50) != 0;
	}

	internal unsafe static int hnp(CEvent* a)
	{
		// The event handle is kept as an int at offset 4; SetEvent returns nonzero on success and
		// zero on failure.
		return SetEvent(*(int*)((byte*)a + 4));
	}

	internal unsafe static int hnq(CEvent* a)
	{
		return ResetEvent(*(int*)((byte*)a + 4));
	}

	internal unsafe static int CopyFile(char* lpExistingFileName, char* lpNewFileName, int bFailIfExists)
	{
		// A nonzero bFailIfExists makes the copy fail when the destination already exists.
		return CopyFileW(lpExistingFileName, lpNewFileName, bFailIfExists);
	}

	internal unsafe static void delete(void* A_0, void* A_1, ap.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Placement new returns the caller's buffer unchanged, so the object is constructed in memory
	/// the caller owns; the matching delete does nothing.
	/// </summary>
	internal unsafe static void* @new(uint __unnamed000, void* _Where, ap.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static CContextMenuWorker* hok(CContextMenuWorker* a)
	{
		return a;
	}

	internal unsafe static void hol(CContextMenuWorker* a)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hoo(std.filesystem.path* a)
	{
		// True when the int at offset 16 is zero; hoy tests the same offset, and hpc reads that
		// offset as the count.
		return *(int*)((byte*)a + 16) == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hoy(std.pu* a)
	{
		return *(int*)((byte*)a + 16) == 0;
	}

	internal unsafe static std.op* hpc(std.op* a, std.pu* _Source)
	{
		// Builds a two-int pair: the first is hgg's result for the source and the second is the
		// count at offset 16. A source holding 5 there yields {hgg(source), 5}.
		uint size = (uint)(*(int*)((byte*)_Source + 16));
		*(int*)a = (int)hgg((std.ry*)_Source);
		*(int*)((byte*)a + 4) = (int)size;
		return a;
	}

	internal unsafe static std.pu* hgk(std.pu* a, char* _Ptr)
	{
		// Gets the length from hfa, then calls the three-argument overload with it.
		uint length = hfa(_Ptr);
		return hgk(a, _Ptr, length);
	}

	internal unsafe static int hpf(tm* _Tm, long* _Time)
	{
		// Fills _Tm from the 64-bit time; _localtime64_s returns 0 on success and an error code
		// otherwise.
		return _localtime64_s(_Tm, _Time);
	}

	internal unsafe static long hpg(long* _Time)
	{
		// Returns the current time and also stores it through _Time when that pointer is not null.
		return _time64(_Time);
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, es.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static std.pu* hph(std.pu* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CSSLSocket* hpi(CSSLSocket* a)
	{
		*(int*)((byte*)a + 24) = 0;
		return a;
	}

	internal unsafe static int hpm(CSSLSocket* a, void* buffer, int size)
	{
		// Loops until all bytes are sent and advances the buffer by each partial result. For size
		// 10, a first write of 6 and a second of 4 return 10. A size of 0 or less returns 0
		// without calling SSL_write.
		int written = 0;
		if (0 < size)
		{
			// The SSL handle is stored as an int at offset 12.
			CSSLSocket* ssl = (CSSLSocket*)((byte*)a + 12);
			do
			{
				int result = SSL_write(*(int*)ssl, (byte*)buffer + written, size - written);
				// On a result of 0 or -1 the method returns GetLastError's code instead of a byte
				// count.
				if (result == 0 || result == -1)
				{
					return (int)GetLastError();
				}
				written += result;
			}
			while (written < size);
		}
		return written;
	}

	internal unsafe static void hpn(CSSLSocket* a, int TimeOutPeriod)
	{
		*(int*)((byte*)a + 20) = TimeOutPeriod;
	}

	internal unsafe static void delete(void* A_0, void* A_1, cd.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, cd.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static _IdrRecordEx* hpx(CDataQueue* a)
	{
		// Pops the front record under the lock at offset 24. It reads element 0 of the container
		// at offset 4, removes it, increments the counter at offset 56, and resets the event at
		// offset 48 when the int at offset 20 is zero after the removal.
		CDataQueue* ptr = (CDataQueue*)((byte*)a + 24);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		CDataQueue* ptr2 = (CDataQueue*)((byte*)a + 4);
		_IdrRecordEx* result = *(_IdrRecordEx**)(void*)gtr((std.of*)ptr2, 0u);
		gtd((std.of*)ptr2);
		*(int*)((byte*)a + 56) = *(int*)((byte*)a + 56) + 1;
		// The check and the reset both happen while the lock is held, so no push can slip in
		// between them and leave the event reset while a record is waiting.
		if (*(int*)((byte*)a + 20) == 0)
		{
			ResetEvent(*(int*)((byte*)a + 48));
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		return result;
	}

	internal unsafe static long hqa(CBackupProgressInfo* a)
	{
		return *(long*)((byte*)a + 24);
	}

	internal unsafe static CDBHelper* hqb(CDBHelper* a)
	{
		return a;
	}

	internal unsafe static void hqc(CDBHelper* a)
	{
	}

	internal unsafe static void* hqf(CIDrFileInfo* a, uint A_0)
	{
		// Deleting-destructor pattern: ikh always runs, and the 24 bytes are freed only when bit 0
		// of A_0 is set. The same address is returned in both cases.
		ikh(a);
		if ((A_0 & 1u) != 0u)
		{
			delete(a, 24u);
		}
		return a;
	}

	internal unsafe static uint hqu(void* param)
	{
		// A null param is skipped. Otherwise the string object is torn down with lvl and its 4
		// bytes are freed. The result is always 1.
		if (param != null)
		{
			lvl((ATL.hf*)param);
			delete(param, 4u);
		}
		return 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool gnm(ATL.hf* str1, [MarshalAs(UnmanagedType.U2)] char ch2)
	{
		bool result;
		// Returns false only when lvx gives 1 and the character lxf returns at index 0 equals ch2.
		// For example, "/" against '/' gives false, while "//" or "x" gives true.
		if (lvx((ATL.iv*)str1) == 1 && lxf((ATL.iv*)str1, 0) == ch2)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	internal unsafe static void delete(void* A_0, void* A_1, cr.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, cr.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* hrp(CDataQueue* a)
	{
		// Returns the pointer at offset 48, the same slot hpx passes to ResetEvent as the event
		// handle.
		return *(void**)((byte*)a + 48);
	}

	internal unsafe static void delete(void* A_0, void* A_1, dp.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, dp.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hsd(CDedupDB* a)
	{
		return hse(a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hse(CDedupDB* a)
	{
		// Registers eight field descriptors, one per 32-byte name slot at offsets 32, 64, ...,
		// 256. Each 268-byte record gets the name copied to its start, a kind value at offset 260
		// and a flag at offset 264, and is then passed to ike and lvk in that order. ike's result
		// is ignored, and the method always returns true.
		_fieldinfo* ptr = (_fieldinfo*)@new(268u);
		sbyte* ptr2 = (sbyte*)((byte*)a + 32);
		sbyte* ptr3 = (sbyte*)ptr2;
		sbyte num;
		do
		{
			num = *ptr3;
			// ptr3 - ptr2 is the index k, so ptr3[ptr - ptr2] addresses ptr + k. Each name byte
			// therefore lands at the same index in the record, including the terminating zero that
			// ends the loop.
			ptr3[(int)((byte*)ptr - (byte*)ptr2)] = num;
			ptr3++;
		}
		while (num != 0);
		*(int*)((byte*)ptr + 260) = 1;
		*(int*)((byte*)ptr + 264) = 1;
		ike((CIDrDB*)a, ptr);
		lvk(ptr);
		_fieldinfo* ptr4 = (_fieldinfo*)@new(268u);
		sbyte* ptr5 = (sbyte*)((byte*)a + 64);
		sbyte* ptr6 = ptr5;
		sbyte num2;
		do
		{
			num2 = *ptr6;
			ptr6[(int)((byte*)ptr4 - (byte*)ptr5)] = num2;
			ptr6++;
		}
		while (num2 != 0);
		*(int*)((byte*)ptr4 + 260) = 1;
		*(int*)((byte*)ptr4 + 264) = 0;
		ike((CIDrDB*)a, ptr4);
		lvk(ptr4);
		_fieldinfo* ptr7 = (_fieldinfo*)@new(268u);
		sbyte* ptr8 = (sbyte*)((byte*)a + 96);
		sbyte* ptr9 = ptr8;
		sbyte num3;
		do
		{
			num3 = *ptr9;
			ptr9[(int)((byte*)ptr7 - (byte*)ptr8)] = num3;
			ptr9++;
		}
		while (num3 != 0);
		*(int*)((byte*)ptr7 + 260) = 3;
		*(int*)((byte*)ptr7 + 264) = 0;
		ike((CIDrDB*)a, ptr7);
		lvk(ptr7);
		_fieldinfo* ptr10 = (_fieldinfo*)@new(268u);
		sbyte* ptr11 = (sbyte*)((byte*)a + 128);
		sbyte* ptr12 = ptr11;
		sbyte num4;
		do
		{
			num4 = *ptr12;
			ptr12[(int)((byte*)ptr10 - (byte*)ptr11)] = num4;
			ptr12++;
		}
		while (num4 != 0);
		*(int*)((byte*)ptr10 + 260) = 3;
		*(int*)((byte*)ptr10 + 264) = 0;
		ike((CIDrDB*)a, ptr10);
		lvk(ptr10);
		_fieldinfo* ptr13 = (_fieldinfo*)@new(268u);
		sbyte* ptr14 = (sbyte*)((byte*)a + 160);
		sbyte* ptr15 = ptr14;
		sbyte num5;
		do
		{
			num5 = *ptr15;
			ptr15[(int)((byte*)ptr13 - (byte*)ptr14)] = num5;
			ptr15++;
		}
		while (num5 != 0);
		*(int*)((byte*)ptr13 + 260) = 1;
		*(int*)((byte*)ptr13 + 264) = 0;
		ike((CIDrDB*)a, ptr13);
		lvk(ptr13);
		_fieldinfo* ptr16 = (_fieldinfo*)@new(268u);
		sbyte* ptr17 = (sbyte*)((byte*)a + 192);
		sbyte* ptr18 = ptr17;
		sbyte num6;
		do
		{
			num6 = *ptr18;
			ptr18[(int)((byte*)ptr16 - (byte*)ptr17)] = num6;
			ptr18++;
		}
		while (num6 != 0);
		*(int*)((byte*)ptr16 + 260) = 3;
		*(int*)((byte*)ptr16 + 264) = 0;
		ike((CIDrDB*)a, ptr16);
		lvk(ptr16);
		_fieldinfo* ptr19 = (_fieldinfo*)@new(268u);
		sbyte* ptr20 = (sbyte*)((byte*)a + 224);
		sbyte* ptr21 = ptr20;
		sbyte num7;
		do
		{
			num7 = *ptr21;
			ptr21[(int)((byte*)ptr19 - (byte*)ptr20)] = num7;
			ptr21++;
		}
		while (num7 != 0);
		*(int*)((byte*)ptr19 + 260) = 3;
		*(int*)((byte*)ptr19 + 264) = 0;
		ike((CIDrDB*)a, ptr19);
		lvk(ptr19);
		_fieldinfo* ptr22 = (_fieldinfo*)@new(268u);
		sbyte* ptr23 = (sbyte*)((byte*)a + 256);
		sbyte* ptr24 = ptr23;
		sbyte num8;
		do
		{
			num8 = *ptr24;
			ptr24[(int)((byte*)ptr22 - (byte*)ptr23)] = num8;
			ptr24++;
		}
		while (num8 != 0);
		*(int*)((byte*)ptr22 + 260) = 1;
		*(int*)((byte*)ptr22 + 264) = 0;
		ike((CIDrDB*)a, ptr22);
		lvk(ptr22);
		return true;
	}

	internal unsafe static char* hsi(ATL.CComBSTR* a)
	{
		// The BSTR pointer sits in the first slot of the object; hsj tests that slot for null.
		return *(char**)a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hsj(ATL.CComBSTR* a)
	{
		return *(void**)a == null;
	}

	internal unsafe static ATL.CComBSTR* hsk(ATL.CComBSTR* a, char* pSrc)
	{
		// Assigning the pointer the object already holds does nothing, which keeps self-assignment
		// from freeing the string.
		char* current = *(char**)a;
		if (pSrc != current)
		{
			// The old string is freed before the copy is made, so on the paths below the slot ends
			// up holding either the new copy or zero.
			SysFreeString(current);
			if (pSrc != null)
			{
				char* copy = SysAllocString(pSrc);
				*(char**)a = copy;
				if (copy != null)
				{
					return a;
				}
				// gjh is called when SysAllocString returns null. If gjh returns, the slot is then
				// cleared, just as it is for a null pSrc.
				gjh(-2147024882);
			}
			*(int*)a = 0;
		}
		return a;
	}

	internal unsafe static void hsl(ATL.CComBSTR* a)
	{
		// SysFreeString accepts a null pointer, so an empty object can be destroyed.
		SysFreeString(*(char**)a);
	}

	internal unsafe static ATL.CComBSTR* hsm(ATL.CComBSTR* a)
	{
		*(int*)a = 0;
		return a;
	}

	internal unsafe static void delete(void* A_0, void* A_1, bg.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, bg.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* hsn(CBaseQueue* a)
	{
		// Returns the pointer stored at offset 44.
		return *(void**)((byte*)a + 44);
	}

	internal unsafe static CDedupDBManager* hso(CDedupDBManager* a)
	{
		*(int*)a = (int)hsz();
		return a;
	}

	internal unsafe static void hsp(CDedupDBManager* a)
	{
	}

	internal unsafe static void delete(void* A_0, void* A_1, eu.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, eu.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static CDedupDBQueue* hsx(CDedupDBQueue* a)
	{
		// Construction and destruction delegate to the base queue's routines, gsh and gsk.
		gsh((CBaseQueue*)a);
		return a;
	}

	internal unsafe static void hsy(CDedupDBQueue* a)
	{
		gsk((CBaseQueue*)a);
	}

	internal unsafe static CDeleteHandler* hth(CDeleteHandler* a)
	{
		// A managed CUserInfo is created on every construction, and only its dedupAccount flag is
		// kept, in the first byte.
		CUserInfo userInfo = new CUserInfo();
		*(bool*)a = userInfo.dedupAccount;
		return a;
	}

	internal unsafe static void hti(CDeleteHandler* a)
	{
	}

	internal unsafe static int htk(CDeleteHandler* a, ATL.hf* strItem)
	{
		// The result is 0 whatever htl does.
		htl(a, strItem);
		return 0;
	}

	internal unsafe static void delete(void* A_0, void* A_1, ba.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, ba.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void htv(wh* a)
	{
		lxy((CPtrArray*)a);
	}

	internal unsafe static int huf(CIBDirWatcher* a, ATL.hf* strPath)
	{
		// Copies the path into the string held at offset 40, and always returns 1.
		lvm((ATL.hf*)((byte*)a + 40), strPath);
		return 1;
	}

	internal unsafe static CIBDirWatchInfo** hug(wh* a, int nIndex)
	{
		// Range check against the count at offset 8. For a valid index the slot address is the
		// data pointer at offset 4 plus index times 4, so index 2 is base + 8.
		if (nIndex >= 0 && nIndex < *(int*)((byte*)a + 8))
		{
			return (CIBDirWatchInfo**)(nIndex * 4 + *(int*)((byte*)a + 4));
		}
		// AfxThrowInvalidArgException throws, so the null return is reached only if it returns.
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static int huh(wh* a, CIBDirWatchInfo* newElement)
	{
		// Appends at index count through lxw and returns that index. An array of 3 puts the
		// element at 2.
		int count = *(int*)((byte*)a + 8);
		lxw((CPtrArray*)a, count, newElement);
		return count;
	}

	internal unsafe static int huk(CPtrArray* a, void* newElement)
	{
		// Same append as huh, for a plain CPtrArray.
		int count = *(int*)((byte*)a + 8);
		lxw(a, count, newElement);
		return count;
	}

	internal unsafe static void** hul(CPtrArray* a, int nIndex)
	{
		// hul and hum both return the slot address under the same bounds rule.
		if (nIndex >= 0 && nIndex < *(int*)((byte*)a + 8))
		{
			return (void**)(nIndex * 4 + *(int*)((byte*)a + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void** hum(CPtrArray* a, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((byte*)a + 8))
		{
			return (void**)(nIndex * 4 + *(int*)((byte*)a + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal unsafe static void hun(CPtrArray* a)
	{
		// Passes 0 and -1 to lxx.
		lxx(a, 0, -1);
	}

	internal unsafe static int huo(CPtrArray* a)
	{
		// The element count is at offset 8, the same field the bounds checks use.
		return *(int*)((byte*)a + 8);
	}

	internal unsafe static void delete(void* A_0, void* A_1, bv.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, bv.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void hus(ISyncDisable* a)
	{
	}

	internal unsafe static void delete(void* A_0, void* A_1, ex.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, ex.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static CriticalSectionLock* huv(CriticalSectionLock* a, CCriticalSection* cs)
	{
		*(int*)a = (int)cs;
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)cs + 8));
		return a;
	}

	internal unsafe static void* hvc(CEmptyFolders* a, uint A_0)
	{
		// Same deleting-destructor pattern as hqf: huz runs, then 24 bytes are freed only when bit
		// 0 is set.
		huz(a);
		if ((A_0 & 1u) != 0u)
		{
			delete(a, 24u);
		}
		return a;
	}

	internal unsafe static CEmptyFolderThread* hvi(CEmptyFolderThread* a)
	{
		return a;
	}

	internal unsafe static void hvj(CEmptyFolderThread* a)
	{
	}

	internal unsafe static void delete(void* A_0, void* A_1, cg.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, cg.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void hvo(CEventListArc* a)
	{
		// Tears down the string at offset 8.
		lvl((ATL.hf*)((byte*)a + 8));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hvs(CEventListArc* a, CStringArray* strLst)
	{
		// The int at offset 0 is the item count and offset 4 is the position. Starting sets the
		// position to 1 and calls hvt, but only when there is at least one item.
		if (*(int*)a > 0)
		{
			*(int*)((byte*)a + 4) = 1;
			hvt(a, strLst);
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hvu(CEventListArc* a, CStringArray* strLst)
	{
		// Continues while the position is at most the count. hvu itself never advances the
		// position. Past the end it resets the list through hvz.
		if (*(int*)((byte*)a + 4) <= *(int*)a)
		{
			hvt(a, strLst);
			return true;
		}
		hvz(a);
		return false;
	}

	internal unsafe static int hvz(CEventListArc* a)
	{
		*(int*)((byte*)a + 4) = -1;
		*(int*)a = 0;
		hvx(a);
		return 0;
	}

	internal unsafe static int hwa(CEventListArc* a)
	{
		return *(int*)a;
	}

	internal unsafe static void delete(void* A_0, void* A_1, ab.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, ab.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hws(CEventListsContainer* a)
	{
		// Blocks with no timeout, checking byte 136 once per second.
		while (*((byte*)a + 136) == 0)
		{
			Sleep(1000u);
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hws(CEventListsContainer* a, uint dwMillisecs)
	{
		bool result = false;
		if (*((byte*)a + 136) != 0)
		{
			return true;
		}
		// Checks the flag once first, then sleeps in whole seconds, floor(dwMillisecs/1000) times
		// at most. A value of 2500 allows two sleeps, and any value under 1000 allows none,
		// leaving just the final check.
		for (uint num = 1000u; num <= dwMillisecs; num += 1000u)
		{
			Sleep(1000u);
			if (*((byte*)a + 136) != 0)
			{
				break;
			}
		}
		if (*((byte*)a + 136) != 0)
		{
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hwt(CEventListsContainer* a)
	{
		// Byte 137 has its own unbounded one-second poll, like bytes 138, 139 and 140 below.
		while (*((byte*)a + 137) == 0)
		{
			Sleep(1000u);
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hwu(CEventListsContainer* a)
	{
		while (*((byte*)a + 138) == 0)
		{
			Sleep(1000u);
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hwv(CEventListsContainer* a)
	{
		// Waits every 3 seconds until byte 136 or byte 137 is set. It stops early once byte 138 is
		// set, returns at once if byte 138 is already set, and always returns true.
		if (*((byte*)a + 138) == 0)
		{
			CEventListsContainer* ptr = (CEventListsContainer*)((byte*)a + 136);
			while (*(byte*)(void*)ptr == 0 && *((byte*)a + 137) == 0)
			{
				Sleep(3000u);
				if (*((byte*)a + 138) != 0)
				{
					break;
				}
			}
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hww(CEventListsContainer* a)
	{
		while (*((byte*)a + 139) == 0)
		{
			Sleep(1000u);
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hwx(CEventListsContainer* a)
	{
		while (*((byte*)a + 140) == 0)
		{
			Sleep(1000u);
		}
		return true;
	}

	internal unsafe static void delete(void* A_0, void* A_1, db.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, db.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static int hxi(CProgessInfo* a)
	{
		return *(int*)((byte*)a + 8);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hxj(CRestoreController* a)
	{
		return *((byte*)a + 31) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hxk(CBackupProgressInfo* a)
	{
		return *((byte*)a + 17) != 0;
	}

	internal unsafe static int hxl(CBackupProgressInfo* a)
	{
		return *(int*)((byte*)a + 8);
	}

	internal unsafe static void hyz(CEVSCmdHandler* a, ATL.hf* strFilePath1)
	{
		// Turns the native path into a managed string, passes it to ibs and hands ibs's result to
		// hyo.
		hyo(ibs(new string(lvw((ATL.iv*)strFilePath1))));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hzf(CEVSCmdHandler* a)
	{
		return true;
	}

	internal unsafe static string hzi(CEVSCmdHandler* a, string strOldPath, string strNewPath, string* errorOutput)
	{
		string arguments = ibq(strOldPath, strNewPath);
		*errorOutput = string.Empty;
		return hzb(a, arguments, errorOutput);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hzr(CEVSCmdHandler* a, string locRC_ID, string serverRC_ID)
	{
		// The marker "NoFileOrKey", in any case, is treated as an empty local ID.
		if (string.Compare(locRC_ID, "NoFileOrKey", ignoreCase: true) == 0)
		{
			locRC_ID = string.Empty;
		}
		bool result = true;
		// On a mismatch the server ID is saved under configuration key 24. The method returns
		// false only when the local ID was non-empty. Local "A" against server "B" saves B and
		// returns false; the marker against "B" saves B and returns true. Equals is ordinal and
		// case-sensitive.
		if (!locRC_ID.Equals(serverRC_ID))
		{
			Sync.UserSettingsReaderWriter.SetConfigurationValue(CUserInfo.SyncAppDataFilePath, (Sync.ConfigurationKey)24, serverRC_ID);
			if (!string.IsNullOrEmpty(locRC_ID))
			{
				result = false;
			}
		}
		return result;
	}

	internal unsafe static std.xs* iah(std.xs* a, std.xr* _Right)
	{
		// Move: the pointer is taken from _Right, _Right is nulled, and the pointer is stored in
		// a, so only one holder keeps it.
		CDisableSync* ptr = *(CDisableSync**)_Right;
		*(int*)_Right = 0;
		*(int*)a = (int)ptr;
		return a;
	}

	internal unsafe static ISyncDisable* iaj(std.xs* a)
	{
		return *(ISyncDisable**)a;
	}

	internal unsafe static std.xr* iao(std.xr* a, CDisableSync* _Ptr)
	{
		*(int*)a = (int)_Ptr;
		return a;
	}

	internal unsafe static std.xt* iap(std.xt* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.xu* iaq(std.xu* a, std._One_then_variadic_args_t __unnamed000, std.xt* _Val1, CDisableSync** _Rest)
	{
		*(int*)a = *(int*)_Rest;
		return a;
	}

	internal unsafe static std.xt* iar(std.xv* a)
	{
		return (std.xt*)a;
	}

	internal unsafe static CDisableSync* ias(std.xr* a)
	{
		// Release: returns the held pointer and clears the slot, without destroying the object.
		CDisableSync* result = *(CDisableSync**)a;
		*(int*)a = 0;
		return result;
	}

	internal unsafe static std.xt* iat(std.xr* a)
	{
		return (std.xt*)a;
	}

	internal unsafe static std.xw* iav(std.xu* a)
	{
		return (std.xw*)a;
	}

	internal unsafe static std.xw* iax(std.xw* a, std.xt* A_0)
	{
		return a;
	}

	internal unsafe static std.xv* iay(std.xv* a, std._Zero_then_variadic_args_t __unnamed000, CDisableSync** _Rest)
	{
		*(int*)a = *(int*)_Rest;
		return a;
	}

	internal unsafe static CDisableSync** iaz(CDisableSync** _Arg)
	{
		return _Arg;
	}

	internal unsafe static CDisableSync* iba(CDisableSync** _Val, void** _New_val)
	{
		// Exchange: returns the old pointer and stores the new one in its place.
		CDisableSync* result = *(CDisableSync**)_Val;
		*(int*)_Val = *(int*)_New_val;
		return result;
	}

	internal unsafe static CDisableSync** ibb(CDisableSync** _Arg)
	{
		return _Arg;
	}

	internal unsafe static ATL.CTime* gpj(ATL.CTime* a)
	{
		*(long*)a = 0L;
		return a;
	}

	internal unsafe static int ibc(CRestoreMap* a)
	{
		// Returns the int stored at offset 100.
		return *(int*)((byte*)a + 100);
	}

	internal unsafe static void delete(void* A_0, void* A_1, dk.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void* @new(uint __unnamed000, void* _Where, dk.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static EvsCommandGenerator* ibd(EvsCommandGenerator* a)
	{
		return a;
	}
}
