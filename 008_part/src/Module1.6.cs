/*
 * Supplies raw-memory helpers that read and write fields at fixed byte offsets. These cover a
 * growable array of 264-byte Content records with first, last and end pointers at offsets 0, 4 and
 * 8, a byte buffer with the same three-pointer layout, substring and character search, bounded
 * wide-string copying, time-span field arithmetic, and a few process and configuration utilities.
 * Array assignment flows from jwq into jxi. jxi then grows through jys and builds with jyg,
 * copy-assigns over live records with jxt, or destroys surplus records with jwa. Allocation goes
 * through jur and kac, which return null for zero bytes and switch from @new to giq at 4096 bytes.
 * A guard struct (jzj, jzd, jzh, jzi) tracks a run of constructed records so that jzi can destroy
 * them unless jzh has first moved its start up to its end.
 */
#pragma warning disable CS0109

internal partial class Module1
{
    /// <summary>
    /// Zeroes the three 4-byte words of self and ignores the tag and allocator arguments, leaving
    /// an empty first/last/end triple.
    /// </summary>
    internal static unsafe std.aes* jtd(std.aes* self, std._One_then_variadic_args_t tag, std.aer* _Val1)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Returns the offset of the first match of the needle at or after _Start_at, or uint.MaxValue
    /// when there is none. For example, haystack "abcabc" (size 6), needle "ca" (size 2) and start
    /// 1 pass both range checks (1 &lt;= 6 - 2), jtq finds the match at offset 2, and 2 is
    /// returned.
    /// </summary>
    internal static unsafe uint jtf(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size)
    {
        // Checking this first keeps the subtraction in the next test from wrapping around below
        // zero.
        if (_Needle_size <= _Hay_size)
        {
            // Rejects any start position from which the whole needle would no longer fit inside
            // the haystack.
            if (_Start_at <= _Hay_size - _Needle_size)
            {
                // An empty needle matches right at the start position without any search.
                if (_Needle_size == 0UL)
                {
                    return _Start_at;
                }
                else
                {
                    sbyte* _Found;
                    sbyte* _Last1;

                    _Last1 = _Haystack + _Hay_size;
                    // jtq returns _Last1 when the needle is not found, so that pointer serves as
                    // the not-found marker.
                    _Found = jtq(_Haystack + _Start_at, _Last1, _Needle, _Needle_size);
                    if (_Found != _Last1)
                    {
                        // Converts the match pointer back into an offset from the beginning of the
                        // haystack, not from _Start_at.
                        return (uint)(int)((nint)_Found - (nint)_Haystack);
                    }
                    return uint.MaxValue;
                }
            }
            return uint.MaxValue;
        }
        return uint.MaxValue;
    }

    internal static unsafe std.it* jtg(std.it* _Val)
    {
        return _Val;
    }

    internal static unsafe void jth(std.iu* _Left, std.iu* _Right)
    {
    }

