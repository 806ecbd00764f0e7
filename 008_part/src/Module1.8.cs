/*
 * Mirrors native objects through raw pointers at fixed byte offsets. Pointers and handles are read
 * and written as 32-bit ints, so every offset assumes a 32-bit layout. The code covers several
 * areas: a shared queue whose records are taken under the queue's own critical section; builders
 * that format command-line argument strings from a fresh CUserInfo; readers for progress,
 * notification and sync flags; and ATL/MFC-style helpers. Those helpers handle checked arithmetic,
 * critical sections, heap calls, BSTR and VARIANT copies, handle and registry-key moves, a string
 * buffer, and file-open flags. No state is shared between methods beyond the structures the
 * callers pass in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Matching placement delete. It frees nothing, because the placement new beside it allocated
	/// nothing.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place, cf.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Placement form of new. No memory is obtained: the caller's address is handed back unchanged,
	/// and the object is built in storage the caller already owns.
	/// </summary>
	internal static unsafe void* @new(uint size, void* _Where, cf.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the 32-bit event handle stored at offset 48. DequeueRecord resets this same handle, so
	/// callers waiting on it see the state that dequeuing leaves.
	/// </summary>
	internal static unsafe void* GetQueueEvent(CSharedDBQueue* queue)
	{
		return (void*)*(int*)((nint)queue + 48);
	}

	internal static unsafe void delete(void* pointer, void* place, eg.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(uint size, void* _Where, eg.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Removes one record from the front of the queue and returns it. The list access, the counter
	/// bump at offset 56 and the event reset all happen inside the queue's own lock, so concurrent
	/// callers see them as one step.
	/// </summary>
	internal static unsafe _IdrRecordEx* DequeueRecord(CSharedDBQueue* queue)
	{
		// The critical section is embedded in the queue object at offset 24, not allocated
		// separately.
		CSharedDBQueue* lockSection = (CSharedDBQueue*)((nint)queue + 24);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
		CSharedDBQueue* recordList = (CSharedDBQueue*)((nint)queue + 4);
		// The element pointer at index 0 is copied out before gtd is called on the list, so the
		// record survives whatever gtd does to the list's slot.
		_IdrRecordEx* result = *(_IdrRecordEx**)gtr((std.of*)recordList, 0u);
		gtd((std.of*)recordList);
		*(int*)((nint)queue + 56) = *(int*)((nint)queue + 56) + 1;
		// When the int at offset 20 reads zero after the removal, the event from offset 48 is
		// reset. A thread waiting on GetQueueEvent's handle then blocks until the event is set
		// again.
		if (*(int*)((nint)queue + 20) == 0)
		{
			ResetEvent(*(int*)((nint)queue + 48));
		}
		// The lock is released on the only exit path, after every shared field has been updated.
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
		return result;
	}

	internal static unsafe CSharedFolderCmdGenerator* ConstructSharedFolderCmdGenerator(CSharedFolderCmdGenerator* generator)
	{
		return generator;
	}

	/// <summary>
	/// Null passes through as null, and each double quote gets a backslash in front. For example,
	/// a"b becomes a\"b, so the value can sit inside the quoted arguments the builders emit.
	/// </summary>
	private static string EscapeQuotes(string value)
	{
		return value == null ? null : value.Replace("\"", "\\\"");
	}

	/// <summary>
	/// Placeholders are numbered out of order: {5} and {6} take proxy and port, {0} and {1} take
	/// key and password file, and {2}@{3}::{4}/ forms user, server and root folder. None of these
	/// values pass through EscapeQuotes.
	/// </summary>
	internal static string BuildGetQuotaArgs()
	{
		CUserInfo userInfo = new CUserInfo();
		return string.Format("--xml-output --encode --get-quota --proxy={5} --port={6} --pvt-key=\"{0}\" --password-file=\"{1}\" \"{2}\"@{3}::{4}/", new object[]
		{
			userInfo.encrytionKey,
			userInfo.passWord,
			userInfo.userName,
			userInfo.ServerName,
			userInfo.rootFolder,
			userInfo.ProxyString,
			userInfo.PortToConnect
		});
	}

	/// <summary>
	/// Format argument 0 is the password file and argument 1 is the user name. The format string
	/// places them in the reverse textual order.
	/// </summary>
	internal static string BuildValidateArgs()
	{
		CUserInfo userInfo = new CUserInfo();
		string userName = userInfo.userName;
		string passwordFile = userInfo.passWord;
		return string.Format("--validate --encode --user={1} --password-file=\"{0}\"", passwordFile, userName);
	}

	/// <summary>
	/// The user name is inserted unquoted right after --encode, and the password file is wrapped in
	/// quotes.
	/// </summary>
	internal static string BuildGetServerAddressArgs()
	{
		CUserInfo userInfo = new CUserInfo();
		string passwordFile = userInfo.passWord;
		string userName = userInfo.userName;
		return string.Format("--getServerAddress --encode {0} --password-file=\"{1}\"", userName, passwordFile);
	}

	/// <summary>
	/// The search, restore and delete builders construct CUserInfo with "SubAccount" and the
	/// sub-account name. The remaining builders use the parameterless constructor.
	/// </summary>
	internal static string BuildSearchArgs(string subAccountName, string strOwnerName)
	{
		CUserInfo userInfo = new CUserInfo("SubAccount", subAccountName);
		object[] array = new object[9];
		// Only the owner name and the sub-account name are escaped here. The fields taken from
		// CUserInfo are inserted as they are.
		array[0] = EscapeQuotes(strOwnerName);
		array[1] = userInfo.serialNo;
		array[2] = userInfo.ProxyString;
		array[3] = userInfo.PortToConnect;
		array[4] = userInfo.encrytionKey;
		array[5] = userInfo.passWord;
		array[6] = EscapeQuotes(subAccountName);
		array[7] = userInfo.ServerName;
		array[8] = userInfo.rootFolder;
		return string.Format("--xml-output --main-account=\"{0}\" --search  --file-index64={1} --proxy={2} --port={3} --pvt-key=\"{4}\" --password-file=\"{5}\" \"{6}\"@{7}::{8}/", array);
	}

	/// <summary>
	/// The folder path lands in the last argument as "/{9}/", so a folder named docs becomes
	/// "/docs/". It is escaped along with the owner, file-list path and sub-account name.
	/// </summary>
	internal static string BuildRestoreArgs(string subAccountName, string strOwnerName, string strFolderPath, string restoreFileListPath)
	{
		CUserInfo userInfo = new CUserInfo("SubAccount", subAccountName);
		return string.Format("--xml-output --proxy={0} --port={1} --main-account=\"{2}\"  --password-file=\"{3}\" --pvt-key=\"{4}\" --type --files-from=\"{5}\" \"{6}\"@{7}::{8}/ \"/{9}/\"", new object[]
		{
			userInfo.ProxyString,
			userInfo.PortToConnect,
			EscapeQuotes(strOwnerName),
			userInfo.passWord,
			userInfo.encrytionKey,
			EscapeQuotes(restoreFileListPath),
			EscapeQuotes(subAccountName),
			userInfo.ServerName,
			userInfo.rootFolder,
			EscapeQuotes(strFolderPath)
		});
	}

	/// <summary>
	/// The same pattern as restore, minus the destination folder. Items to delete are read from the
	/// file named by fileListPath through --files-from.
	/// </summary>
	internal static string BuildDeleteItemsArgs(string subAccountName, string strOwnerName, string fileListPath)
	{
		CUserInfo userInfo = new CUserInfo("SubAccount", subAccountName);
		return string.Format("--xml-output --delete-items --proxy={0} --port={1} --main-account=\"{2}\" --password-file=\"{3}\" --pvt-key=\"{4}\" --files-from=\"{5}\" \"{6}\"@{7}::{8}/", new object[]
		{
			userInfo.ProxyString,
			userInfo.PortToConnect,
			EscapeQuotes(strOwnerName),
			userInfo.passWord,
			userInfo.encrytionKey,
			EscapeQuotes(fileListPath),
			EscapeQuotes(subAccountName),
			userInfo.ServerName,
			userInfo.rootFolder
		});
	}

	/// <summary>
	/// The remote target is built from CUserInfo.userName, not from subAccountName. The old and new
	/// paths are escaped and quoted.
	/// </summary>
	internal static string BuildRenameArgs(string subAccountName, string strOwnerName, string oldListPath, string newFilePath)
	{
		CUserInfo userInfo = new CUserInfo();
		return string.Format("--xml-output --proxy={0} --port={1} --main-account=\"{2}\" --password-file=\"{3}\" --pvt-key=\"{4}\" --rename --old-path=\"{5}\" --new-path=\"{6}\" \"{7}\"@{8}::{9}/", new object[]
		{
			userInfo.ProxyString,
			userInfo.PortToConnect,
			EscapeQuotes(strOwnerName),
			userInfo.passWord,
			userInfo.encrytionKey,
			EscapeQuotes(oldListPath),
			EscapeQuotes(newFilePath),
			userInfo.userName,
			userInfo.ServerName,
			userInfo.rootFolder
		});
	}

	/// <summary>
	/// The folder name goes into --create-dir, and the relative path is appended in quotes after
	/// the root folder, giving user@server::root/"rel".
	/// </summary>
	internal static string BuildCreateDirArgs(string subAccountName, string FolderName, string relativeFolderPath)
	{
		CUserInfo userInfo = new CUserInfo();
		return string.Format("--xml-output --encode --proxy={6} --port={7} --password-file=\"{0}\" --pvt-key=\"{8}\"  --create-dir=\"{1}\" \"{2}\"@{3}::{4}/\"{5}\"", new object[]
		{
			userInfo.passWord,
			EscapeQuotes(FolderName),
			userInfo.userName,
			userInfo.ServerName,
			userInfo.rootFolder,
			EscapeQuotes(relativeFolderPath),
			userInfo.ProxyString,
			userInfo.PortToConnect,
			userInfo.encrytionKey
		});
	}

	/// <summary>
	/// Both names must be non-null, because string.Replace on null throws. Backslashes become
	/// forward slashes before escaping.
	/// </summary>
	internal static string BuildCopyWithinArgs(string subAccountName, string oldName, string newName)
	{
		CUserInfo userInfo = new CUserInfo();
		oldName = oldName.Replace('\\', '/');
		newName = newName.Replace('\\', '/');
		// The destination is forced to end in a slash, so A\B becomes A/B/ and is treated as a
		// folder target.
		if (!newName.EndsWith("/"))
		{
			newName = newName + "/";
		}
		return string.Format("--xml-output --encode --proxy={6} --port={7} --password-file=\"{0}\" --pvt-key=\"{8}\" --copy-within --files-from=\"{1}\" \"{2}\"@{3}::{4}/\"{5}\"", new object[]
		{
			userInfo.passWord,
			EscapeQuotes(oldName),
			userInfo.userName,
			userInfo.ServerName,
			userInfo.rootFolder,
			EscapeQuotes(newName),
			userInfo.ProxyString,
			userInfo.PortToConnect,
			userInfo.encrytionKey
		});
	}

	/// <summary>
	/// Uses --rename2 with a file list. The format has eight placeholders, and only the file-list
	/// path is escaped.
	/// </summary>
	internal static string BuildBatchRenameArgs(string subAccountName, string strFileList)
	{
		CUserInfo userInfo = new CUserInfo();
		return string.Format("--xml-output --encode --proxy={5} --port={6} --rename2 --password-file=\"{0}\" --pvt-key=\"{7}\"  --files-from=\"{1}\" \"{2}\"@{3}::{4}/", new object[]
		{
			userInfo.passWord,
			EscapeQuotes(strFileList),
			userInfo.userName,
			userInfo.ServerName,
			userInfo.rootFolder,
			userInfo.ProxyString,
			userInfo.PortToConnect,
			userInfo.encrytionKey
		});
	}

	/// <summary>
	/// Unsigned subtraction makes the test true unless the value at offset 12 is 1 or 2. A value of
	/// 0 wraps to 4294967295, which is greater than 1, so it gives true. A value of 2 gives 1, not
	/// greater than 1, so it gives false. A value of 3 gives 2, so it gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetProgressFlag(CShareFileBackupProgress* progress)
	{
		return *(uint*)((nint)progress + 12) - 1 > 1u;
	}

	internal static unsafe int GetProgressCount(CShareFileBackupProgress* progress)
	{
		// The count is at offset 8 and the 64-bit size at offset 32; each getter reads its own
		// offset.
		return *(int*)((nint)progress + 8);
	}

	internal static unsafe long GetProgressSize(CShareFileBackupProgress* progress)
	{
		return *(long*)((nint)progress + 32);
	}

	internal static unsafe CSharedFolderCmdHandler* ConstructSharedFolderCmdHandler(CSharedFolderCmdHandler* handler)
	{
		return handler;
	}

	internal static unsafe void DestructSharedFolderCmdHandler(CSharedFolderCmdHandler* handler)
	{
	}

	/// <summary>
	/// Maps the value from hmm to a level. A value from 3 to 4 gives 1, 5 or more gives 2, and
	/// anything below 3 gives -1. For example, 4 gives 1, 7 gives 2 and 2 gives -1. hmm is called
	/// again for each comparison.
	/// </summary>
	internal static unsafe int GetServerApiLevel(CSharedFolderCmdHandler* handler)
	{
		CCommonData* commonData = hlj();
		if (hmm(commonData) >= 3L && hmm(commonData) < 5L)
		{
			return 1;
		}
		if (hmm(commonData) >= 5L)
		{
			return 2;
		}
		return -1;
	}

	internal static unsafe void GetRestoreFileLists(CSharedFolderCmdHandler* handler, string subAccountName, string strOwner, string strFolderPath, CStringArray* oRestoreFileList, CStringArray* oRestoreFileSizeList, CStringArray* oAutoDeleteFileList, CStringArray* oAutoRenameFileList, CStringArray* oDirectoryList, long* TotalSize, long* latestSerialNo)
	{
	}

	internal static unsafe void delete(void* pointer, void* place, eb.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(uint size, void* _Where, eb.__clr_placement_new_t tag)
	{
		return _Where;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSharedPath(CSharedFolderInfo* info, ATL.hf* strFilePath)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSharedToMePath(CSharedFolderInfo* info, ATL.hf* strFilePath)
	{
		return false;
	}

	internal static unsafe int FindSharedFolderIndex(CSharedFolderInfo* info, ATL.hf* strFilePath)
	{
		return -1;
	}

	internal static unsafe void RefreshSharedFolders(CSharedFolderInfo* info, [MarshalAs(UnmanagedType.U1)] bool bQueryDB)
	{
	}

	internal static unsafe void GetFoldersSharedToMe(CSharedFolderInfo* info, CStringArray* strFolderSharedToMe)
	{
	}

	internal static unsafe void GetFoldersSharedByMe(CSharedFolderInfo* info, CStringArray* strFolderSharedByMe)
	{
	}

	internal static unsafe uint GetSharedFolderCount(CSharedFolderInfo* info)
	{
		// The count lives as an unsigned 32-bit value at offset 12 of the info object.
		return *(uint*)((nint)info + 12);
	}

	internal static unsafe void ClearSharedFolders(CSharedFolderInfo* info)
	{
	}

	internal static unsafe int GetMapCount(CMapStringToString* map)
	{
		return *(int*)((nint)map + 12);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool InitializePnsHandler(CSharedItemPnsHandler* handler)
	{
		return true;
	}

	internal static unsafe int NotifyPathChanged(CSharedItemPnsHandler* handler, ATL.hf* strPath)
	{
		return 1;
	}

	internal static unsafe int NotifyDeleteList(CSharedItemPnsHandler* handler, CStringArray* strDeleteList)
	{
		return 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StartPnsHandler(CSharedItemPnsHandler* handler)
	{
		return true;
	}

	internal static unsafe int NotifyRenameList(CSharedItemPnsHandler* handler, CStringArray* strRenameList, [MarshalAs(UnmanagedType.U1)] bool isRenameOperation)
	{
		return 1;
	}

	internal static unsafe int NotifyMoveList(CSharedItemPnsHandler* handler, CStringArray* strRenameList)
	{
		return 1;
	}

	internal static unsafe int NotifyPathRenamed(CSharedItemPnsHandler* handler, ATL.hf* strNewPath, ATL.hf* strOldPath)
	{
		return 1;
	}

	internal static unsafe int SetPnsFlag(CSharedItemPnsHandler* handler, [MarshalAs(UnmanagedType.U1)] bool bValue)
	{
		return 1;
	}

	internal static unsafe void StopPnsHandler(CSharedItemPnsHandler* handler)
	{
	}

	internal static unsafe void ProcessRenameQueue(CSharedItemPnsHandler* handler, [MarshalAs(UnmanagedType.U1)] bool isRenameOperation)
	{
	}

	internal static unsafe uint PnsWorkerThreadProc(void* lpParam)
	{
		return 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPnsRunning(CSharedItemPnsHandler* handler)
	{
		// Running and busy are separate flag bytes, at offsets 40 and 41. A nonzero byte counts as
		// true.
		return *(byte*)((nint)handler + 40) != 0;
	}

	internal static unsafe uint PnsDeleteThreadProc(void* lpParam)
	{
		return 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPnsBusy(CSharedItemPnsHandler* handler)
	{
		return *(byte*)((nint)handler + 41) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPathUnderSharedFolder(CSharedItemPnsHandler* handler, ATL.hf* folderPath, CStringArray* strFolderSharedByMe, ATL.hf* strPath, ATL.hf* strOldPath)
	{
		return false;
	}

	/// <summary>
	/// Stores the flag in byte 43 and reports 1 regardless of the value written.
	/// </summary>
	internal static unsafe int SetPnsRenameFlag(CSharedItemPnsHandler* handler, [MarshalAs(UnmanagedType.U1)] bool bValue)
	{
		*(bool*)((nint)handler + 43) = bValue;
		return 1;
	}

	internal static unsafe uint PnsRenameThreadProc(void* lpParam)
	{
		return 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasBackupProgressItems(CShareFileBackupProgress* progress)
	{
		// True only when the int at offset 96 is strictly positive. Zero or negative values give
		// false.
		return *(int*)((nint)progress + 96) > 0;
	}

	internal static unsafe void delete(void* pointer, void* place, be.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(uint size, void* _Where, be.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint size, void* _Where, ad.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// The product is formed in 64 bits so it cannot wrap. For example, 65536 × 65536 = 4294967296,
	/// which exceeds uint.MaxValue, so the error code is returned and *piResult is left untouched.
	/// On success the result is written and 0 is returned.
	/// </summary>
	internal static unsafe int MultiplyChecked(uint* piResult, uint iLeft, uint iRight)
	{
		ulong product = (ulong)iLeft * (ulong)iRight;
		if (product > uint.MaxValue)
		{
			return -2147024362;
		}
		*piResult = (uint)product;
		return 0;
	}

	/// <summary>
	/// Same checked 64-bit multiply as MultiplyChecked, with the same overflow code and the same
	/// untouched output on failure.
	/// </summary>
	internal static unsafe int MultiplyCheckedSize(uint* piResult, uint iLeft, uint iRight)
	{
		ulong product = (ulong)iLeft * (ulong)iRight;
		if (product > uint.MaxValue)
		{
			return -2147024362;
		}
		*piResult = (uint)product;
		return 0;
	}

	internal static unsafe ATL.ail* InitAtlCategory1(ATL.ail* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ain* InitAtlCategory2(ATL.ain* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.aip* InitAtlCategory3(ATL.aip* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.air* InitAtlCategory4(ATL.air* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ait* InitAtlCategory5(ATL.ait* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.aiv* InitAtlCategory6(ATL.aiv* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.aix* InitAtlCategory7(ATL.aix* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.aiz* InitAtlCategory8(ATL.aiz* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajb* InitAtlCategory9(ATL.ajb* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajd* InitAtlCategory10(ATL.ajd* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajf* InitAtlCategory11(ATL.ajf* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajh* InitAtlCategory12(ATL.ajh* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajj* InitAtlCategory13(ATL.ajj* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajl* InitAtlCategory14(ATL.ajl* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajn* InitAtlCategory15(ATL.ajn* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajp* InitAtlCategory16(ATL.ajp* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajr* InitAtlCategory17(ATL.ajr* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajt* InitAtlCategory18(ATL.ajt* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajv* InitAtlCategory19(ATL.ajv* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajx* InitAtlCategory20(ATL.ajx* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.ajz* InitAtlCategory21(ATL.ajz* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.akb* InitAtlCategory22(ATL.akb* category, char* name)
	{
		return category;
	}

	internal static unsafe ATL.akd* InitAtlCategory23(ATL.akd* category, char* name)
	{
		return category;
	}

	internal static unsafe void DestructComCriticalSection(ATL.CComCriticalSection* section)
	{
	}

	internal static unsafe int InitComCriticalSection(ATL.CComCriticalSection* section)
	{
		int result = 0;
		// A zero return from mbt is treated as failure, and the code is then built from
		// GetLastError.
		if (mbt((_RTL_CRITICAL_SECTION*)section, 0u, 0u) == 0)
		{
			uint error = GetLastError();
			// A value that is zero or negative as an int is returned as it is. A positive error
			// keeps its low 16 bits and has a fixed high part ORed in. For example, 8 becomes 8 |
			// 2147942400, which is negative as an int, so callers can test for failure with < 0.
			result = (int)(((int)error <= 0) ? error : ((error & 65535u) | 2147942400u));
		}
		return result;
	}

	internal static unsafe int TermComCriticalSection(ATL.CComCriticalSection* section)
	{
		// Always reports 0 after deleting the section. Initialization must have succeeded first.
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
		return 0;
	}

	internal static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* module)
	{
		return (HINSTANCE__*)*(int*)((nint)module + 4);
	}

	internal static unsafe void* HeapAllocate(ATL.CWin32Heap* heap, uint nBytes)
	{
		// The heap handle is at offset 4. Allocation passes flags 0, so a failure comes back as
		// the null HeapAlloc returns rather than as an exception.
		return HeapAlloc(*(int*)((nint)heap + 4), 0u, nBytes);
	}

	internal static unsafe void HeapRelease(ATL.CWin32Heap* heap, void* p)
	{
		// A null pointer is skipped, so releasing null is a no-op instead of a HeapFree call.
		if (p != null)
		{
			HeapFree(*(int*)((nint)heap + 4), 0u, p);
		}
	}

	internal static unsafe uint HeapGetSize(ATL.CWin32Heap* heap, void* p)
	{
		return HeapSize(*(int*)((nint)heap + 4), 0u, p);
	}

	/// <summary>
	/// The copy is stored in bstr without reading its previous contents. gjh is called only when
	/// the source held a string and the copy came back null.
	/// </summary>
	[SpecialName]
	internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* bstr, ATL.CComBSTR* src)
	{
		char* copy = CopyBstr(src);
		*(int*)bstr = (int)copy;
		if (*(int*)src != 0 && copy == null)
		{
			gjh(-2147024882);
		}
		return bstr;
	}

	/// <summary>
	/// Copies by byte length, so embedded nulls and odd byte counts survive. A null BSTR yields
	/// null without calling the Sys functions.
	/// </summary>
	internal static unsafe char* CopyBstr(ATL.CComBSTR* bstr)
	{
		uint value = (uint)(*(int*)bstr);
		if (value == 0u)
		{
			return null;
		}
		uint length = SysStringByteLen(value);
		return SysAllocStringByteLen(*(int*)bstr, length);
	}

	/// <summary>
	/// The destination's type word is set to 0 first. VariantCopy clears the destination before
	/// copying, so it must not act on whatever the field held. On failure the variant is left as
	/// type 10 with the error code at offset 8, and then gjh is called.
	/// </summary>
	[SpecialName]
	internal static unsafe ATL.CComVariant* AssignVariant(ATL.CComVariant* variant, ATL.CComVariant* varSrc)
	{
		*(short*)variant = 0;
		int hr = VariantCopy((tagVARIANT*)variant, (tagVARIANT*)varSrc);
		if (hr < 0)
		{
			*(short*)variant = 10;
			*(int*)((nint)variant + 8) = hr;
			gjh(hr);
		}
		return variant;
	}

	/// <summary>
	/// Unlike the two other copies, this one returns VariantCopy's result directly and does not
	/// alter the destination on failure.
	/// </summary>
	internal static unsafe int CopyVariant(ATL.CComVariant* variant, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)variant, pSrc);
	}

	internal static unsafe void InternalCopyVariant(ATL.CComVariant* variant, tagVARIANT* pSrc)
	{
		int hr = VariantCopy((tagVARIANT*)variant, pSrc);
		if (hr < 0)
		{
			*(short*)variant = 10;
			*(int*)((nint)variant + 8) = hr;
			gjh(hr);
		}
	}

	/// <summary>
	/// Sets an empty record: every field is zero except the int at offset 12, which is set to 2.
	/// SetNilStringManager later fills the first field.
	/// </summary>
	internal static unsafe ATL.CNilStringData* ConstructNilStringData(ATL.CNilStringData* data)
	{
		*(int*)data = 0;
		*(int*)((nint)data + 12) = 2;
		*(int*)((nint)data + 4) = 0;
		*(int*)((nint)data + 8) = 0;
		*(short*)((nint)data + 16) = 0;
		*(short*)((nint)data + 18) = 0;
		return data;
	}

	internal static unsafe void SetNilStringManager(ATL.CNilStringData* data, ATL.IAtlStringMgr* pMgr)
	{
		*(int*)data = (int)pMgr;
	}

	[SpecialName]
	internal static unsafe ATL.CFileTimeSpan* AssignFileTimeSpan(ATL.CFileTimeSpan* timeSpan, ATL.CFileTimeSpan* span)
	{
		*(long*)timeSpan = *(long*)span;
		return timeSpan;
	}

	internal static int _AfxInitManaged()
	{
		return 0;
	}

	[SpecialName]
	internal static unsafe CArchive* AssignArchive(CArchive* archive, CArchive* arSrc)
	{
		lvg((ATL.hf*)((nint)archive + 20));
		return archive;
	}

	[SpecialName]
	internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* context, CDumpContext* dcSrc)
	{
		return context;
	}

	/// <summary>
	/// Move semantics: the source's handle is read, the source is cleared to 0, and the value is
	/// stored in the destination. Only one object owns the handle afterwards.
	/// </summary>
	[SpecialName]
	internal static unsafe ATL.CHandle* AssignHandle(ATL.CHandle* handle, ATL.CHandle* h)
	{
		void* value = (void*)*(int*)h;
		*(int*)h = 0;
		*(int*)handle = (int)value;
		return handle;
	}

	/// <summary>
	/// Overwrites the stored handle. Any handle already there is not released here.
	/// </summary>
	internal static unsafe void AttachHandle(ATL.CHandle* handle, void* h)
	{
		*(int*)handle = (int)h;
	}

	/// <summary>
	/// Returns the handle and zeroes the field, so ownership passes to the caller.
	/// </summary>
	internal static unsafe void* DetachHandle(ATL.CHandle* handle)
	{
		int result = *(int*)handle;
		*(int*)handle = 0;
		return (void*)result;
	}

	internal static unsafe ATL.CAtlReleaseManagedClassFactories* ConstructReleaseManagedClassFactories(ATL.CAtlReleaseManagedClassFactories* factories)
	{
		return factories;
	}

	internal static unsafe void RegisterReleaseClassFactories()
	{
		_atexit_m((delegate*<void>)(&kzn));
	}

	/// <summary>
	/// Moves all three fields (key handle, WOW64 access mask and transaction manager) from key to
	/// regKey and zeroes the source. The source is read fully before it is cleared, so the values
	/// are kept even if both pointers refer to the same object.
	/// </summary>
	[SpecialName]
	internal static unsafe ATL.CRegKey* AssignRegKey(ATL.CRegKey* regKey, ATL.CRegKey* key)
	{
		uint samWow64 = (uint)(*(int*)((nint)key + 4));
		ATL.CAtlTransactionManager* transactionManager = (ATL.CAtlTransactionManager*)*(int*)((nint)key + 8);
		HKEY__* handle = (HKEY__*)*(int*)key;
		*(int*)key = 0;
		*(int*)((nint)key + 4) = 0;
		*(int*)((nint)key + 8) = 0;
		*(int*)regKey = (int)handle;
		*(int*)((nint)regKey + 4) = (int)samWow64;
		*(int*)((nint)regKey + 8) = (int)transactionManager;
		return regKey;
	}

	/// <summary>
	/// Clears all three fields, not just the handle, so a detached key carries no leftover access
	/// mask or transaction manager.
	/// </summary>
	internal static unsafe HKEY__* DetachRegKey(ATL.CRegKey* regKey)
	{
		HKEY__* result = (HKEY__*)*(int*)regKey;
		*(int*)regKey = 0;
		*(int*)((nint)regKey + 4) = 0;
		*(int*)((nint)regKey + 8) = 0;
		return result;
	}

	/// <summary>
	/// The access mask and transaction manager are reset to 0 when a raw handle is attached.
	/// </summary>
	internal static unsafe void AttachRegKey(ATL.CRegKey* regKey, HKEY__* hKey)
	{
		*(int*)regKey = (int)hKey;
		*(int*)((nint)regKey + 4) = 0;
		*(int*)((nint)regKey + 8) = 0;
	}

	/// <summary>
	/// Rejects a null pointer or a structure whose first int is not 44, with the same error code in
	/// both cases. Otherwise it clears the field at offset 28 and initializes the critical section
	/// embedded at offset 4, returning that result.
	/// </summary>
	internal static unsafe int InitWinModule(ATL._ATL_WIN_MODULE70* pWinModule)
	{
		if (pWinModule == null)
		{
			return -2147024809;
		}
		if (*(int*)pWinModule != 44)
		{
			return -2147024809;
		}
		*(int*)((nint)pWinModule + 28) = 0;
		return InitComCriticalSection((ATL.CComCriticalSection*)((nint)pWinModule + 4));
	}

	internal static unsafe ATL.IAtlStringMgr* GetStringManager(ATL.CAtlStringMgr* manager)
	{
		return (ATL.IAtlStringMgr*)manager;
	}

	/// <summary>
	/// kzv runs as a side effect of construction. InitializeStringManager performs the same call
	/// without an object.
	/// </summary>
	internal static unsafe ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* ConstructStringMgrStaticInitializer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* initializer)
	{
		kzv();
		return initializer;
	}

	internal static unsafe void* StringMgrInitializerAsPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* initializer)
	{
		return (void*)initializer;
	}

	internal static unsafe void InitializeStringManager()
	{
		kzv();
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* exceptionPtr)
	{
		__ExceptionPtrDestroy((void*)exceptionPtr);
	}

	/// <summary>
	/// Both words are zeroed before __ExceptionPtrCopy, so the copy starts from an empty
	/// destination.
	/// </summary>
	[SpecialName]
	internal static unsafe std.exception_ptr* CopyExceptionPtr(std.exception_ptr* exceptionPtr, std.exception_ptr* _Rhs)
	{
		*(int*)exceptionPtr = 0;
		*(int*)((nint)exceptionPtr + 4) = 0;
		__ExceptionPtrCopy((void*)exceptionPtr, (void*)_Rhs);
		return exceptionPtr;
	}

	/// <summary>
	/// Copying takes the first word from _Right and resets the second word to 0. Assignment below
	/// copies only the first word and leaves the second as it was.
	/// </summary>
	[SpecialName]
	internal static unsafe std._Iterator_base12* CopyIteratorBase(std._Iterator_base12* iterator, std._Iterator_base12* _Right)
	{
		*(int*)((nint)iterator + 4) = 0;
		*(int*)iterator = *(int*)_Right;
		return iterator;
	}

	internal static unsafe std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* iterator, std._Iterator_base12* _Right)
	{
		*(int*)iterator = *(int*)_Right;
		return iterator;
	}

	/// <summary>
	/// Checks for overflow without wrapping by comparing the room left, uint.MaxValue − tLeft, with
	/// tRight. For example, tLeft = 4294967295 and tRight = 1 gives 0 &lt; 1, so the error code is
	/// returned and *ptResult stays unchanged.
	/// </summary>
	internal static unsafe int AddUInt32Checked(uint* ptResult, uint tLeft, uint tRight)
	{
		if (uint.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*(int*)ptResult = (int)(tLeft + tRight);
		return 0;
	}

	internal static unsafe int AddSizeChecked(uint* ptResult, uint tLeft, uint tRight)
	{
		if (uint.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*(int*)ptResult = (int)(tLeft + tRight);
		return 0;
	}

	/// <summary>
	/// The same headroom test against int.MaxValue. For example, 2147483000 + 1000 leaves 647 &lt;
	/// 1000, so the error code is returned and nothing is written.
	/// </summary>
	internal static unsafe int AddInt32Checked(int* ptResult, int tLeft, int tRight)
	{
		if (((int.MaxValue - tLeft < tRight) ? 1 : 0) != 0)
		{
			return -2147024362;
		}
		*ptResult = tLeft + tRight;
		return 0;
	}

	/// <summary>
	/// Rounds n up to a multiple of nAlign, which must be a power of two for the mask to work. For
	/// example, n = 13 and nAlign = 8 gives (7 + 13) &amp; ~7 = 16.
	/// </summary>
	internal static int AlignUp(int n, uint nAlign)
	{
		return (int)(nAlign - 1 + n & ~(nAlign - 1));
	}

	internal static unsafe void DestructStringData(ATL.ams* stringData)
	{
		FreeStringData(stringData);
	}

	/// <summary>
	/// Accepts only 0 ≤ nIndex &lt; length, where length is the int at offset 4. For example, index
	/// 3 yields the buffer address + 6, because each element is 2 bytes. Any other index calls gjh
	/// and returns null.
	/// </summary>
	internal static unsafe ushort* GetStringDataChar(ATL.ams* stringData, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)stringData + 4))
		{
			return (ushort*)(nIndex * 2 + *(int*)stringData);
		}
		gjh(-2147483637);
		return null;
	}

	/// <summary>
	/// The buffer is freed and its pointer cleared only when it is nonzero. The length and the
	/// field at offset 8 are zeroed in every case, so calling this twice is harmless.
	/// </summary>
	internal static unsafe void FreeStringData(ATL.ams* stringData)
	{
		uint buffer = (uint)(*(int*)stringData);
		if (buffer != 0u)
		{
			free(buffer);
			*(int*)stringData = 0;
		}
		*(int*)((nint)stringData + 4) = 0;
		*(int*)((nint)stringData + 8) = 0;
	}

	internal static unsafe int GetStringDataLength(ATL.ams* stringData)
	{
		return *(int*)((nint)stringData + 4);
	}

	internal static unsafe ATL.ams* ConstructStringData(ATL.ams* stringData)
	{
		*(int*)stringData = 0;
		*(int*)((nint)stringData + 4) = 0;
		*(int*)((nint)stringData + 8) = 0;
		return stringData;
	}

	[SpecialName]
	internal static unsafe std.qk* AssignIteratorNoOp(std.qk* iterator, std.qk* other)
	{
		return iterator;
	}

	[SpecialName]
	internal static unsafe std.iu* AssignCategoryNoOp(std.iu* category, std.iu* other)
	{
		return category;
	}

	internal static unsafe void SetCodePage(CStdioFileEx* file, uint nCodePage)
	{
		*(int*)((nint)file + 32) = (int)nCodePage;
	}

	/// <summary>
	/// Clears the flag byte at offset 24, then tests the masked open flags. The final flags are
	/// saved at offset 28 and also returned, so the object and the caller agree.
	/// </summary>
	internal static unsafe uint PrepareOpenFlags(CStdioFileEx* file, ATL.hf* sFilePath, uint* nOpenFlags)
	{
		*(sbyte*)((nint)file + 24) = 0;
		// Only when the masked bits equal exactly 16384 is the path checked with lca, and lca's
		// answer is recorded in byte 24.
		if ((*(int*)nOpenFlags & 20481) == 16384)
		{
			bool isUnicode = lca(sFilePath);
			*(sbyte*)((nint)file + 24) = (sbyte)(isUnicode ? 1 : 0);
			// The mask test has already proved bit 16384 is set, so the XOR clears it; 32768 is
			// then ORed in. For example, flags 16384 become 32768 when lca returns true.
			if (isUnicode)
			{
				*(int*)nOpenFlags = *(int*)nOpenFlags ^ 16384 | 32768;
			}
		}
		*(int*)((nint)file + 28) = *(int*)nOpenFlags;
		return (uint)(*(int*)nOpenFlags);
	}

	/// <summary>
	/// A null name throws through AfxThrowInvalidArgException. Otherwise the name is stored in the
	/// string at offset 12.
	/// </summary>
	internal static unsafe void SetFilePath(CFile* file, char* lpszNewName)
	{
		if (lpszNewName != null)
		{
			lvm((ATL.hf*)((nint)file + 12), lpszNewName);
		}
		else
		{
			AfxThrowInvalidArgException();
		}
	}

	internal static unsafe void DestructException(CException* exception)
	{
	}

	internal static unsafe CStrArrArchive* ConstructStrArrArchive(CStrArrArchive* archive)
	{
		return archive;
	}

	internal static unsafe void DestructStrArrArchive(CStrArrArchive* archive)
	{
	}

	internal static unsafe void delete(void* pointer, void* place, dy.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(uint size, void* _Where, dy.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Byte 0 is the signal flag read by WaitForSyncSignal. Byte 1 is the busy flag polled by
	/// WaitWhileSyncBusy and IsSyncBusy. Both start at 0.
	/// </summary>
	internal static unsafe CSyncMasterController* ConstructSyncMasterController(CSyncMasterController* controller)
	{
		*(sbyte*)controller = 0;
		*(sbyte*)((nint)controller + 1) = 0;
		return controller;
	}

	internal static unsafe void DestructSyncMasterController(CSyncMasterController* controller)
	{
	}

	/// <summary>
	/// Blocks until byte 0 is set and a counted run completes, and returns true on every exit.
	/// While the flag is 0, it polls every 30 seconds. While the flag is set, it sleeps 3 seconds
	/// per step as counter climbs toward 220. If the flag clears partway through, counter goes back
	/// to 1 with a 30-second sleep. Counting then resumes from 2 once the flag is set again.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WaitForSyncSignal(CSyncMasterController* controller)
	{
		do
		{
			Sleep(30000u);
			int counter = 1;
			do
			{
				if (*(byte*)controller != 0)
				{
					Sleep(3000u);
				}
				else if (counter == 1)
				{
					// With the flag 0 on the first inner pass, counter jumps to 220 and then 221,
					// ending the inner loop. The outer loop then sees the flag still 0 and waits
					// 30 seconds again.
					counter = 220;
				}
				else
				{
					counter = 1;
					Sleep(30000u);
				}
				counter++;
			}
			while (counter < 220);
		}
		while (*(byte*)controller == 0);
		return true;
	}

	/// <summary>
	/// Polls byte 1 every 2 seconds until it reads 0, with no timeout, then returns true. It
	/// returns at once when the flag is already clear.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WaitWhileSyncBusy(CSyncMasterController* controller)
	{
		if (*(sbyte*)((nint)controller + 1) != 0)
		{
			do
			{
				Sleep(2000u);
			}
			while (*(sbyte*)((nint)controller + 1) != 0);
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSyncBusy(CSyncMasterController* controller)
	{
		return ((sbyte*)controller)[1] != 0;
	}
}
