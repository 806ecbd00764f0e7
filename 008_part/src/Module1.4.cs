internal partial class Module1
{
    /// <summary>Offset of the last status within a GDI+ graphics object.</summary>
    private const int GraphicsLastStatusOffset = 4;
    /// <summary>Offset of the native image within a GDI+ image object.</summary>
    private const int ImageNativeOffset = 4;
    /// <summary>Offset of the last status within a GDI+ image object.</summary>
    private const int ImageLastStatusOffset = 8;
    /// <summary>Win32 ERROR_ALREADY_EXISTS.</summary>
    private const uint ErrorAlreadyExists = 183;
    /// <summary>HRESULT E_OUTOFMEMORY.</summary>
    private const int EOutOfMemory = unchecked((int)0x8007000E);
    /// <summary>Size of a database field description.</summary>
    private const uint FieldInfoSize = 268;
    /// <summary>Offset of the field type within a field description.</summary>
    private const int FieldTypeOffset = 260;
    /// <summary>Offset of the key flag within a field description.</summary>
    private const int FieldKeyOffset = 264;

    //******************************************************************************
    // GDI+ helpers
    //******************************************************************************
    /// <summary>Build an ARGB colour value.</summary>
    internal static uint ColorMakeArgb(byte alpha, byte red, byte green, byte blue)
    {
        // Each shift moves the previous channels up one byte, giving alpha in bits 24-31, red in
        // 16-23, green in 8-15 and blue in 0-7; for example alpha 0xFF, red 0x10, green 0x20, blue
        // 0x30 yields 0xFF102030.
        return (((uint)alpha << 8 | red) << 8 | green) << 8 | blue;
    }

    /// <summary>Record a failing status on an image and return it.</summary>
    internal static unsafe Gdiplus.Status ImageSetStatus(Gdiplus.Image* image, Gdiplus.Status status)
    {
        // Only a failing status is stored, so an earlier error stays recorded on the image until
        // another failure overwrites it.
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)image + ImageLastStatusOffset) = status;
            return status;
        }
        return Gdiplus.Status.Ok;
    }

    /// <summary>Delete the native graphics object.</summary>
    internal static unsafe void GraphicsDestroy(Gdiplus.Graphics* graphics)
    {
        GdipDeleteGraphics(*(Gdiplus.GpGraphics**)graphics);
    }

    /// <summary>Set the interpolation mode.</summary>
    internal static unsafe Gdiplus.Status GraphicsSetInterpolationMode(Gdiplus.Graphics* graphics, Gdiplus.InterpolationMode interpolationMode)
    {
        return GraphicsSetStatus(graphics, GdipSetInterpolationMode(*(Gdiplus.GpGraphics**)graphics, interpolationMode));
    }

    /// <summary>Set the smoothing mode.</summary>
    internal static unsafe Gdiplus.Status GraphicsSetSmoothingMode(Gdiplus.Graphics* graphics, Gdiplus.SmoothingMode smoothingMode)
    {
        return GraphicsSetStatus(graphics, GdipSetSmoothingMode(*(Gdiplus.GpGraphics**)graphics, smoothingMode));
    }

    /// <summary>Clear the drawing surface with a colour.</summary>
    internal static unsafe Gdiplus.Status GraphicsClear(Gdiplus.Graphics* graphics, Gdiplus.Color* color)
    {
        // The colour is read as its first four bytes, which are taken to be the packed ARGB value
        // built as in ColorMakeArgb.
        uint argb = *(uint*)color;
        return GraphicsSetStatus(graphics, GdipGraphicsClear(*(Gdiplus.GpGraphics**)graphics, argb));
    }

    /// <summary>Draw an image into a rectangle.</summary>
    internal static unsafe Gdiplus.Status GraphicsDrawImage(Gdiplus.Graphics* graphics, Gdiplus.Image* image, int x, int y, int width, int height)
    {
        Gdiplus.GpImage* nativeImage;
        // A null image is passed on as a null native image, so the GDI+ call reports the error
        // instead of this code dereferencing a null pointer.
        if (image != null)
        {
            nativeImage = *(Gdiplus.GpImage**)((byte*)image + ImageNativeOffset);
        }
        else
        {
            nativeImage = null;
        }
        return GraphicsSetStatus(graphics, GdipDrawImageRectI(*(Gdiplus.GpGraphics**)graphics, nativeImage, x, y, width, height));
    }

    /// <summary>Attach the native graphics object.</summary>
    internal static unsafe void GraphicsSetNativeGraphics(Gdiplus.Graphics* graphics, Gdiplus.GpGraphics* nativeGraphics)
    {
        *(Gdiplus.GpGraphics**)graphics = nativeGraphics;
    }

    /// <summary>Record a failing status on a graphics object and return it.</summary>
    internal static unsafe Gdiplus.Status GraphicsSetStatus(Gdiplus.Graphics* graphics, Gdiplus.Status status)
    {
        // Only a failing status is stored, so a later successful call never clears an earlier
        // error recorded on the graphics object.
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)graphics + GraphicsLastStatusOffset) = status;
            return status;
        }
        return Gdiplus.Status.Ok;
    }

    /// <summary>Save an image to a file.</summary>
    internal static unsafe Gdiplus.Status ImageSave(Gdiplus.Image* image, char* filename, _GUID* clsidEncoder, Gdiplus.EncoderParameters* encoderParams)
    {
        // The image pointer is dereferenced without a null check, so callers must pass a valid
        // image.
        Gdiplus.GpImage* nativeImage = *(Gdiplus.GpImage**)((byte*)image + ImageNativeOffset);
        return ImageSetStatus(image, GdipSaveImageToFile(nativeImage, filename, clsidEncoder, encoderParams));
    }

    /// <summary>Get the raw format of an image.</summary>
    internal static unsafe Gdiplus.Status ImageGetRawFormat(Gdiplus.Image* image, _GUID* format)
    {
        // As in ImageSave, the image must not be null because its native pointer is read directly.
        Gdiplus.GpImage* nativeImage = *(Gdiplus.GpImage**)((byte*)image + ImageNativeOffset);
        return ImageSetStatus(image, GdipGetImageRawFormat(nativeImage, format));
    }

    /// <summary>Attach the native image.</summary>
    internal static unsafe void ImageSetNativeImage(Gdiplus.Image* image, Gdiplus.GpImage* nativeImage)
    {
        *(Gdiplus.GpImage**)((byte*)image + ImageNativeOffset) = nativeImage;
    }

    /// <summary>Get the number and size of the image encoders.</summary>
    internal static unsafe Gdiplus.Status GetImageEncodersSize(uint* numEncoders, uint* size)
    {
        return GdipGetImageEncodersSize(numEncoders, size);
    }

    /// <summary>Get the image encoders.</summary>
    internal static unsafe Gdiplus.Status GetImageEncoders(uint numEncoders, uint size, Gdiplus.ImageCodecInfo* encoders)
    {
        return GdipGetImageEncoders(numEncoders, size, encoders);
    }

    //******************************************************************************
    // CIDrImage
    //******************************************************************************
    /// <summary>Always reports success.</summary>
    internal static unsafe int CIDrImageIsValid(CIDrImage* image)
    {
        return 1;
    }

    /// <summary>Always reports success.</summary>
    internal static unsafe int CIDrImageIsLoaded(CIDrImage* image)
    {
        return 1;
    }

    //******************************************************************************
    // CLimitSingleInstance
    //******************************************************************************
    /// <summary>Create the named mutex and remember the last error.</summary>
    internal static unsafe CLimitSingleInstance* LimitSingleInstanceCreate(CLimitSingleInstance* instance, char* strMutexName)
    {
        *(void**)((byte*)instance + 4) = CreateMutexW(null, 0, strMutexName);
        *(uint*)instance = GetLastError();
        return instance;
    }

    /// <summary>Close the mutex handle.</summary>
    internal static unsafe void LimitSingleInstanceDestroy(CLimitSingleInstance* instance)
    {
        // The handle is set to null after closing so a second call does nothing.
        void* mutex = *(void**)((byte*)instance + 4);
        if (mutex != null)
        {
            CloseHandle(mutex);
            *(void**)((byte*)instance + 4) = null;
        }
    }

    /// <summary>Whether another instance already owns the mutex.</summary>
    internal static unsafe int LimitSingleInstanceIsAnotherInstanceRunning(CLimitSingleInstance* instance)
    {
        // The error saved right after CreateMutexW is checked, so the answer reflects whether the
        // named mutex existed at creation time, not the current state.
        return *(uint*)instance == ErrorAlreadyExists ? 1 : 0;
    }

    //******************************************************************************
    // Configuration copying
    //******************************************************************************
    /// <summary>Read a configuration value from a file.</summary>
    internal static unsafe string ReadConfigurationValue(fc.__l2.yw* reader, string sConfigFilePath, Sync.ConfigurationKey sSyncConfigKey)
    {
        return Sync.UserSettingsReaderWriter.GetConfigurationValue(sConfigFilePath, sSyncConfigKey);
    }

    /// <summary>Copy the given keys from one configuration file to another and mark the target as migrated.</summary>
    internal static unsafe void CopyConfigurationValues(fc.__l2.yx* copier, string sTargetFilePath, Sync.ConfigurationKey[] keysToCopy, string sSourceFilePath)
    {
        // Each key is read from the source file and written to the target one at a time; an empty
        // key array copies nothing but still marks the target as migrated.
        foreach (Sync.ConfigurationKey key in keysToCopy)
        {
            fc.__l2.yv* writer = *(fc.__l2.yv**)copier;
            string value = Sync.UserSettingsReaderWriter.GetConfigurationValue(sSourceFilePath, key);
            ipq(writer, sTargetFilePath, key, value);
        }
        // The migrated flag is written last, after all keys have been copied.
        ipq(*(fc.__l2.yv**)copier, sTargetFilePath, Sync.ConfigurationKey.SettingsMigrated, "True");
    }

    /// <summary>Set up the configuration copier.</summary>
    internal static unsafe fc.__l2.yx* ConfigurationCopierCreate(fc.__l2.yx* copier, fc.__l2.yv* writer, fc.__l2.yw* reader)
    {
        *(fc.__l2.yv**)copier = writer;
        *(fc.__l2.yw**)((byte*)copier + 4) = reader;
        return copier;
    }

    //******************************************************************************
    // NamedReadPipeClient pointer
    //******************************************************************************
    /// <summary>Get the held pipe client.</summary>
    internal static unsafe NamedReadPipeClient* NamedReadPipeClientPtrGet(std.za* holder)
    {
        return *(NamedReadPipeClient**)holder;
    }

    /// <summary>Hold a pipe client.</summary>
    internal static unsafe std.za* NamedReadPipeClientPtrCreate(std.za* holder, NamedReadPipeClient* _Ptr)
    {
        *(NamedReadPipeClient**)holder = _Ptr;
        return holder;
    }

    /// <summary>Get the first member of the pair.</summary>
    internal static unsafe std.zc* NamedReadPipeClientPairGetFirst(std.zb* pair)
    {
        return (std.zc*)pair;
    }

    /// <summary>Set up the pair from a pipe client pointer.</summary>
    internal static unsafe std.zb* NamedReadPipeClientPairCreate(std.zb* pair, std._Zero_then_variadic_args_t tag, NamedReadPipeClient** client)
    {
        *(NamedReadPipeClient**)pair = *client;
        return pair;
    }

    /// <summary>Forward a pipe client pointer.</summary>
    internal static unsafe NamedReadPipeClient** ForwardNamedReadPipeClient(NamedReadPipeClient** _Arg)
    {
        return _Arg;
    }

    //******************************************************************************
    // LongStack
    //******************************************************************************
    /// <summary>Empty constructor.</summary>
    internal static unsafe LongStack* LongStackCreate(LongStack* stack)
    {
        return stack;
    }

    /// <summary>Allocate room for the given number of entries.</summary>
    internal static unsafe LongStack* LongStackCreate(LongStack* stack, int capacity)
    {
        uint size;
        // Capacities above 0x3FFFFFFF would overflow when multiplied by four bytes per entry, so
        // they request uint.MaxValue instead; a negative capacity also becomes a large unsigned
        // value and lands here.
        if ((uint)capacity <= 0x3FFFFFFFu)
        {
            // Each entry takes four bytes, so a capacity of 10 allocates 40 bytes.
            size = (uint)(capacity << 2);
        }
        else
        {
            size = uint.MaxValue;
        }
        *(void**)stack = lxb(size);
        *(int*)((byte*)stack + 4) = -1;
        return stack;
    }

    /// <summary>Whether the stack holds any entries.</summary>
    internal static unsafe int LongStackHasItems(LongStack* stack)
    {
        // The top index starts at -1 for an empty stack, so any index of zero or more means at
        // least one entry is held.
        return *(int*)((byte*)stack + 4) >= 0 ? 1 : 0;
    }

    /// <summary>Free the entries.</summary>
    internal static unsafe void LongStackDestroy(LongStack* stack)
    {
        void* items = *(void**)stack;
        if (items != null)
        {
            lvk(items);
        }
    }

    //******************************************************************************
    // CStringArray sorting
    //******************************************************************************
    /// <summary>Get an entry of the array, throwing on a bad index.</summary>
    private static unsafe char* CStringArrayGetAt(CStringArray* array, int index)
    {
        // The count held at offset 8 bounds the index; an index outside 0 to count - 1 throws
        // before the element array is read.
        if (index < 0 || index >= *(int*)((byte*)array + 8))
        {
            AfxThrowInvalidArgException();
        }
        // Entries are four bytes apart, so index 3 is read from byte 12 of the element array.
        return lvw(*(byte**)((byte*)array + 4) + index * 4);
    }

    /// <summary>Partition step of the case-insensitive quick sort.</summary>
    internal static unsafe int Quick(CStringArray* root, int down, int up)
    {
        // The first element of the range is the pivot; the range from down to up is split around
        // it by case-insensitive comparison.
        int pivot = down;
        int last = up;
        // A range of one element or an empty range skips the scan and only swaps the pivot with
        // itself.
        if (down < up)
        {
            while (true)
            {
                char* current = CStringArrayGetAt(root, down);
                // The left scan moves right past entries that sort at or before the pivot,
                // stopping at the original upper bound.
                if (lstrcmpiW(CStringArrayGetAt(root, pivot), current) >= 0 && down < last)
                {
                    down = down + 1;
                    continue;
                }
                while (true)
                {
                    char* upper = CStringArrayGetAt(root, up);
                    // The right scan moves left past entries that sort after the pivot, and never
                    // goes below the pivot position.
                    if (lstrcmpiW(CStringArrayGetAt(root, pivot), upper) >= 0 || up <= pivot)
                    {
                        break;
                    }
                    up = up - 1;
                }
                // Once the scans meet or cross, every entry left of up sorts at or before the
                // pivot.
                if (down >= up)
                {
                    break;
                }
                QuickSwap(root, down, up);
            }
        }
        // Moving the pivot into slot up places it between the two partitions; the returned index
        // is its final position.
        QuickSwap(root, pivot, up);
        return up;
    }

    /// <summary>Whether the array is empty.</summary>
    internal static unsafe int CStringArrayIsEmpty(CStringArray* array)
    {
        return *(int*)((byte*)array + 8) == 0 ? 1 : 0;
    }

    //******************************************************************************
    // CIDrSyncClientDB
    //******************************************************************************
    /// <summary>Register one field whose name is held at the given offset.</summary>
    private static unsafe void CIDrSyncClientDBAddField(CIDrSyncClientDB* database, int nameOffset, int fieldType, int isKey)
    {
        // Each field description is 268 bytes: the name text from the start, the type at offset
        // 260 and the key flag at offset 264.
        _fieldinfo* field = (_fieldinfo*)@new(FieldInfoSize);
        sbyte* source = (sbyte*)database + nameOffset;
        sbyte* target = (sbyte*)field;
        sbyte character;
        do
        {
            // The name is copied byte by byte up to and including its terminating zero, with no
            // length limit against the 260 bytes reserved for it.
            character = *source++;
            *target++ = character;
        } while (character != 0);
        *(int*)((byte*)field + FieldTypeOffset) = fieldType;
        *(int*)((byte*)field + FieldKeyOffset) = isKey;
        // The description is freed straight after ike returns, so ike must not keep the pointer.
        ike((CIDrDB*)database, field);
        lvk(field);
    }

    /// <summary>Define the fields of the sync client database.</summary>
    internal static unsafe bool CIDrSyncClientDBDefineFields(CIDrSyncClientDB* database)
    {
        // Names are held in 32-byte slots from offset 40 upwards; only the first field is marked
        // as the key.
        CIDrSyncClientDBAddField(database, 40, 1, 1);
        CIDrSyncClientDBAddField(database, 72, 3, 0);
        CIDrSyncClientDBAddField(database, 104, 1, 0);
        CIDrSyncClientDBAddField(database, 136, 3, 0);
        CIDrSyncClientDBAddField(database, 168, 1, 0);
        CIDrSyncClientDBAddField(database, 200, 3, 0);
        CIDrSyncClientDBAddField(database, 232, 1, 0);
        return true;
    }

    /// <summary>Initialise the fields of the sync client database.</summary>
    internal static unsafe bool CIDrSyncClientDBInitFields(CIDrSyncClientDB* database)
    {
        return CIDrSyncClientDBDefineFields(database);
    }

    //******************************************************************************
    // Strings
    //******************************************************************************
    /// <summary>Whether the string is exactly the given character.</summary>
    internal static unsafe bool StringEqualsChar(ATL.hf* str1, char ch2)
    {
        return lvx((ATL.iv*)str1) == 1 && lxf((ATL.iv*)str1, 0) == ch2;
    }

    /// <summary>Address of the held BSTR.</summary>
    internal static unsafe char** ComBstrAddress(ATL.CComBSTR* bstr)
    {
        return (char**)bstr;
    }

    /// <summary>Allocate a BSTR copy of the source text.</summary>
    internal static unsafe ATL.CComBSTR* ComBstrCreate(ATL.CComBSTR* bstr, char* pSrc)
    {
        // A null source leaves the BSTR empty without allocating.
        if (pSrc == null)
        {
            *(char**)bstr = null;
        }
        else
        {
            char* allocated = SysAllocString(pSrc);
            *(char**)bstr = allocated;
            // A failed allocation is reported as E_OUTOFMEMORY.
            if (allocated == null)
            {
                gjh(EOutOfMemory);
            }
        }
        return bstr;
    }

    /// <summary>Send a window message.</summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>Whether the path holds a character not allowed in a file name.</summary>
    internal static unsafe bool CIDrUtilsContainsInvalidPathChars(CIDrUtils* utils, string strPath)
    {
        // Backslash and slash are not checked, so path separators are allowed; the colon check
        // also rejects drive-letter paths.
        return strPath.Contains(":")
            || strPath.Contains("*")
            || strPath.Contains("?")
            || strPath.Contains("\"")
            || strPath.Contains("<")
            || strPath.Contains(">")
            || strPath.Contains("|");
    }

    /// <summary>Whether the string differs from the text.</summary>
    internal static unsafe bool StdStringNotEquals(std.it* _Left, sbyte* _Right)
    {
        return !StdStringCompareEqual(_Left, _Right);
    }

    /// <summary>Whether the string equals the text.</summary>
    internal static unsafe bool StdStringEquals(std.it* _Left, sbyte* _Right)
    {
        return StdStringCompareEqual(_Left, _Right);
    }

    /// <summary>Compare the string with a zero-terminated text.</summary>
    internal static unsafe bool StdStringCompareEqual(std.it* str, sbyte* _Ptr)
    {
        // The length of the zero-terminated text is counted first so that a size mismatch can end
        // the comparison early.
        sbyte* end = _Ptr;
        while (*end != 0)
        {
            end++;
        }
        uint size = *(uint*)((byte*)str + 16);
        return CharTraitsEqual(ghf((std.lh*)str), size, _Ptr, (uint)(end - _Ptr));
    }

    /// <summary>Whether two character ranges are equal.</summary>
    internal static unsafe bool CharTraitsEqual(sbyte* _Left, uint _Left_size, sbyte* _Right, uint _Right_size)
    {
        // Ranges of different length are never equal, so no characters are compared in that case.
        if (_Left_size != _Right_size)
        {
            return false;
        }
        for (uint i = 0; i < _Left_size; i++)
        {
            if (_Left[i] != _Right[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Compare two character ranges as unsigned bytes.</summary>
    internal static unsafe int CharTraitsCompare(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        for (uint i = 0; i < _Count; i++)
        {
            // Bytes are compared as unsigned, so values at or above 0x80 sort after plain ASCII.
            byte left = (byte)_First1[i];
            byte right = (byte)_First2[i];
            if (left < right)
            {
                return -1;
            }
            if (left > right)
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>Hand over the buffer and forget it.</summary>
    internal static unsafe sbyte* CharBufferRelease(msclr.interop.details.zj* buffer)
    {
        sbyte* data = *(sbyte**)buffer;
        *(sbyte**)buffer = null;
        return data;
    }

    /// <summary>Get the buffer.</summary>
    internal static unsafe sbyte* CharBufferGet(msclr.interop.details.zj* buffer)
    {
        return *(sbyte**)buffer;
    }

    /// <summary>Free the buffer.</summary>
    internal static unsafe void CharBufferDestroy(msclr.interop.details.zj* buffer)
    {
        lvk(*(void**)buffer);
    }

    /// <summary>Allocate the buffer.</summary>
    internal static unsafe msclr.interop.details.zj* CharBufferCreate(msclr.interop.details.zj* buffer, uint _size)
    {
        *(void**)buffer = lxb(_size);
        return buffer;
    }

    /// <summary>First character of the string.</summary>
    internal static unsafe sbyte* StdStringBegin(std.it* str)
    {
        return mde((std.lh*)str);
    }

    /// <summary>Last character of the string.</summary>
    internal static unsafe sbyte* StdStringLast(std.it* str)
    {
        // An empty string gives the address one before the first character, so callers must check
        // the length first.
        return mde((std.lh*)str) + *(int*)((byte*)str + 16) - 1;
    }

    /// <summary>Forward a string buffer.</summary>
    internal static unsafe std.zq* StringBufferForward(std.zq* _Val)
    {
        return _Val;
    }

    /// <summary>Get the allocator of the string.</summary>
    internal static unsafe std.iu* StdStringGetAllocator(std.it* str, std.iu* allocator)
    {
        return allocator;
    }

    /// <summary>Turn an open mode into the buffer state flags.</summary>
    internal static int StringBufferGetState(int _Mode)
    {
        // Bit 1 of the mode selects a state of 0 when set or 4 when clear; clear bit 2 adds 2, bit
        // 8 adds 8 and bit 4 adds 16. Mode 1 alone yields 0 | 2 = 2.
        int state = (_Mode & 1) != 0 ? 0 : 4;
        if ((_Mode & 2) == 0)
        {
            state = state | 2;
        }
        if ((_Mode & 8) != 0)
        {
            state = state | 8;
        }
        if ((_Mode & 4) != 0)
        {
            state = state | 16;
        }
        return state;
    }

    /// <summary>Whether two characters are equal.</summary>
    internal static bool CharEquals(sbyte _Left, sbyte _Right)
    {
        return _Left == _Right;
    }

    /// <summary>Map end of file to zero.</summary>
    internal static int NotEof(int _Meta)
    {
        return _Meta == -1 ? 0 : _Meta;
    }

    /// <summary>Put a character back into the buffer.</summary>
    internal static unsafe int StringBufferPutBackFail(std.zq* buffer, int _Meta)
    {
        sbyte* next = lzb((std.th*)buffer);
        // A character can be put back only when there is a position before the read pointer, and
        // either no character is given, it matches the previous character, or flag 2 at offset 60
        // is clear.
        if (next != null && next > lzh((std.th*)buffer)
            && (_Meta == -1 || (sbyte)_Meta == next[-1] || (*(int*)((byte*)buffer + 60) & 2) == 0))
        {
            lza((std.th*)buffer, -1);
            if (_Meta != -1)
            {
                *lzb((std.th*)buffer) = (sbyte)_Meta;
            }
            // End of file maps to zero so success is never confused with the -1 failure value.
            return _Meta == -1 ? 0 : _Meta;
        }
        return -1;
    }

    /// <summary>The higher of two pointers.</summary>
    internal static unsafe sbyte** MaxPointer(sbyte** _Left, sbyte** _Right)
    {
        return *_Left >= *_Right ? _Left : _Right;
    }

    /// <summary>Convert a value to a character.</summary>
    internal static sbyte ToChar(int _Meta)
    {
        return (sbyte)_Meta;
    }

    /// <summary>Whether two values are equal.</summary>
    internal static bool IntTypeEquals(int _Left, int _Right)
    {
        return _Left == _Right;
    }

    /// <summary>Convert a character to a value.</summary>
    internal static int ToIntType(sbyte _Ch)
    {
        // The character passes through byte so that values above 0x7F give 128 to 255 instead of
        // negative numbers, keeping them apart from -1.
        return (byte)_Ch;
    }

    /// <summary>The end of file value.</summary>
    internal static int EndOfFile()
    {
        return -1;
    }

    /// <summary>Offset held by a stream position.</summary>
    internal static unsafe long StreamPositionOffset(std.zx* position)
    {
        // The stream position is the sum of the two 64-bit values at offsets 0 and 8.
        return *(long*)((byte*)position + 8) + *(long*)position;
    }

    /// <summary>Forward a character pointer.</summary>
    internal static unsafe sbyte* ForwardCharPointer(sbyte* _Val)
    {
        return _Val;
    }

    /// <summary>Forward a character pointer.</summary>
    internal static unsafe sbyte* ForwardConstCharPointer(sbyte* _Val)
    {
        return _Val;
    }

    /// <summary>Tear down the stream base.</summary>
    internal static unsafe void StringStreamDestroyBase(std.zr* stream)
    {
        std.zr* streamBase = (std.zr*)((byte*)stream + 96);
        iuk(streamBase);
        lzj((std.zo*)streamBase);
    }

    /// <summary>Character at the given offset.</summary>
    internal static unsafe sbyte* StdStringAt(std.it* str, uint _Off)
    {
        return mde((std.lh*)str) + (int)_Off;
    }

    //******************************************************************************
    // CIDrVSSHandler
    //******************************************************************************
    /// <summary>Store the drive list, start VSS and report whether it was created.</summary>
    internal static unsafe bool CIDrVSSHandlerInitInstance(CIDrVSSHandler* handler, ATL.hf* strVSSDriveList)
    {
        // The drive list is stored before start-up so the handler can use it.
        lvm((ATL.hf*)((byte*)handler + 28), strVSSDriveList);
        iuv(handler);
        return ius(handler);
    }

    /// <summary>Cleanup.</summary>
    internal static unsafe void CIDrVSSHandlerExitInstance(CIDrVSSHandler* handler)
    {
    }

    //******************************************************************************
    // CImageContainer
    //******************************************************************************
    /// <summary>Wait until the busy to app image is loaded.</summary>
    internal static unsafe bool CImageContainerWaitForBusyToAppImage(CImageContainer* container)
    {
        // This polls once per second with no time limit, so it blocks forever if the flag at
        // offset 40 never becomes non-zero.
        while (*((byte*)container + 40) == 0)
        {
            Sleep(1000u);
        }
        return true;
    }

    /// <summary>Wait until the empty image is loaded.</summary>
    internal static unsafe bool CImageContainerWaitForEmptyImage(CImageContainer* container)
    {
        // As with the busy image, this blocks until the flag at offset 41 becomes non-zero, with
        // no timeout.
        while (*((byte*)container + 41) == 0)
        {
            Sleep(1000u);
        }
        return true;
    }

    //******************************************************************************
    // Constructors, destructors and small accessors
    //******************************************************************************
    /// <summary>Constructor.</summary>
    internal static unsafe InternetConnection* InternetConnectionCreate(InternetConnection* connection)
    {
        return connection;
    }

    /// <summary>Current value of the global flag.</summary>
    internal static bool IsGlobalFlagSet()
    {
        return dpp;
    }

    /// <summary>Constructor.</summary>
    internal static unsafe CListingFiolderNameThread* CListingFiolderNameThreadCreate(CListingFiolderNameThread* thread)
    {
        return thread;
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void CListingFiolderNameThreadDestroy(CListingFiolderNameThread* thread)
    {
    }

    /// <summary>Number of entries in the map.</summary>
    internal static unsafe int CMapStringToStringGetCount(CMapStringToString* map)
    {
        return *(int*)((byte*)map + 12);
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void CBackUpRestoreMsgSenderThreadDestroy(CBackUpRestoreMsgSenderThread* thread)
    {
        lzr((CWinThread*)thread);
    }

    /// <summary>Thread start-up.</summary>
    internal static unsafe int CBackUpRestoreMsgSenderThreadInitInstance(CBackUpRestoreMsgSenderThread* thread)
    {
        return 1;
    }

    //******************************************************************************
    // MessageData pointer
    //******************************************************************************
    /// <summary>Constructor holding nothing.</summary>
    internal static unsafe std.aab* MessageDataPtrCreate(std.aab* holder)
    {
        *(MessageData**)holder = null;
        return holder;
    }

    /// <summary>Take over the message of another holder.</summary>
    internal static unsafe std.aab* MessageDataPtrAssign(std.aab* holder, std.aab* _Right)
    {
        // The source holder is cleared before the old message is deleted, so assigning a holder to
        // itself leaves it empty.
        MessageData* incoming = *(MessageData**)_Right;
        *(MessageData**)_Right = null;
        // The new pointer is stored before the old message is deleted, so the holder never refers
        // to a freed message.
        MessageData* previous = *(MessageData**)holder;
        *(MessageData**)holder = incoming;
        if (previous != null)
        {
            MessageDataDelete((std.aad*)holder, previous);
        }
        return holder;
    }

    /// <summary>Whether a message is held.</summary>
    internal static unsafe bool MessageDataPtrIsSet(std.aab* holder)
    {
        return *(MessageData**)holder != null;
    }

    /// <summary>Get the held message.</summary>
    internal static unsafe MessageData* MessageDataPtrGet(std.aab* holder)
    {
        return *(MessageData**)holder;
    }

    /// <summary>Access the held message.</summary>
    internal static unsafe MessageData* MessageDataPtrAccess(std.aab* holder)
    {
        return *(MessageData**)holder;
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void MessageDataPtrDestroy(std.aab* holder)
    {
        MessageData* message = *(MessageData**)holder;
        if (message != null)
        {
            MessageDataDelete((std.aad*)holder, message);
        }
    }

    /// <summary>Set up the pair holding nothing.</summary>
    internal static unsafe std.aac* MessageDataPairCreate(std.aac* pair, std._Zero_then_variadic_args_t tag)
    {
        *(MessageData**)pair = null;
        return pair;
    }

    /// <summary>Forward a deleter.</summary>
    internal static unsafe std.aad* ForwardMessageDataDeleter(std.aad* _Arg)
    {
        return _Arg;
    }

    /// <summary>Get the deleter of the pair.</summary>
    internal static unsafe std.aad* MessageDataPairGetDeleter(std.aac* pair)
    {
        return (std.aad*)pair;
    }

    /// <summary>Replace the held message.</summary>
    internal static unsafe void MessageDataPtrReset(std.aab* holder, MessageData* _Ptr)
    {
        // Resetting to the same pointer already held would delete the message it now holds.
        MessageData* previous = *(MessageData**)holder;
        *(MessageData**)holder = _Ptr;
        if (previous != null)
        {
            MessageDataDelete((std.aad*)holder, previous);
        }
    }

    /// <summary>Hand over the held message and forget it.</summary>
    internal static unsafe MessageData* MessageDataPtrRelease(std.aab* holder)
    {
        // After release the caller owns the message and must delete it.
        MessageData* message = *(MessageData**)holder;
        *(MessageData**)holder = null;
        return message;
    }

    /// <summary>Delete a message.</summary>
    internal static unsafe void MessageDataDelete(std.aad* deleter, MessageData* _Ptr)
    {
        if (_Ptr != null)
        {
            // The string at offset 4 is torn down before the 8-byte message block is freed.
            lvl((ATL.hf*)((byte*)_Ptr + 4));
            delete(_Ptr, 8u);
        }
    }

    /// <summary>Destroy a message and free it when asked.</summary>
    internal static unsafe void* MessageDataDeletingDestroy(MessageData* message, uint flags)
    {
        lvl((ATL.hf*)((byte*)message + 4));
        // Bit 1 of the flags decides whether the memory is freed or only the contents are
        // destroyed.
        if ((flags & 1u) != 0u)
        {
            delete(message, 8u);
        }
        return message;
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void MessageDataDestroy(MessageData* message)
    {
        lvl((ATL.hf*)((byte*)message + 4));
    }

    /// <summary>Replace a message pointer and return the old one.</summary>
    internal static unsafe MessageData* ExchangeMessageData(MessageData** _Val, MessageData** _New_val)
    {
        MessageData* old = *_Val;
        *_Val = *_New_val;
        return old;
    }

    /// <summary>Replace a message pointer and return the old one.</summary>
    internal static unsafe MessageData* ExchangeMessageData(MessageData** _Val, void** _New_val)
    {
        MessageData* old = *_Val;
        *_Val = (MessageData*)*_New_val;
        return old;
    }

    //******************************************************************************
    // CMiscWorker
    //******************************************************************************
    /// <summary>Constructor.</summary>
    internal static unsafe CMiscWorker* CMiscWorkerCreate(CMiscWorker* worker)
    {
        return worker;
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void CMiscWorkerDestroy(CMiscWorker* worker)
    {
    }

    /// <summary>Whether either check of the worker succeeds.</summary>
    internal static unsafe bool CMiscWorkerIsActive(CMiscWorker* worker)
    {
        return ixu(worker) || ixv(worker);
    }

    /// <summary>Constructor.</summary>
    internal static unsafe CMiscWorkerThread* CMiscWorkerThreadCreate(CMiscWorkerThread* thread)
    {
        return thread;
    }

    /// <summary>Destructor.</summary>
    internal static unsafe void CMiscWorkerThreadDestroy(CMiscWorkerThread* thread)
    {
    }

    //******************************************************************************
    // MessageData
    //******************************************************************************
    /// <summary>Set the message ID.</summary>
    internal static unsafe void MessageDataSetId(MessageData* message, int id)
    {
        *(int*)message = id;
    }

    /// <summary>Set the message text.</summary>
    internal static unsafe void MessageDataSetMsg(MessageData* message, ATL.hf* msg)
    {
        lvm((ATL.hf*)((byte*)message + 4), msg);
    }
}