    /// <summary>
    /// Reports whether the byte at offset 4 of the sentry is non-zero, read as a one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool jtj(std.aaj.sentry* self)
    {
        return *(byte*)((nint)self + 4) != 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.aer* jst(std.aer* self, std.aer* other)
    {
        return self;
    }

    internal static unsafe std.aer* jto(std.aer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the pointer just past _Count bytes from _First and passes that range to jue. The
    /// allocator argument is not used.
    /// </summary>
    internal static unsafe byte* jtp(byte* _First, uint _Count, std.aer* _Al)
    {
        byte* _Next;

        _Next = _First + (int)_Count;
        jue(_First, _Next);
        return _Next;
    }

    /// <summary>
    /// Forwards to __std_search_1 and returns its result as a signed-byte pointer. jtf relies on it
    /// returning _Last1 when nothing matches.
    /// </summary>
    internal static unsafe sbyte* jtq(sbyte* _First1, sbyte* _Last1, sbyte* _First2, uint _Count2)
    {
        return (sbyte*)__std_search_1(_First1, _Last1, _First2, _Count2);
    }

    internal static unsafe void jtr(byte* _First, byte* _Last, std.aer* _Al)
    {
    }

    internal static unsafe std.aaj* jts(std.aaj* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zeroes the first/last/end words so that the object starts out empty.
    /// </summary>
    internal static unsafe std.aeu* jtu(std.aeu* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Calls jti only when the first 32-bit field is non-zero, so a zero field means there is
    /// nothing to hand over.
    /// </summary>
    internal static unsafe void jtv(std.aev* self)
    {
        uint _Num;

        _Num = *(uint*)self;
        if (_Num != 0UL)
        {
            jti(_Num);
        }
    }

    internal static unsafe std.aer* jtw(std.aeq* self)
    {
        return (std.aer*)self;
    }

    /// <summary>
    /// Requested capacities above the limit from jun (int.MaxValue) call jul before jum sets up the
    /// buffer.
    /// </summary>
    internal static unsafe void jtx(std.aeq* self, uint _Newcapacity)
    {
        uint _Max_size = jun(self);

        if (_Newcapacity > _Max_size)
        {
            jul();
        }

        jum(self, _Newcapacity);
    }

    /// <summary>
    /// Scans at most _Count bytes starting at _First for the byte *_Ch and returns a pointer to the
    /// first match, or null. For example, with "xyz", a count of 3 and 'z', the loop steps twice
    /// and returns _First + 2. A count of 0 returns null without reading any memory.
    /// </summary>
    internal static unsafe sbyte* jub(sbyte* _First, uint _Count, sbyte* _Ch)
    {
        sbyte* _Next = _First;
        uint _Remaining = _Count;
        sbyte _Value = *_Ch;

        if (_Count != 0)
        {
            // When the first byte already matches, the loop is skipped and _First itself is
            // returned.
            if (*_First != _Value)
            {
                do
                {
                    // The check comes before advancing, so the scan stops without reading past the
                    // last of the _Count bytes.
                    if (_Remaining == 1)
                    {
                        return null;
                    }
                    --_Remaining;
                    ++_Next;
                } while (*_Next != _Value);
            }
            return _Next;
        }

        return null;
    }

    internal static unsafe byte* jud(byte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe byte* juf(byte** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Moves the start pointer at offset 0 up to the current end at offset 4 and returns it, so the
    /// range the guard covers becomes empty.
    /// </summary>
    internal static unsafe byte* juh(std.aew* self)
    {
        byte* _Tmp = *(byte**)((nint)self + 4);
        *(byte**)self = _Tmp;
        return _Tmp;
    }

    internal static unsafe void jui(std.aew* self)
    {
    }

    /// <summary>
    /// Initializes a guard whose start and current end both point at _Dest and records the
    /// allocator at offset 8.
    /// </summary>
    internal static unsafe std.aew* juj(std.aew* self, byte* _Dest, std.aer* _Al_)
    {
        *(byte**)self = _Dest;
        *(byte**)((nint)self + 4) = _Dest;
        *(std.aer**)((nint)self + 8) = _Al_;
        return self;
    }

    internal static unsafe std.aer* juk(std.aes* self)
    {
        return (std.aer*)self;
    }

    /// <summary>
    /// Sets the first and last pointers to the new block (size zero) and the end pointer to
    /// _Newcapacity bytes past it. Any pointer stored here before is overwritten.
    /// </summary>
    internal static unsafe void jum(std.aeq* self, uint _Newcapacity)
    {
        byte* _New_ptr = jur((std.aer*)self, _Newcapacity);

        *(byte**)self = _New_ptr;
        *(byte**)((nint)self + 4) = _New_ptr;
        *(byte**)((nint)self + 8) = _New_ptr + _Newcapacity;
    }

    /// <summary>
    /// The byte buffer's size limit is int.MaxValue.
    /// </summary>
    internal static unsafe uint jun(std.aeq* self)
    {
        return 2147483647U;
    }

    /// <summary>
    /// Dereferences the count and allocates that many bytes through jur.
    /// </summary>
    internal static unsafe byte* jup(std.aer* _Al, uint* _Count)
    {
        return jur(_Al, *_Count);
    }

    /// <summary>
    /// The allocator reports the full uint range as its maximum.
    /// </summary>
    internal static unsafe uint juq(std.aer* allocator)
    {
        return 4294967295U;
    }

    internal static unsafe std.aer* mep(std.aeq* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe std.aer* meq(std.aes* self)
    {
        return (std.aer*)self;
    }

    internal static unsafe byte* jur(std.aer* self, uint _Count)
    {
        void* _Ptr;

        if (_Count == 0UL)
        {
            _Ptr = null;
        }
        else if (_Count >= 4096UL)
        {
            _Ptr = giq(_Count);
        }
        else
        {
            _Ptr = @new(_Count);
        }
        return (byte*)_Ptr;
    }

    internal static unsafe std.it* jut(std.it* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void jux(ISyncWebSocket* self)
    {
    }

    /// <summary>
    /// The Content array sits at offset 168 of the DeviceJson object, and content is copy-assigned
    /// into it through jwq.
    /// </summary>
    internal static unsafe void jvd(DeviceJson* self, std.aak* content)
    {
        jwq((std.aak*)((nint)self + 168), content);
    }

    /// <summary>
    /// Clears the Content array at offset 168 only when it holds at least one 264-byte record. The
    /// count is (last − first) / 264, for example 528 bytes of difference giving 2.
    /// </summary>
    internal static unsafe void jve(DeviceJson* self)
    {
        std.aar* devices;
        std.aak* _Svector;

        _Svector = (std.aak*)((nint)self + 168);
        devices = (std.aar*)_Svector;
        if ((uint)(((uint)*(int*)((nint)devices + 4) - (uint)*(int*)devices) / 264UL) > 0UL)
        {
            jwp(_Svector);
        }
    }

    /// <summary>
    /// Stores the socket pointer as the first word of the object, and jvx does the same for its own
    /// type.
    /// </summary>
    internal static unsafe fe.__l2.afi* jvp(fe.__l2.afi* self, CSyncWebSocket* _This)
    {
        *(CSyncWebSocket**)self = _This;
        return self;
    }

    internal static unsafe fd.__l2.afo* jvx(fd.__l2.afo* self, CSyncWebSocket* _This)
    {
        *(CSyncWebSocket**)self = _This;
        return self;
    }

    /// <summary>
    /// Forwards the message and flag to jwu together with the object that starts 8 bytes into the
    /// socket.
    /// </summary>
    internal static unsafe void jvy(CSyncWebSocket* self, std.it* message, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bFounderRespond)
    {
        jwu((std.ir*)((nint)self + 8), message, bFounderRespond);
    }

    /// <summary>
    /// Hands the callable, socket, message and flag to jvq to be stored in self, then returns self
    /// so the call can be chained.
    /// </summary>
    internal static unsafe std.afj* jwg(std.afj* self, c.afp* _Func, CSyncWebSocket** socketArg, std.afq* messageArg, bool* flagArg)
    {
        jvq(self, _Func, socketArg, messageArg, flagArg);
        return self;
    }

    /// <summary>
    /// Passes the int at offset 4 of the callback, together with the message, to jwk.
    /// </summary>
    internal static unsafe void jwj(easywsclient.fk.__l2._Callback* self, std.it* message)
    {
        jwk(*(int*)((nint)self + 4), message);
    }

    /// <summary>
    /// Stores a begin/end pair of Content pointers, the first at offset 0 and the second at offset
    /// 4.
    /// </summary>
    internal static unsafe std.aff* jwl(std.aff* self, Content* _First_arg, Content* _Last_arg)
    {
        *(Content**)self = _First_arg;
        *(Content**)((nint)self + 4) = _Last_arg;
        return self;
    }

    /// <summary>
    /// Gives the number of live records as the byte distance from first to last divided by the
    /// 264-byte record size.
    /// </summary>
    internal static unsafe uint jwm(std.aak* self)
    {
        return (uint)(((uint)*(int*)((nint)self + 4) - (uint)*(int*)self) / 264UL);
    }

    internal static unsafe Content* jwn(std.aak* self)
    {
        return *(Content**)((nint)self + 4);
    }

    internal static unsafe Content* jwo(std.aak* self)
    {
        return *(Content**)self;
    }

    /// <summary>
    /// Destroys every record from first to last in order with jwa, then sets last back to first.
    /// Capacity and the end pointer are left unchanged, and an empty array is not touched.
    /// </summary>
    internal static unsafe void jwp(std.aak* self)
    {
        Content* _First;
        Content* _Oldlast;
        Content* _Last;

        _First = *(Content**)self;
        _Last = *(Content**)((nint)self + 4);
        if (_First != _Last)
        {
            _Oldlast = _Last;
            _Last = _First;
            if (_Last != _Oldlast)
            {
                do
                {
                    jwa(_Last);
                    _Last = _Last + 1;
                } while (_Last != _Oldlast);
            }
            *(Content**)((nint)self + 4) = *(Content**)self;
        }
    }

    /// <summary>
    /// Copy-assigns the _Right array into self. Self-assignment returns at once, because jxi would
    /// otherwise overwrite and destroy the very records it is reading from.
    /// </summary>
    internal static unsafe std.aak* jwq(std.aak* self, std.aak* _Right)
    {
        Content* _First;

        if ((nint)self == (nint)_Right)
        {
            return self;
        }
        _First = *(Content**)_Right;
        // The source length in records is (last − first) / 264, and jxi receives it along with the
        // source's first pointer.
        jxi(self, _First, (uint)(((uint)*(int*)((nint)_Right + 4) - (uint)_First) / 264UL));
        return self;
    }

    internal static unsafe void jwr(std.aak* self)
    {
        jxr(self);
    }

    /// <summary>
    /// Nulls all three pointers, which is the empty state the size and capacity arithmetic expects
    /// (0 − 0 = 0 records).
    /// </summary>
    internal static unsafe std.aak* jws(std.aak* self)
    {
        *(Content**)self = (Content*)null;
        *(Content**)((nint)self + 4) = (Content*)null;
        *(Content**)((nint)self + 8) = (Content*)null;
        return self;
    }

    internal static unsafe std.aan* jwt(std.aan* self)
    {
        return self;
    }

    /// <summary>
    /// Only the int at offset 36 is set to zero, and the rest of the object is left as it was.
    /// </summary>
    internal static unsafe std.hx* jww(std.hx* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    internal static unsafe c.afp* jwy(c.afp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CSyncWebSocket** jwz(CSyncWebSocket** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.afq* jxa(std.afq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* jxb(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.afr* jxd(std.afr* self, std.it* value)
    {
        *(std.it**)self = value;
        return self;
    }

    internal static unsafe Content* jxe(Content* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Destroys each record in [_First, _Last) in ascending order. The allocator argument is not
    /// used, and an empty range does nothing.
    /// </summary>
    internal static unsafe void jxf(Content* _First, Content* _Last, std.aan* _Al)
    {
        if (_First != _Last)
        {
            do
            {
                jwa(_First);
                _First = _First + 1;
            } while (_First != _Last);
        }
    }

    internal static unsafe std.aak* jxg(std.aak* _Val)
    {
        return _Val;
    }

    internal static unsafe void jxh(std.aan* _Left, std.aan* _Right)
    {
    }

    /// <summary>
    /// Makes the array hold _Newsize records copied from _First, and chooses one of three cases by
    /// comparing the new size with the capacity and the current size.
    /// </summary>
    internal static unsafe void jxi(std.aak* self, Content* _First, uint _Newsize)
    {
        Content* _Cur;
        Content* _Old_first = *(Content**)self;
        Content* _Last;
        uint _Oldsize;
        Content* _Ptr;
        uint _Count;
        Content* _Ptr0;
        Content* _OldLast;
        Content* _Ptr4;
        Content* _Ptr1;

        // Capacity in records is (end − first) / 264. When the new size exceeds it, jys is called,
        // and the first pointer is read again before jyg constructs all _Newsize records at the
        // new start.
        if (_Newsize > (uint)(((int)*(int*)((nint)self + 8) - (int)_Old_first) / 264L))
        {
            jys(self, _Newsize);
            _Old_first = *(Content**)self;
            *(Content**)((nint)self + 4) = jyg(_First, _Newsize, _Old_first, (std.aan*)self);
        }
        else
        {
            _Last = *(Content**)((nint)self + 4);
            // With the capacity sufficient, the current live count decides between the second and
            // third cases.
            _Oldsize = (uint)(((int)_Last - (int)_Old_first) / 264L);
            if (_Newsize > _Oldsize)
            {
                // Second case, for example a size of 2 going to 5: the 2 live records are
                // copy-assigned with jxt, and _First advances alongside them.
                _Cur = _Old_first;
                if (_Cur != _Last)
                {
                    do
                    {
                        jxt(_Cur, _First);
                        _Cur = _Cur + 1;
                        _First = _First + 1;
                    } while (_Cur != *(Content**)((nint)self + 4));
                }
                _Old_first = *(Content**)((nint)self + 4);
                *(Content**)((nint)self + 4) = jyg(_First, _Newsize - _Oldsize, _Old_first, (std.aan*)self);
            }
            else
            {
                // Third case, for example a size of 5 going to 2: the first 2 records are
                // copy-assigned, and _Ptr0 marks where the surplus begins.
                _Ptr0 = _Old_first + (int)_Newsize;
                _Ptr1 = _Old_first;
                _Ptr = _First;
                _Count = _Newsize;
                if (_Newsize != 0UL)
                {
                    do
                    {
                        jxt(_Ptr1, _Ptr);
                        _Ptr1 = _Ptr1 + 1;
                        _Ptr = _Ptr + 1;
                        --_Count;
                    } while (_Count != 0);
                }
                _OldLast = *(Content**)((nint)self + 4);
                _Ptr4 = _Ptr0;
                // Records 2 through 4 are destroyed with jwa before last is moved back to _Ptr0,
                // so no live record is left beyond the new end.
                if (_Ptr0 != _OldLast)
                {
                    do
                    {
                        jwa(_Ptr4);
                        _Ptr4 = _Ptr4 + 1;
                    } while (_Ptr4 != _OldLast);
                }
                *(Content**)((nint)self + 4) = _Ptr0;
            }
        }
    }

    /// <summary>
    /// Zeroes the three words of the array triple. Both overloads, with one-argument and
    /// zero-argument tags, produce the same empty state.
    /// </summary>
    internal static unsafe std.aao* jxj(std.aao* self, std._One_then_variadic_args_t tag, std.aan* _Val1)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe std.aao* jxl(std.aao* self, std._Zero_then_variadic_args_t tag)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe c.afp* jxm(std.afk* self)
    {
        return (c.afp*)self;
    }

    /// <summary>
    /// Gives the record count of the begin/end pair from the byte distance divided by 264.
    /// </summary>
    internal static unsafe uint jxn(std.aff* self)
    {
        return (uint)(((uint)*(int*)((nint)self + 4) - (uint)*(int*)self) / 264UL);
    }

    internal static unsafe Content* jxo(std.aff* self)
    {
        return *(Content**)((nint)self + 4);
    }

    internal static unsafe Content* jxp(std.aff* self)
    {
        return *(Content**)self;
    }

    internal static unsafe std.aan* jxq(std.aak* self)
    {
        return (std.aan*)self;
    }

    internal static unsafe std.aan* mer(std.aak* self)
    {
        return (std.aan*)self;
    }

    /// <summary>
    /// Casts both objects and passes them to jyu.
    /// </summary>
    internal static unsafe void jxs(std.hx* self, std.hx* _Right)
    {
        jyu((std.ir*)self, (std.ir*)_Right);
    }

    /// <summary>
    /// Copy-assigns a 264-byte Content record as eleven members spaced 24 bytes apart (offsets 0 to
    /// 240), each one through mee.
    /// </summary>
    internal static unsafe Content* jxt(Content* self, Content* source)
    {
        mee((std.it*)self, (std.it*)source);
        mee((std.it*)((nint)self + 24), (std.it*)((nint)source + 24));
        mee((std.it*)((nint)self + 48), (std.it*)((nint)source + 48));
        mee((std.it*)((nint)self + 72), (std.it*)((nint)source + 72));
        mee((std.it*)((nint)self + 96), (std.it*)((nint)source + 96));
        mee((std.it*)((nint)self + 120), (std.it*)((nint)source + 120));
        mee((std.it*)((nint)self + 144), (std.it*)((nint)source + 144));
        mee((std.it*)((nint)self + 168), (std.it*)((nint)source + 168));
        mee((std.it*)((nint)self + 192), (std.it*)((nint)source + 192));
        mee((std.it*)((nint)self + 216), (std.it*)((nint)source + 216));
        mee((std.it*)((nint)self + 240), (std.it*)((nint)source + 240));
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.aan* jwt(std.aan* self, std.aan* other)
    {
        return self;
    }

    /// <summary>
    /// The tuple's members are read by offset: the flag at offset 0, the member returned by jxx at
    /// offset 1, and the socket pointer at offset 4.
    /// </summary>
    internal static unsafe CSyncWebSocket** jxu(std.afl* _Tuple)
    {
        return (CSyncWebSocket**)((nint)_Tuple + 4);
    }

    internal static unsafe std.afr* jxv(std.afr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CSyncWebSocket** jxw(CSyncWebSocket** _Tid, std.afr* _Ut)
    {
        return _Tid;
    }

    internal static unsafe std.afq* jxx(std.afl* _Tuple)
    {
        return (std.afq*)((nint)_Tuple + 1);
    }

    /// <summary>
    /// Ignores _Tid and returns the pointer stored in the first word of _Ut.
    /// </summary>
    internal static unsafe std.it* jxy(std.afq* _Tid, std.afr* _Ut)
    {
        return *(std.it**)_Ut;
    }

    internal static unsafe bool* jxz(std.afl* _Tuple)
    {
        return (bool*)_Tuple;
    }

    internal static unsafe bool* jya(bool* _Tid, std.afr* _Ut)
    {
        return _Tid;
    }

    internal static unsafe std.afr* jyc(std.afr* self, std.it* _This_arg)
    {
        *(std.it**)self = _This_arg;
        return self;
    }

    internal static unsafe Content* jyd(Content* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Destroys the record with jwa without freeing its memory. The allocator is not used.
    /// </summary>
    internal static unsafe void jye(std.aan* allocator, Content* _Ptr)
    {
        jwa(_Ptr);
    }

    internal static unsafe Content** jyf(Content** _Arg)
    {
        return _Arg;
    }

    internal static unsafe Content* jyh(Content** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Copy-assigns _Count consecutive records from _First onto _Dest and returns the pointer just
    /// past the last destination. The fixed byte difference between the two ranges finds each
    /// source record, so for example a source 528 bytes after the destination reads record k + 2
    /// for destination k.
    /// </summary>
    internal static unsafe Content* jyi(Content* _First, uint _Count, Content* _Dest)
    {
        Content* _Next;

        if (_Count != 0UL)
        {
            _Next = _First;
            nint diff = (nint)_Next - (nint)_Dest;
            do
            {
                jxt(_Dest, (Content*)((nint)diff + (nint)_Dest));
                _Dest = _Dest + 1;
                --_Count;
            } while (_Count != 0);
        }
        return _Dest;
    }

    internal static unsafe std.aan* jyj(std.aan* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Content** jyk(Content** _Arg)
    {
        return _Arg;
    }

    internal static unsafe Content* jym(Content** _It)
    {
        return *_It;
    }

    internal static unsafe std.aan* jyo(std.aao* self)
    {
        return (std.aan*)self;
    }

    internal static unsafe std.aan* mes(std.aao* self)
    {
        return (std.aan*)self;
    }

    /// <summary>
    /// Zeroes the first/last/end words so the object starts out empty.
    /// </summary>
    internal static unsafe std.aar* jyp(std.aar* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Passes the first field to jxr only when it is non-zero.
    /// </summary>
    internal static unsafe void jyq(std.afs* self)
    {
        uint _Num;

        _Num = *(uint*)self;
        if (_Num != 0UL)
        {
            jxr(_Num);
        }
    }

    /// <summary>
    /// Capacities above 16268815 call jzk before jzl sets up the buffer.
    /// </summary>
    internal static unsafe void jyr(std.aak* self, uint _Newcapacity)
    {
        uint _Max_size = jzn(self);

        if (_Newcapacity > _Max_size)
        {
            jzk();
        }
        jzl(self, _Newcapacity);
    }

    /// <summary>
    /// Destroys the record, and frees its 264 bytes as well only when bit 0 of flags is set. The
    /// same pointer is returned either way.
    /// </summary>
    internal static unsafe void* jyw(Content* self, uint flags)
    {
        jwa(self);
        if ((flags & 1) != 0)
        {
            delete(self, 264U);
        }
        return self;
    }

    internal static unsafe CSyncWebSocket** jyx(CSyncWebSocket** _Tid, std.afr* unused)
    {
        return _Tid;
    }

    internal static unsafe std.it* jyy(std.afq* unused, std.afr* _Ut)
    {
        return *(std.it**)_Ut;
    }

    internal static unsafe bool* jyz(bool* _Tid, std.afr* unused)
    {
        return _Tid;
    }

    /// <summary>
    /// Builds the tuple from the flag value at offset 0 and the socket pointer value at offset 4.
    /// The message argument is not stored.
    /// </summary>
    internal static unsafe std.afl* jzb(std.afl* self, CSyncWebSocket** _This_arg, std.afq* messageArg, bool* flagArg)
    {
        *(bool*)self = *flagArg;
        *(CSyncWebSocket**)((nint)self + 4) = *_This_arg;
        return self;
    }

    internal static unsafe std.afr* jzc(std.afr* self, std._Exact_args_t tag, std.it* _This_arg)
    {
        *(std.it**)self = _This_arg;
        return self;
    }

    /// <summary>
    /// Constructs a copy of value at the guard's current end and then advances the end by one
    /// record. The advance happens after jck returns, so the guard never covers a record that was
    /// not built. jzf behaves the same way.
    /// </summary>
    internal static unsafe void jzd(std.aas* self, Content* value)
    {
        jck(*(Content**)((nint)self + 4), value);
        *(Content**)((nint)self + 4) = *(Content**)((nint)self + 4) + 1;
    }

    internal static unsafe Content** jze(Content** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void jzf(std.aas* self, Content* value)
    {
        jck(*(Content**)((nint)self + 4), value);
        *(Content**)((nint)self + 4) = *(Content**)((nint)self + 4) + 1;
    }

    internal static unsafe std.ir* jzg(std.ir* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Commits the constructed run by moving the start up to the end, so a later jzi call destroys
    /// nothing.
    /// </summary>
    internal static unsafe Content* jzh(std.aas* self)
    {
        Content* tmp = *(Content**)((nint)self + 4);

        *(Content**)self = tmp;
        return tmp;
    }

    /// <summary>
    /// Destroys every record from the guard's start to its current end, which covers only records
    /// built after the last jzh call.
    /// </summary>
    internal static unsafe void jzi(std.aas* self)
    {
        Content* _ptr;
        Content* _last;

        _ptr = *(Content**)self;
        _last = *(Content**)((nint)self + 4);
        if (_ptr != _last)
        {
            do
            {
                jwa(_ptr);
                _ptr = _ptr + 1;
            } while (_ptr != _last);
        }
    }

    /// <summary>
    /// Initializes a guard with start and end both at _Dest, covering nothing, and keeps the
    /// allocator at offset 8.
    /// </summary>
    internal static unsafe std.aas* jzj(std.aas* self, Content* _Dest, std.aan* _Al_)
    {
        *(Content**)self = _Dest;
        *(Content**)((nint)self + 4) = _Dest;
        *(std.aan**)((nint)self + 8) = _Al_;
        return self;
    }

    /// <summary>
    /// Allocates room for _Newcapacity records through kac and sets first and last to the block,
    /// with end _Newcapacity records (not bytes) past it.
    /// </summary>
    internal static unsafe void jzl(std.aak* self, uint _Newcapacity)
    {
        Content* _New_ptr = kac((std.aan*)self, _Newcapacity);

        *(Content**)self = _New_ptr;
        *(Content**)((nint)self + 4) = _New_ptr;
        *(Content**)((nint)self + 8) = _New_ptr + (int)_Newcapacity;
    }

    /// <summary>
    /// Picks a new capacity by growing by half. Here _Size is the current capacity, read from the
    /// end pointer rather than the last pointer. For a capacity of 10, 10 + 5 = 15 is returned, or
    /// _Newsize if that is larger, for example 20. When adding half would pass the limit of
    /// 16268815, the limit itself is returned.
    /// </summary>
    internal static unsafe uint jzm(std.aak* self, uint _Newsize)
    {
        Content* _First = *(Content**)self;
        uint _Size = (uint)(((uint)*(int*)((nint)self + 8) - (uint)_First) / 264UL);
        uint _Max_size;
        uint _Newcapacity;
        uint _Geometric;

        _Max_size = jzn(self);
        _Geometric = _Size >> 1;
        if (_Size > _Max_size - _Geometric)
        {
            return _Max_size;
        }
        else
        {
            _Newcapacity = _Geometric + _Size;
            {
                uint _A_0 = _Newcapacity;
                uint _B_0 = _Newsize;

                return _A_0 >= _B_0 ? _A_0 : _B_0;
            }
        }
    }

    /// <summary>
    /// 16268815 is the largest count whose size in bytes (count × 264 = 4294967160) still fits in a
    /// uint.
    /// </summary>
    internal static unsafe uint jzn(std.aak* self)
    {
        return 16268815U;
    }

    internal static unsafe std.it* jzp(std.afr* _Tuple)
    {
        return *(std.it**)_Tuple;
    }

    internal static unsafe std.afl* jzq(std.afl* self, std._Exact_args_t tag, CSyncWebSocket** _This_arg, std.afq* messageArg, bool* flagArg)
    {
        *(bool*)self = *flagArg;
        *(CSyncWebSocket**)((nint)self + 4) = *_This_arg;
        return self;
    }

    internal static unsafe std.afw* jzr(std.afw* self, std._Exact_args_t tag)
    {
        return self;
    }

    internal static unsafe std.afx* jzs(std.afx* self, std.it* _Arg)
    {
        *(std.it**)self = _Arg;
        return self;
    }

    internal static unsafe Content* jzt(Content* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void jzu(std.aan* allocator, Content* _Ptr, Content* value)
    {
        jck(_Ptr, value);
    }

    internal static unsafe Content* jzv(Content* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void jzw(std.aan* allocator, Content* _Ptr, Content* value)
    {
        jck(_Ptr, value);
    }

    internal static unsafe Content* jzx(std.aan* _Al, uint* _Count)
    {
        return kac(_Al, *_Count);
    }

    internal static unsafe uint jzy(std.aan* allocator)
    {
        return 16268815U;
    }

    /// <summary>
    /// Gives the capacity in records, which is (end − first) / 264, as opposed to the live count
    /// that jwm computes from last.
    /// </summary>
    internal static unsafe uint jzz(std.aak* self)
    {
        return (uint)(((uint)*(int*)((nint)self + 8) - (uint)*(int*)self) / 264UL);
    }

    /// <summary>
    /// Stores only the flag value, and ignores the other member.
    /// </summary>
    internal static unsafe std.afm* kaa(std.afm* self, std._Exact_args_t tag, std.afq* _This_arg, bool* flagArg)
    {
        *(bool*)self = *flagArg;
        return self;
    }

    internal static unsafe std.afy* kab(std.afy* self, CSyncWebSocket** _Arg)
    {
        *(CSyncWebSocket**)self = *_Arg;
        return self;
    }

    internal static unsafe Content* kac(std.aan* self, uint _Count)
    {
        if (_Count > 16268815UL)
        {
            gip();
        }

        uint _Bytes = _Count * 264U;
        void* _Ptr;

        if (_Bytes == 0UL)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096UL)
        {
            _Ptr = giq(_Bytes);
        }
        else
        {
            _Ptr = @new(_Bytes);
        }
        return (Content*)_Ptr;
    }

    internal static unsafe std.afn* kad(std.afn* self, std._Exact_args_t tag, bool* _This_arg)
    {
        *(bool*)self = *_This_arg;
        return self;
    }

    internal static unsafe std.afz* kae(std.afz* self, std.afq* _Arg)
    {
        return self;
    }

    /// <summary>
    /// Converts a record count into bytes, for example 2 → 528, and applies the same limit check as
    /// kac before multiplying.
    /// </summary>
    internal static uint kaf(uint _Count)
    {
        if (_Count > 16268815UL)
        {
            gip();
        }
        return _Count * 264U;
    }

    internal static unsafe std.aga* kag(std.aga* self, bool* _Arg)
    {
        *(bool*)self = *_Arg;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.afw* kah(std.afw* self, std.afw* other)
    {
        return self;
    }

    internal static unsafe void* @new(uint size, void* _Where, ce.__clr_placement_new_t placement)
    {
        return _Where;
    }

    /// <summary>
    /// Always returns a null pointer, and self is not read.
    /// </summary>
    internal static unsafe ATL.hf* kaq(COLWASSLClient* self)
    {
        ATL.hf* strSystemDir = null;

        return strSystemDir;
    }

    /// <summary>
    /// Copies the queue pointer into offset 88 of the client only when it is non-null, so passing
    /// null leaves the previous queue in place.
    /// </summary>
    internal static unsafe void kar(COLWASSLClient* self, COLWADataQueue** pQueue)
    {
        COLWADataQueue* q = *pQueue;
        if (q != null)
        {
            *(COLWADataQueue**)((nint)self + 88) = q;
        }
    }

    /// <summary>
    /// Passes the user name and UID to lvm for the string slots at offsets 4 and 8.
    /// </summary>
    internal static unsafe void kas(COLWASSLClient* self, ATL.hf* strUserName, ATL.hf* strUID)
    {
        lvm((ATL.hf*)((nint)self + 4), strUserName);
        lvm((ATL.hf*)((nint)self + 8), strUID);
    }

    internal static unsafe void delete(void* ptr, void* place, et.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, et.__clr_placement_new_t placement)
    {
        return _Where;
    }

    /// <summary>
    /// Returns 0 when cchDest is between 1 and cchMax, and a negative error code when it is zero or
    /// above cchMax. pszDest is not examined.
    /// </summary>
    internal static unsafe int kau(char* pszDest, uint cchDest, uint cchMax)
    {
        int hr = 0;
        if (cchDest == 0 || (cchDest > cchMax))
        {
            hr = unchecked((int)0x80070057);
        }
        return hr;
    }

    /// <summary>
    /// Copies at most cchToCopy characters, stopping at the source's terminator or when the
    /// destination runs out, then writes a terminator and reports the copied length. cchDest must
    /// be non-zero (kau rejects zero), because the fill-up branch steps back one position.
    /// </summary>
    internal static unsafe int kav(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint cchNewDestLength = 0;
        int hr = 0;

        if (cchDest != 0)
        {
            while (cchToCopy > 0)
            {
                if (*pszSrc == '\0')
                {
                    break;
                }
                else
                {
                    *pszDest = *pszSrc;
                }
                ++pszDest;
                ++pszSrc;
                --cchDest;
                --cchToCopy;

                ++cchNewDestLength;

                if (cchDest == 0)
                {
                    break;
                }
            }
        }

        // When the destination filled up, the last copied character is given up for the
        // terminator. For example, cchDest 4 and source "abcdef" copy "abcd", step back, write
        // '\0' over 'd', and report a length of 3 with the error code.
        if ((cchDest == 0))
        {
            pszDest--;
            cchNewDestLength--;
            hr = unchecked((int)0x8007007A);
        }

        *pszDest = '\0';
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = cchNewDestLength;
        }
        return hr;
    }

    internal static unsafe COLWAUtils* kba(COLWAUtils* self)
    {
        return self;
    }

    internal static unsafe void kbb(COLWAUtils* self)
    {
    }

    /// <summary>
    /// Returns the bandwidth file path with its first ':' removed and backslashes turned into
    /// slashes, for example "C:\a\b.txt" → "C/a/b.txt". A path with no ':' gives IndexOf −1, and
    /// string.Remove throws for that.
    /// </summary>
    internal static unsafe string kbo(COLWAUtils* self)
    {
        string backupBandWithFilePath = Sync.PathEngine.GetBackupBandWidthFilePath(CUserInfo.SyncConfigPath);
        int num = backupBandWithFilePath.IndexOf(':');
        backupBandWithFilePath = backupBandWithFilePath.Remove(num, 1);
        return backupBandWithFilePath.Replace('\\', '/');
    }

    /// <summary>
    /// Passes the bandwidth file path to gnk along with gmr()'s result, and a value of "-1" while
    /// paused or else the configured upload bandwidth limit.
    /// </summary>
    internal static unsafe void kbp([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isPaused)
    {
        string text = Sync.PathEngine.GetBackupBandWidthFilePath(CUserInfo.SyncConfigPath);
        string value = string.Empty;

        if (isPaused)
        {
            value = "-1";
        }
        else
        {
            value = Sync.UserSettingsReaderWriter.GetConfigurationValue(CUserInfo.SyncAppDataFilePath, Sync.ConfigurationKey.UPLOAD_BANDWIDTH_LIMIT);
        }

        gnk(gmr(), text, value);
    }

    /// <summary>
    /// Splits the name on backslashes and visits every segment except the last one. The result of
    /// the IsNullOrEmpty check is discarded.
    /// </summary>
    internal static unsafe void kbq(COLWAUtils* self, string fileName)
    {
        int i;
        string[] array = fileName.Split(new char[]
        {
                '\\'
        });
        for (i = 0; i < array.Length - 1; i++)
        {
            string.IsNullOrEmpty(array[i]);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool kbv(COLWAUtils* self, sbyte** strProxyServer, sbyte** strProxyPort, sbyte** strProxyUsername, sbyte** strProxyPwd)
    {
        return false;
    }

    /// <summary>
    /// Looks up the process's parent ID through a WMI win32_process query keyed by its ID. Any
    /// exception, for example when the process has already exited, produces 0.
    /// </summary>
    internal static unsafe int kbx(COLWAUtils* self, System.Diagnostics.Process p)
    {
        int result = 0;

        try
        {
            System.Management.ManagementObject managementObject = new System.Management.ManagementObject("win32_process.handle='" + p.Id + "'");
            managementObject.Get();
            result = System.Convert.ToInt32(managementObject["ParentProcessId"]);
        }
        catch (System.Exception)
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Walks the process tree below parent: every process in plist whose parent ID equals parent.Id
    /// is visited recursively before parent itself is added. Descendants therefore appear in output
    /// before their ancestors. For example, A → B → C yields C, B, A.
    /// </summary>
    internal static unsafe void kby(COLWAUtils* self, System.Diagnostics.Process[] plist, System.Diagnostics.Process parent, System.Collections.Generic.List<System.Diagnostics.Process> output, int indent)
    {
        int j;

        for (j = 0; j < plist.Length; j++)
        {
            System.Diagnostics.Process process = plist[j];
            if (kbx(self, process) == parent.Id)
            {
                kby(self, plist, process, output, indent + 1);
            }
        }
        output.Add(parent);
    }

    internal static unsafe uint kbz(void* lpParam)
    {
        return 1;
    }

    internal static unsafe void delete(void* ptr, void* place, bc.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, bc.__clr_placement_new_t placement)
    {
        return _Where;
    }

    /// <summary>
    /// Closes the handle only when it is non-null, then always goes on to kcs.
    /// </summary>
    internal static unsafe void kcr(COperationLog* self, void* hHandle)
    {
        if (hHandle != null)
        {
            CloseHandle(hHandle);
        }
        kcs(self);
    }

    /// <summary>
    /// Returns the raw 64-bit count. The accessors below treat it as seconds, splitting it with 60,
    /// 3600 and 86400.
    /// </summary>
    internal static unsafe long kcy(ATL.CTimeSpan* self)
    {
        return *(long*)self;
    }

    /// <summary>
    /// Seconds within the minute (time mod 60). For 3725, 3725 − 62 × 60 = 5.
    /// </summary>
    internal static unsafe int kcz(ATL.CTimeSpan* self)
    {
        long time = *(long*)self;
        return (int)(time - time / 60L * 60L);
    }

    internal static unsafe long kda(ATL.CTimeSpan* self)
    {
        return *(long*)self / 60L;
    }

    /// <summary>
    /// Minutes within the hour. For 3725, 62 − 1 × 60 = 2.
    /// </summary>
    internal static unsafe int kdb(ATL.CTimeSpan* self)
    {
        long time = *(long*)self;
        return (int)(time / 60L - time / 3600L * 60L);
    }

    internal static unsafe long kdc(ATL.CTimeSpan* self)
    {
        return *(long*)self / 3600L;
    }

    /// <summary>
    /// Hours within the day. For 3725, 1 − 0 × 24 = 1.
    /// </summary>
    internal static unsafe int kdd(ATL.CTimeSpan* self)
    {
        long time = *(long*)self;
        return (int)(time / 3600L - time / 86400L * 24L);
    }

    /// <summary>
    /// Whole days. For 3725 this is 0, and for 90000 it is 1.
    /// </summary>
    internal static unsafe long kde(ATL.CTimeSpan* self)
    {
        return *(long*)self / 86400L;
    }

    internal static unsafe ATL.CTimeSpan* kdf(ATL.CTimeSpan* self, long time)
    {
        *(long*)self = time;
        return self;
    }

    internal static unsafe void delete(void* ptr, void* place, dl.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, dl.__clr_placement_new_t placement)
    {
        return _Where;
    }

    internal static unsafe void delete(void* ptr, void* place, ed.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, ed.__clr_placement_new_t placement)
    {
        return _Where;
    }

    internal static unsafe CQuotaThread* ker(CQuotaThread* self)
    {
        return self;
    }

    internal static unsafe void kes(CQuotaThread* self)
    {
    }

    /// <summary>
    /// Clears both flag bytes, offsets 0 and 1, so kfc waits until the byte at offset 1 is set.
    /// </summary>
    internal static unsafe CRBinThreadSynchronization* kew(CRBinThreadSynchronization* self)
    {
        *(bool*)self = false;
        *(bool*)((nint)self + 1) = false;
        return self;
    }

    internal static unsafe void kex(CRBinThreadSynchronization* self)
    {
    }

    /// <summary>
    /// Blocks by polling once a second until the byte at offset 1 becomes true. It returns true and
    /// has no timeout, so a flag that is never set keeps the caller waiting.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool kfc(CRBinThreadSynchronization* self)
    {
        if (*(bool*)((nint)self + 1) == false)
        {
            do
            {
                Sleep(1000);
            } while (*(bool*)((nint)self + 1) == false);
        }
        return true;
    }

    internal static unsafe void delete(void* ptr, void* place, dg.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, dg.__clr_placement_new_t placement)
    {
        return _Where;
    }

    internal static unsafe void delete(void* ptr, void* place, cm.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, cm.__clr_placement_new_t placement)
    {
        return _Where;
    }

    internal static unsafe CRecycleBinManager* kfn(CRecycleBinManager* self)
    {
        return self;
    }

    internal static unsafe void kfo(CRecycleBinManager* self)
    {
    }

    internal static unsafe void delete(void* ptr, void* place, i.__clr_placement_new_t placement)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where, i.__clr_placement_new_t placement)
    {
        return _Where;
    }
}
