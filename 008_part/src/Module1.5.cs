internal partial class Module1 {
	/// <summary>
	/// Starts the sender's worker thread at most once. The byte at offset 20 is a started flag that
	/// is set only at the end, so later calls do nothing. The new thread object's pointer is stored
	/// at offset 16 as a 32-bit value before lzv is called on it with all-zero arguments.
	/// </summary>
	internal static unsafe void iyp(CBackUpRestoreMsgSender* self) {
		if (*(byte*)((nint)self + 20) == 0) {
			CBackUpRestoreMsgSenderThread* thread;
			CBackUpRestoreMsgSenderThread* memory;
			// Only raw storage is obtained here; iww builds the object in it. A null result skips
			// construction and leaves thread null.
			memory = (CBackUpRestoreMsgSenderThread*)@new(72u);
			bool constructed;
			// Stays false until iww returns. If iww throws, the finally block sees false and hands
			// the raw block to ggk, so the 72 bytes are released; on success the block belongs to
			// the constructed object.
			constructed = false;
			try {
				if (memory != null) {
					thread = iww(memory, self);
				} else {
					thread = null;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					___CxxCallUnwindDelDtor((delegate*<void*, void>)(&ggk), (void*)memory);
				}
			}
			*(int*)((nint)self + 16) = (int)thread;
			lzv((CWinThread*)thread, 0u, 0u, 0);
			*(sbyte*)((nint)self + 20) = 1;
		}
	}

	/// <summary>
	/// Stores the millisecond value at offset 12 with no range check; the uint is written through
	/// an int, so values above int.MaxValue become negative in that field.
	/// </summary>
	internal static unsafe void iys(CBackUpRestoreMsgSender* self, uint ms) {
		*(int*)((nint)self + 12) = (int)ms;
	}

	/// <summary>
	/// Copy assignment: copies the leading 4-byte field directly, lets lvg copy the member that
	/// starts at offset 4, and returns self so assignments can be chained.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe MessageData* iyd(MessageData* self, MessageData* other) {
		*(int*)self = *(int*)other;
		lvg((ATL.hf*)((nint)self + 4), (ATL.hf*)((nint)other + 4));
		return self;
	}

	/// <summary>
	/// Wraps a raw element pointer by storing it as the holder's only 4-byte field.
	/// </summary>
	internal static unsafe std.aab* ixb(std.aab* self, MessageData* _Ptr) {
		*(int*)self = (int)_Ptr;
		return self;
	}

	internal static unsafe MessageData* iyw(MessageData* _Arg) => _Arg;

	/// <summary>
	/// The tag argument only selects this overload; just the pointer that pointer refers to is
	/// copied into self.
	/// </summary>
	internal static unsafe std.aac* iyx(std.aac* self, std._Zero_then_variadic_args_t tag, MessageData** pointer) {
		*(int*)self = *(int*)pointer;
		return self;
	}

	internal static unsafe MessageData** iyy(MessageData** _Arg) => _Arg;

	internal static unsafe void iyz(CSingleLock* self) {
		lzt(self);
	}

	/// <summary>
	/// Computes the address of the embedded critical section at offset 8 without reading it, so
	/// callers can pass it straight to Win32 locking calls.
	/// </summary>
	internal static unsafe _RTL_CRITICAL_SECTION* iza(CCriticalSection* self) => (_RTL_CRITICAL_SECTION*)((nint)self + 8);

	/// <summary>
	/// Reads the thread id stored at offset 48 and queues the message to that thread's queue with
	/// PostThreadMessageW. It returns at once without waiting for handling; a nonzero result means
	/// the message was queued.
	/// </summary>
	internal static unsafe int izb(CWinThread* self, uint message, uint wParam, int lParam) => PostThreadMessageW((uint)*(int*)((nint)self + 48), message, wParam, lParam);

	internal static unsafe void izf(INamedPipeClient* self) {
	}

	/// <summary>
	/// Always reports failure and ignores both the client and the message.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool izl(NamedReadPipeClient* self, ATL.hf* sMessage) => false;

	/// <summary>
	/// Always false; sResponse is never written.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool izm(NamedReadPipeClient* self, std.it* sResponse) => false;

	/// <summary>
	/// Always false for any client.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool izn(NamedReadPipeClient* self) => false;

	/// <summary>
	/// Copies a null-terminated wide string into a buffer of cchDest characters. cchDest must be
	/// between 1 and 2147483647. Outside that range the method returns a negative error and copies
	/// nothing, and it writes a terminator into the first slot only when cchDest is above the
	/// limit. Valid sizes go to izs with no separate length cap, so the copy ends at the source
	/// terminator or when the buffer fills.
	/// </summary>
	internal static unsafe int StringCchCopyW(char* pszDest, uint cchDest, char* pszSrc) {
		int hr;
		int result;
		hr = 0;
		if (cchDest == 0u || cchDest > 2147483647u) {
			hr = -2147024809;
		}
		result = hr;
		if (hr >= 0) {
			// 2147483646 acts as the upper copy limit, one less than the largest allowed buffer,
			// so the source terminator is what normally ends the loop. A null length pointer means
			// the copied count is not reported.
			result = izs(pszDest, cchDest, null, pszSrc, 2147483646u);
		} else if (cchDest > 0u) {
			*(short*)pszDest = 0;
		}
		return result;
	}

	/// <summary>
	/// Validates only the size: returns 0 when cchDest is between 1 and cchMax, otherwise the same
	/// negative code StringCchCopyW uses. pszDest is never touched.
	/// </summary>
	internal static unsafe int izr(char* pszDest, uint cchDest, uint cchMax) {
		int hr;
		hr = 0;
		if (cchDest == 0u || cchDest > cchMax) {
			hr = -2147024809;
		}
		return hr;
	}

	/// <summary>
	/// Copies characters one at a time until the source terminator, cchToCopy characters, or a full
	/// destination, and always terminates the result. Example with room: cchDest 10 and "abc"
	/// copies 3 characters, writes a terminator at index 3, and returns 0.
	/// </summary>
	internal static unsafe int izs(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy) {
		uint copied, remaining;
		ushort character;
		int hr;
		hr = 0;
		copied = 0u;
		if (cchDest != 0u) {
			remaining = cchToCopy;
			while (remaining != 0u) {
				character = *(ushort*)pszSrc;
				if (character == 0) {
					break;
				}
				*(ushort*)pszDest = character;
				pszDest = (char*)((nint)pszDest + 2);
				pszSrc = (char*)((nint)pszSrc + 2);
				cchDest = cchDest - 1u;
				remaining = remaining - 1u;
				copied = copied + 1u;
				// Checked after every write, so at most cchDest characters are ever stored before
				// the truncation step below.
				if (cchDest == 0u) {
					break;
				}
			}
		}
		// The buffer filled before the source ended, so the last copied character is replaced by
		// the terminator and a negative code is returned. Example: cchDest 3 and "abcd" copies
		// "abc", steps back, leaves "ab" plus terminator, and reports 2 copied.
		if (cchDest == 0u) {
			pszDest = (char*)((nint)pszDest - 2);
			copied = copied - 1u;
			hr = -2147024774;
		}
		*(short*)pszDest = 0;
		// Reporting the final length is optional; null skips it.
		if (pcchNewDestLength != null) {
			*(int*)pcchNewDestLength = (int)copied;
		}
		return hr;
	}

	/// <summary>
	/// Fills a capture block with four pointers at 4-byte offsets: the client, buffer, size and
	/// written. Only the addresses are kept; none of them is read here.
	/// </summary>
	internal static unsafe ff.__l2.aaf* jaa(ff.__l2.aaf* self, NamedWritePipeClient* _This, c.nu* buffer, uint* size, uint* written) {
		*(int*)self = (int)_This;
		*(int*)((nint)self + 4) = (int)buffer;
		*(int*)((nint)self + 8) = (int)size;
		*(int*)((nint)self + 12) = (int)written;
		return self;
	}

	/// <summary>
	/// Always false; the response string is left unchanged.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jab(NamedWritePipeClient* self, std.it* sResponse) => false;

	/// <summary>
	/// Reads the queue pointer kept at offset 4; jaq is the matching setter.
	/// </summary>
	internal static unsafe COLWADataQueue* jag(CNotificationReciever* self) => (COLWADataQueue*)*(int*)((nint)self + 4);

	internal static unsafe void jah(std.hx* self) {
		jbh((std.ir*)self);
	}

	internal static unsafe void jaq(CNotificationReciever* self, COLWADataQueue* pNotifierQ) {
		*(int*)((nint)self + 4) = (int)pNotifierQ;
	}

	/// <summary>
	/// Keeps the address of the caller's receiver pointer, not the receiver itself, so later
	/// changes to that variable are seen through this block.
	/// </summary>
	internal static unsafe fh.__l2.aah* jat(fh.__l2.aah* self, CNotificationReciever** receiver) {
		*(int*)self = (int)receiver;
		return self;
	}

	internal static unsafe void jaw(std.ir* self) {
		jbh(self);
	}

	/// <summary>
	/// Returns the current buffer pointer. It is the inline storage at offset 4 unless a longer
	/// conversion moved it to the heap.
	/// </summary>
	internal static unsafe sbyte* jax(ATL.aal* self) => (sbyte*)*(int*)self;

	/// <summary>
	/// Frees the buffer only when it is a heap block. If the pointer still equals the inline
	/// storage at offset 4, nothing is freed, because that memory is part of the object.
	/// </summary>
	internal static unsafe void jay(ATL.aal* self) {
		sbyte* buffer;
		buffer = (sbyte*)*(int*)self;
		if ((nint)buffer != (nint)self + 4) {
			free(buffer);
		}
	}

	/// <summary>
	/// Points the buffer at the inline storage before converting, because jbj and jbn treat that
	/// address as the fixed buffer and would otherwise free or reallocate whatever pointer was
	/// there. The conversion uses code page 3, the same value jcm returns.
	/// </summary>
	internal static unsafe ATL.aal* jaz(ATL.aal* self, char* psz) {
		*(int*)self = (int)((nint)self + 4);
		jbj(self, psz, 3u);
		return self;
	}

	internal static unsafe char* jba(ATL.aam* self) => (char*)*(int*)self;

	/// <summary>
	/// Wide-character counterpart of jay: frees only when the buffer has left the inline storage at
	/// offset 4.
	/// </summary>
	internal static unsafe void jbb(ATL.aam* self) {
		char* buffer;
		buffer = (char*)*(int*)self;
		if ((nint)buffer != (nint)self + 4) {
			free(buffer);
		}
	}

	/// <summary>
	/// Points at the inline storage first, for the same reason as jaz, then converts the narrow
	/// string to wide text with code page 3.
	/// </summary>
	internal static unsafe ATL.aam* jbc(ATL.aam* self, sbyte* psz) {
		*(int*)self = (int)((nint)self + 4);
		jbk(self, psz, 3u);
		return self;
	}

	internal static unsafe fh.__l2.aah* jbd(fh.__l2.aah* _Arg) => _Arg;

	/// <summary>
	/// Frees pBuff only when it is not the fixed buffer; the length parameter is not used.
	/// </summary>
	internal static unsafe void jbf(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength) {
		if ((nint)pBuff != (nint)pszFixedBuffer) {
			free(pBuff);
		}
	}

	internal static unsafe void jbg(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength) {
		if ((nint)pBuff != (nint)pszFixedBuffer) {
			free(pBuff);
		}
	}

	/// <summary>
	/// Clears the pointer at offset 36, so jby reports true afterwards.
	/// </summary>
	internal static unsafe std.ir* jbi(std.ir* self) {
		*(int*)((nint)self + 36) = 0;
		return self;
	}

	/// <summary>
	/// Converts a wide string into the object's narrow buffer. A null psz stores a null buffer
	/// pointer instead of the inline storage. The first attempt sizes the buffer at 4 bytes per
	/// input unit; jbn keeps the 128-byte inline buffer when that is enough.
	/// </summary>
	internal static unsafe void jbj(ATL.aal* self, char* psz, uint nConvertCodePage) {
		if (psz == null) {
			*(int*)self = 0;
		} else {
			char* end;
			int length, bufferLength;
			bool converted;
			end = psz;
			while (*(short*)end != 0) {
				end = (char*)((nint)end + 2);
			}
			// Half the byte distance gives the character count, plus one for the terminator.
			// Passing the terminator to the conversion makes the output terminated as well.
			// Example: "abc" gives 4.
			length = (int)(((nint)end - (nint)psz >> 1) + 1);
			// Four output bytes per UTF-16 unit, so "abc" asks for 16 bytes and stays in the
			// inline buffer.
			bufferLength = length << 2;
			jbn((sbyte**)self, bufferLength, (sbyte*)((nint)self + 4), 128);
			if (WideCharToMultiByte(nConvertCodePage, 0u, psz, length, (sbyte*)*(int*)self, bufferLength, null, null) == 0) {
				converted = false;
				// Last error 122 means the output buffer was too small. Only that failure gets a
				// retry; any other failure goes straight to the error path.
				if (GetLastError() == 122u) {
					// A null buffer with length 0 makes WideCharToMultiByte return the byte count
					// it needs, and the buffer is resized to that count before the second attempt.
					bufferLength = WideCharToMultiByte(nConvertCodePage, 0u, psz, length, null, 0, null, null);
					jbn((sbyte**)self, bufferLength, (sbyte*)((nint)self + 4), 128);
					converted = WideCharToMultiByte(nConvertCodePage, 0u, psz, length, (sbyte*)*(int*)self, bufferLength, null, null) != 0;
				}
				// Releases any heap buffer before raising. jcl turns the thread's last error into
				// an HRESULT and raises it, so this method does not return normally on that path.
				if (!converted) {
					jbf((sbyte*)*(int*)self, (sbyte*)((nint)self + 4), 128);
					jcl();
				}
			}
		}
	}

	/// <summary>
	/// Converts a narrow string into the object's wide buffer, with the same null handling and
	/// retry scheme as jbj. The first guess is one UTF-16 unit per input byte, terminator included.
	/// </summary>
	internal static unsafe void jbk(ATL.aam* self, sbyte* psz, uint nCodePage) {
		if (psz == null) {
			*(int*)self = 0;
		} else {
			sbyte* end;
			int length, bufferLength;
			bool converted;
			end = psz;
			while (*end != 0) {
				end = (sbyte*)((nint)end + 1);
			}
			length = (int)((nint)end - (nint)psz + 1);
			// The length is in characters; jbo allocates 2 bytes each. A 128-character inline
			// buffer therefore covers inputs of up to 127 bytes plus the terminator.
			jbo((char**)self, length, (char*)((nint)self + 4), 128);
			if (MultiByteToWideChar(nCodePage, 0u, psz, length, (char*)*(int*)self, length) == 0) {
				converted = false;
				// Same retry rule as jbj: only an insufficient-buffer error triggers a size query
				// and a second conversion.
				if (GetLastError() == 122u) {
					bufferLength = MultiByteToWideChar(nCodePage, 0u, psz, length, null, 0);
					jbo((char**)self, bufferLength, (char*)((nint)self + 4), 128);
					converted = MultiByteToWideChar(nCodePage, 0u, psz, length, (char*)*(int*)self, bufferLength) != 0;
				}
				if (!converted) {
					jbg((char*)*(int*)self, (char*)((nint)self + 4), 128);
					jcl();
				}
			}
		}
	}

	/// <summary>
	/// Always true; the argument is ignored.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jbl(fh.__l2.aah* _Arg) => true;

	/// <summary>
	/// Makes the byte buffer at *ppBuff hold at least nLength bytes, switching between the caller's
	/// fixed buffer and the heap. Bad arguments are raised through gjh. Example with fixed length
	/// 128 and the buffer currently fixed: nLength 200 gets a zeroed 200-byte heap block, while
	/// nLength 100 stays in the fixed buffer.
	/// </summary>
	internal static unsafe void jbn(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength) {
		if (ppBuff == null) {
			gjh(-2147024809);
		}
		if (nLength < 0) {
			gjh(-2147024809);
		}
		if (pszFixedBuffer == null) {
			gjh(-2147024809);
		}
		uint current;
		current = (uint)(*(int*)ppBuff);
		// The buffer is already on the heap. It either grows in place with _recalloc, which keeps
		// the old bytes and zeroes any added ones, or it is freed and replaced by the fixed buffer
		// when the request fits there.
		if ((int)current != (nint)pszFixedBuffer) {
			if (nLength > nFixedBufferLength) {
				sbyte* grown;
				// If _recalloc fails it returns null and leaves the old block as it was; the error
				// is raised before *ppBuff is overwritten.
				grown = (sbyte*)_recalloc((void*)current, (uint)nLength, 1u);
				if (grown == null) {
					gjh(-2147024882);
				}
				*(int*)ppBuff = (int)grown;
			} else {
				free((void*)current);
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		} else if (nLength > nFixedBufferLength) {
			*(int*)ppBuff = (int)calloc((uint)nLength, 1u);
		} else {
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		// Catches a failed calloc from the fixed-to-heap branch. The other branches cannot leave
		// *ppBuff null.
		if (*(int*)ppBuff == 0) {
			gjh(-2147024882);
		}
	}

	/// <summary>
	/// Same four-way choice as jbn, but nLength and nFixedBufferLength count 2-byte characters, so
	/// each allocation is nLength times 2 bytes.
	/// </summary>
	internal static unsafe void jbo(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength) {
		if (ppBuff == null) {
			gjh(-2147024809);
		}
		if (nLength < 0) {
			gjh(-2147024809);
		}
		if (pszFixedBuffer == null) {
			gjh(-2147024809);
		}
		uint current;
		current = (uint)(*(int*)ppBuff);
		if ((int)current != (nint)pszFixedBuffer) {
			if (nLength > nFixedBufferLength) {
				char* grown;
				grown = (char*)_recalloc((void*)current, (uint)nLength, 2u);
				if (grown == null) {
					gjh(-2147024882);
				}
				*(int*)ppBuff = (int)grown;
			} else {
				free((void*)current);
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		} else if (nLength > nFixedBufferLength) {
			*(int*)ppBuff = (int)calloc((uint)nLength, 2u);
		} else {
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		if (*(int*)ppBuff == 0) {
			gjh(-2147024882);
		}
	}

	/// <summary>
	/// Frees the 8-byte wrapper only when _Dealloc is set and does no other teardown.
	/// </summary>
	internal static unsafe void jbp(std.aap* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc) {
		if (_Dealloc) {
			delete(self, 8u);
		}
	}

	/// <summary>
	/// Address of the stored callable, which sits 4 bytes into the wrapper; jbs passes this same
	/// address to jas.
	/// </summary>
	internal static unsafe void* jbq(std.aap* self) => (void*)((nint)self + 4);

	/// <summary>
	/// Invokes the stored callable through jas, passing any nonzero flag byte as true.
	/// </summary>
	internal static unsafe void jbs(std.aap* self, std.it* message, bool* flag) {
		jas((fh.__l2.aah*)((nint)self + 4), message, *(byte*)flag != 0);
	}

	internal static unsafe void jbv(std.ir* self, std.iw* _Ptr) {
		*(int*)((nint)self + 36) = (int)_Ptr;
	}

	internal static unsafe std.iw* jbw(std.ir* self) => (std.iw*)*(int*)((nint)self + 36);

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jbx(std.ir* self) => (byte)(*(int*)((nint)self + 36) == (nint)self ? 1 : 0) != 0;

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jby(std.ir* self) => (byte)(*(int*)((nint)self + 36) == 0 ? 1 : 0) != 0;

	internal static unsafe std.iw* jbz(std.iw* self) => self;

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe fh.__l2.aah* jat(fh.__l2.aah* self, fh.__l2.aah* other) {
		*(int*)self = *(int*)other;
		return self;
	}

	internal static unsafe fh.__l2.aah* jcb(fh.__l2.aah* _Val) => _Val;

	internal static unsafe std.it* jcc(std.it* _Arg) => _Arg;

	internal static unsafe bool* jcd(bool* _Arg) => _Arg;

	/// <summary>
	/// Same call as jbs, but on a callable given directly instead of one inside a wrapper.
	/// </summary>
	internal static unsafe void jce(fh.__l2.aah* _Obj, std.it* _Arg1, bool* flag) {
		jas(_Obj, _Arg1, *(byte*)flag != 0);
	}

	internal static unsafe fh.__l2.aah* jcf(fh.__l2.aah* _Arg) => _Arg;

	internal static unsafe fh.__l2.aah* jci(fh.__l2.aah* _Arg) => _Arg;

	internal static unsafe fh.__l2.aah* jcj(fh.__l2.aah* _Arg) => _Arg;

	/// <summary>
	/// Turns the thread's last Win32 error into an HRESULT and raises it through gjh. Values that
	/// are zero or negative as signed ints are passed unchanged. Positive codes keep their low 16
	/// bits and get the 0x80070000 prefix; for example, error 5 becomes 0x80070005.
	/// </summary>
	internal static void jcl() {
		uint error;
		uint hr;
		error = GetLastError();
		if ((int)error <= 0) {
			hr = error;
		} else {
			hr = error & 65535u | 2147942400u;
		}
		gjh((int)hr);
	}

	/// <summary>
	/// Constant 3; jaz and jbc pass the same value as their code page.
	/// </summary>
	internal static uint jcm() => 3u;

	/// <summary>
	/// Builds the notification by copying the message string into the object's start with ghg, so
	/// the object begins with that string.
	/// </summary>
	internal static unsafe CNotification* gga(CNotification* self, std.it* message) {
		ghg((std.it*)self, message);
		return self;
	}

	/// <summary>
	/// Returns the pipe client pointer stored at offset 12 without changing ownership.
	/// </summary>
	internal static unsafe INamedPipeClient* jdl(CNotificationSender* self) => (INamedPipeClient*)*(int*)((nint)self + 12);

	/// <summary>
	/// dyh is one static flag shared by every caller in the process; jdq is the only writer shown.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool jdp() => dyh;

	internal static void jdq([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnable) {
		dyh = bEnable;
	}

	internal static unsafe std.aaw* jdr(std.aaw* self) {
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Move construction: takes the pointer out of _Right and clears it there before jeh installs
	/// it, so only self owns the pipe client afterwards.
	/// </summary>
	internal static unsafe std.aaw* jdt(std.aaw* self, std.aax* _Right) {
		NamedWritePipeClient* pipe;
		pipe = (NamedWritePipeClient*)*(int*)_Right;
		*(int*)_Right = 0;
		jeh(self, (INamedPipeClient*)pipe);
		return self;
	}

	/// <summary>
	/// True exactly when a pipe client pointer is held.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jdv(std.aaw* self) {
		byte hasPipe;
		if (*(int*)self == 0) {
			hasPipe = 0;
		} else {
			hasPipe = 1;
		}
		byte result;
		result = hasPipe;
		return result != 0;
	}

	/// <summary>
	/// Returns the held pointer without releasing it; jdx does the same.
	/// </summary>
	internal static unsafe INamedPipeClient* jdw(std.aaw* self) => (INamedPipeClient*)*(int*)self;

	internal static unsafe INamedPipeClient* jdx(std.aaw* self) => (INamedPipeClient*)*(int*)self;

	/// <summary>
	/// The allocator is ignored; nothing is initialized.
	/// </summary>
	internal static unsafe std.aay* jdz(std.aay* self, std.aaz* allocator) => self;

	internal static unsafe std.aba* jea(std.aba* self, std._Zero_then_variadic_args_t tag) {
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.aax* jeb(std.aax* self, NamedWritePipeClient* _Ptr) {
		*(int*)self = (int)_Ptr;
		return self;
	}

	internal static unsafe std.aaz* jec(std.aaz* _Arg) => _Arg;

	internal static unsafe std.aaz* jed(std.abb* self) => (std.aaz*)self;

	/// <summary>
	/// Release: returns the held pointer and clears the slot, so the caller now owns the client and
	/// the holder will not free it.
	/// </summary>
	internal static unsafe NamedWritePipeClient* jee(std.aax* self) {
		int pointer;
		pointer = *(int*)self;
		*(int*)self = 0;
		return (NamedWritePipeClient*)pointer;
	}

	internal static unsafe std.aay* jeg(std.aba* self) => (std.aay*)self;

	internal static unsafe std.abb* jej(std.abb* self, std._Zero_then_variadic_args_t tag, NamedWritePipeClient** pointer) {
		*(int*)self = *(int*)pointer;
		return self;
	}

	/// <summary>
	/// Exchange: stores the new pointer and returns the old one, which is not freed here; the
	/// caller takes it over.
	/// </summary>
	internal static unsafe NamedWritePipeClient* jek(NamedWritePipeClient** _Val, void** _New_val) {
		int previous;
		previous = *(int*)_Val;
		*(int*)_Val = *(int*)_New_val;
		return (NamedWritePipeClient*)previous;
	}

	/// <summary>
	/// Same exchange for the interface pointer type.
	/// </summary>
	internal static unsafe INamedPipeClient* jel(INamedPipeClient** _Val, INamedPipeClient** _New_val) {
		int previous;
		previous = *(int*)_Val;
		*(int*)_Val = *(int*)_New_val;
		return (INamedPipeClient*)previous;
	}

	internal static unsafe NamedWritePipeClient** jem(NamedWritePipeClient** _Arg) => _Arg;

	/// <summary>
	/// Writes the decimal digits of _UVal backwards, each one just before the previous. It returns
	/// a pointer to the first digit and writes no terminator. The do-while makes 0 produce "0".
	/// Example: 507 writes '7', '0', '5' at falling addresses and returns the address of '5'. A
	/// uint needs at most 10 characters.
	/// </summary>
	internal static unsafe sbyte* jen(sbyte* _RNext, uint _UVal) {
		uint value, quotient;
		value = _UVal;
		do {
			_RNext = (sbyte*)((nint)_RNext - 1);
			quotient = value / 10u;
			*_RNext = (sbyte)((int)value - (int)quotient * 10 + 48);
			value = quotient;
		} while (value != 0u);
		return _RNext;
	}

	/// <summary>
	/// Address 21 bytes into the array, handed to the backward digit writers as the position just
	/// past the text.
	/// </summary>
	internal static unsafe sbyte* jeq(c.abc* _Array) => (sbyte*)((nint)_Array + 21);

	/// <summary>
	/// Same backward decimal conversion as jen.
	/// </summary>
	internal static unsafe sbyte* jer(sbyte* _RNext, uint _UVal) {
		uint value, quotient;
		value = _UVal;
		do {
			_RNext = (sbyte*)((nint)_RNext - 1);
			quotient = value / 10u;
			*_RNext = (sbyte)((int)value - (int)quotient * 10 + 48);
			value = quotient;
		} while (value != 0u);
		return _RNext;
	}

	internal static unsafe void jes(sbyte** _First, sbyte** _Last) {
	}

	internal static unsafe sbyte* jet(sbyte** _It) => (sbyte*)*(int*)_It;

	internal static unsafe void delete(void* pointer, void* place, dz.__clr_placement_new_t tag) {
	}

	/// <summary>
	/// Placement form: allocates nothing and returns _Where unchanged; the matching delete above
	/// does nothing.
	/// </summary>
	internal static unsafe void* @new(uint size, void* _Where, dz.__clr_placement_new_t tag) => _Where;

	internal static unsafe std.it* jex(std.it* _Val) => _Val;

	internal static unsafe void jey(std.iu* _Left, std.iu* _Right) {
	}

	/// <summary>
	/// String assignment. The self check stops ghr from clearing the target before gru copies from
	/// it, which would lose the text when both are the same object.
	/// </summary>
	internal static unsafe std.it* ign(std.it* self, std.it* _Right) {
		if ((nint)self == (nint)_Right) {
			return self;
		}
		ghr(self);
		gru(self, _Right);
		return self;
	}

	/// <summary>
	/// With _Value 0 the subtraction wraps in unsigned math, so mac receives 4294967295.
	/// </summary>
	internal static uint jez(uint _Value) => mac(_Value - 1u) + 1u;

	/// <summary>
	/// Returns the pointer stored at offset 52 of the queue.
	/// </summary>
	internal static unsafe void* jfa(COLWADataQueue* self) => (void*)*(int*)((nint)self + 52);

	/// <summary>
	/// Runs joo as the destructor body, then frees the 64-byte object only when bit 0 of flags is
	/// set. The pointer is returned either way, so with bit 0 set it no longer points to live
	/// memory.
	/// </summary>
	internal static unsafe void* jfk(COLWADataQueue* self, uint flags) {
		uint deleteFlag;
		joo(self);
		deleteFlag = flags & 1u;
		if (deleteFlag != 0u) {
			delete(self, 64u);
		}
		return self;
	}

	/// <summary>
	/// Forwards directly to Sync.UserSettingsReaderWriter.SetConfigurationValue; self is not used.
	/// </summary>
	internal static unsafe void jfr(fb.__l2.abp* self, string sConfigFilePath, Sync.ConfigurationKey key, string value) {
		Sync.UserSettingsReaderWriter.SetConfigurationValue(sConfigFilePath, key, value);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool itd(std.it* _Left, std.it* _Right) => ite(_Left, _Right);

	internal static unsafe void jfw(std.abq* self) {
		jgm(self);
	}

	internal static unsafe std.abh* jfx(std.abh* self, std.abi* _First_arg, std.abi* _Last_arg) {
		*(int*)self = (int)_First_arg;
		*(int*)((nint)self + 4) = (int)_Last_arg;
		return self;
	}

	/// <summary>
	/// True when the two iterators hold different node pointers; jgn is the equality form.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jfy(std.abr* self, std.abr* _Right) => (byte)((byte)(*(int*)self == *(int*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;

	/// <summary>
	/// The value lives 8 bytes into a list node, after the two link fields that jin sets up.
	/// </summary>
	internal static unsafe std.abi* jfz(std.abr* self) => (std.abi*)(*(int*)self + 8);

	internal static unsafe void jga(std.abs* self) {
		jgp(self);
	}

	/// <summary>
	/// Makes an iterator from the node pointer stored at offset 4.
	/// </summary>
	internal static unsafe std.abr* jgc(std.abo* self, std.abr* result) {
		*(int*)result = *(int*)((nint)self + 4);
		return result;
	}

	internal static unsafe PNSMessageID* jge(PNSMessageID* _Arg) => _Arg;

	internal static unsafe c.iz* jgf(c.iz* _Arg) => _Arg;

	internal static unsafe c.iy* jgg(c.iy* _Arg) => _Arg;

	internal static unsafe c.pa* jgh(c.pa* _Arg) => _Arg;

	internal static unsafe c.jl* jgi(c.jl* _Arg) => _Arg;

	/// <summary>
	/// Hashes the key with jip; the hasher object holds no state that is used.
	/// </summary>
	internal static unsafe uint jgj(std.abx* self, std.it* _Keyval) => jip(_Keyval);

	internal static unsafe std.abi* jgl(std.abi* _Val) => _Val;

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jgn(std.abr* self, std.abr* _Right) => (byte)(*(int*)self == *(int*)_Right ? 1 : 0) != 0;

	internal static unsafe std.abi* jgo(std.abr* self) => (std.abi*)(*(int*)self + 8);

	internal static unsafe std.abr* jgq(std.abs* self, std.abr* result, std.aby* _Where) {
		*(int*)result = (int)_Where;
		return result;
	}

	/// <summary>
	/// Makes an iterator from the head node pointer at offset 0.
	/// </summary>
	internal static unsafe std.abr* jgr(std.abs* self, std.abr* result) {
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Sets the single float field to 0.
	/// </summary>
	internal static unsafe std.abx* jgu(std.abx* self) {
		*(float*)self = 0f;
		return self;
	}

	internal static unsafe std.acd* jgv(std.acd* self) => self;

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ite(std.it* self, std.it* _Right) {
		uint rightLength;
		sbyte* rightData;
		uint leftLength;
		rightLength = (uint)(*(int*)((nint)_Right + 16));
		rightData = ghf((std.lh*)_Right);
		leftLength = (uint)(*(int*)((nint)self + 16));
		return itf(ghf((std.lh*)self), leftLength, rightData, rightLength);
	}

	internal static unsafe std.abr* jgw(std.abr* self, std.aby* node, std.acf* list) {
		*(int*)self = (int)node;
		return self;
	}

	internal static unsafe std.abi* jgy(std.abi* _Val) => _Val;

	internal static unsafe void jgz(std.abj* _First, std.abj* _Last) {
	}

	/// <summary>
	/// Frees one 36-byte node, the size jjj allocates per node; the allocator argument is ignored.
	/// </summary>
	internal static unsafe void jhb(std.acj* _Al, std.aby* _Ptr) {
		delete(_Ptr, 36u);
	}

	internal static unsafe std.acf* jhc(std.acf* _Val) => _Val;

	/// <summary>
	/// Clears the first, last and end pointers, so both jij and jhi report 0.
	/// </summary>
	internal static unsafe std.abq* jhe(std.abq* self, std.acd* _Al) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(int*)((nint)self + 8) = 0;
		return self;
	}

	internal static unsafe std.ack* jhf(std.ack* self, std._Zero_then_variadic_args_t tag, std._Zero_then_variadic_args_t* args, float* value) {
		*(float*)self = *value;
		return self;
	}

	internal static unsafe std.aco* jhg(std.acn* self) => (std.aco*)self;

	/// <summary>
	/// Capacity in 4-byte slots: end minus first, divided by 4. Example: first 0x1000 and end
	/// 0x1020 give 8.
	/// </summary>
	internal static unsafe uint jhi(std.abq* self) => (uint)(*(int*)((nint)self + 8) - *(int*)self >> 2);

	internal static unsafe std.abi* jhk(std.abh* self) => (std.abi*)*(int*)((nint)self + 4);

	internal static unsafe std.abi* jhl(std.abh* self) => (std.abi*)*(int*)self;

	internal static unsafe std.acq* jhm(std.acq* self, std.aby* _Pnode, std.acf* _Plist) {
		*(int*)self = (int)_Pnode;
		return self;
	}

	internal static unsafe std.acj* jhn(std.abs* self) => (std.acj*)self;

	internal static unsafe std.abj* jho(std.abs* self, std.abj* result) {
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Clears both fields, then jin creates the sentinel head, so the list is never left without a
	/// head node.
	/// </summary>
	internal static unsafe std.abs* jhp(std.abs* self, std.acd* _Al) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		jin(self);
		return self;
	}

	internal static unsafe std.acr* jhq(std.ack* self) => (std.acr*)self;

	internal static unsafe uint jhr(std.it* _Keyval) => jip(_Keyval);

	internal static unsafe float* jhs(std.abo* self) => (float*)self;

	internal static unsafe std.abj* jhu(std.abj* self, std.aby* node, std.acf* list) {
		*(int*)self = (int)node;
		return self;
	}

	internal static unsafe std.acz* jhv(std.acz* self, std._Zero_then_variadic_args_t tag, float* value) {
		*(float*)self = *value;
		return self;
	}

	internal static unsafe std.it* jhw(std.abi* _Val) => (std.it*)_Val;

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool jhx(std.abx* self, std.it* _Keyval1, std.it* _Keyval2) => (byte)(!ite(_Keyval1, _Keyval2) ? 1 : 0) != 0;

	internal static unsafe void jhz(std.aby** _Obj) {
	}

	internal static unsafe std.acd* jib(std.acd* _Arg) => _Arg;

	internal static unsafe std.acn* jic(std.acn* self, std._One_then_variadic_args_t tag, std.acd* _Val1) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(int*)((nint)self + 8) = 0;
		return self;
	}

	internal static unsafe std._Zero_then_variadic_args_t* jid(std._Zero_then_variadic_args_t* _Arg) => _Arg;

	internal static unsafe float* jie(float* _Arg) => _Arg;

	internal static unsafe std.abj* jig(std.abj** _It) => (std.abj*)*(int*)_It;

	internal static unsafe std.ade* jii(std.ade* self, std._One_then_variadic_args_t tag, std.acd* _Val1) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// Number of 4-byte elements in use: the offset-4 pointer minus the first, divided by 4.
	/// </summary>
	internal static unsafe uint jij(std.abq* self) => (uint)(*(int*)((nint)self + 4) - *(int*)self >> 2);

	internal static unsafe std.abj* jik(std.aco* self, uint _Count) {
		void* memory;
		uint size;
		if (_Count > 1073741823u) {
			gip();
		}
		size = _Count << 2;
		if (size == 0u) {
			memory = null;
		} else if (size >= 4096u) {
			memory = giq(size);
		} else {
			memory = @new(size);
		}
		return (std.abj*)memory;
	}

	internal static unsafe std.acj* jil(std.ade* self) => (std.acj*)self;

	/// <summary>
	/// Allocates one node and points both of its links at itself, forming an empty circular list.
	/// The head pointer is stored in self.
	/// </summary>
	internal static unsafe void jin(std.abs* self) {
		std.aby* head;
		head = jjj((std.acj*)self, 1u);
		*(int*)head = (int)head;
		*(int*)((nint)head + 4) = (int)head;
		*(int*)self = (int)head;
	}

	internal static unsafe float* jio(std.abx* self) => (float*)self;

	/// <summary>
	/// Hashes exactly the stored length in bytes, so embedded zero bytes count and no terminator is
	/// needed.
	/// </summary>
	internal static unsafe uint jip(std.it* _Keyval) {
		uint length;
		sbyte* data;
		length = (uint)(*(int*)((nint)_Keyval + 16));
		data = ghf((std.lh*)_Keyval);
		return jja(data, length);
	}

	internal static unsafe std.aco* jiq(std.aco* self, std.acd* allocator) => self;

	internal static unsafe std.acj* jir(std.acj* self, std.acd* allocator) => self;

	internal static unsafe std.abi* jis(std.abi* _Val) => _Val;

	internal static unsafe std.abi* jiv(std.abi* _Arg) => _Arg;

	internal static unsafe void jix(std.abj** _First, std.abj** _Last) {
	}

	internal static unsafe void jiz(std.aby** _Obj, std.aby** source) {
		*(int*)_Obj = *(int*)source;
	}

	/// <summary>
	/// 32-bit FNV-1a hash: starting from 2166136261, each byte is XORed in and the result
	/// multiplied by 16777619, wrapping modulo 2^32. An empty input returns the starting value.
	/// </summary>
	internal static unsafe uint jja(sbyte* _First, uint _Count) {
		uint hash, index;
		hash = 2166136261u;
		index = 0u;
		while (index < _Count) {
			hash = (*(byte*)((nint)_First + (int)index) ^ hash) * 16777619u;
			index = index + 1u;
		}
		return hash;
	}

	/// <summary>
	/// Copies the second field into the first and returns it, so both fields then hold the same
	/// position.
	/// </summary>
	internal static unsafe std.abj* jjb(std.adm* self) {
		int last;
		last = *(int*)((nint)self + 4);
		*(int*)self = last;
		return (std.abj*)last;
	}

	internal static unsafe void jjc(std.adm* self) {
	}

	/// <summary>
	/// Sets both positions to _Dest, so no elements are recorded as built yet.
	/// </summary>
	internal static unsafe std.adm* jjd(std.adm* self, std.abj* _Dest) {
		*(int*)self = (int)_Dest;
		*(int*)((nint)self + 4) = (int)_Dest;
		return self;
	}

	/// <summary>
	/// Takes the node pointer out of offset 4 and clears the slot, so the caller now owns the node.
	/// </summary>
	internal static unsafe std.aby* jje(std.adq* self) {
		int node;
		node = *(int*)((nint)self + 4);
		*(int*)((nint)self + 4) = 0;
		return (std.aby*)node;
	}

	internal static unsafe std.it* jjf(std.abi* _Val) => (std.it*)_Val;

	internal static unsafe std.ads* jjh(std.ads* self) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(int*)((nint)self + 8) = 0;
		return self;
	}

	internal static unsafe std.acf* jji(std.acf* self) {
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// Allocates _Count 36-byte nodes. 119304647 nodes take 4294967292 bytes, the most that fits in
	/// 32 bits, so larger counts go to gip. The size rules are the same as in jik.
	/// </summary>
	internal static unsafe std.aby* jjj(std.acj* self, uint _Count) {
		void* memory;
		uint size;
		if (_Count > 119304647u) {
			gip();
		}
		size = _Count * 36u;
		if (size == 0u) {
			memory = null;
		} else if (size >= 4096u) {
			memory = giq(size);
		} else {
			memory = @new(size);
		}
		return (std.aby*)memory;
	}

	internal static unsafe std.adi* jjk(std.abs* self, std.adi* result, std.aby* _Where) {
		*(int*)result = (int)_Where;
		return result;
	}

	internal static unsafe std.adt* jjl(std.acz* self) => (std.adt*)self;

	/// <summary>
	/// Passes one more than the value at offset 8 to jkh, then gives jkh's result to jkg.
	/// </summary>
	internal static unsafe void jjm(std.abo* self) {
		uint bucketCount;
		bucketCount = (uint)(*(int*)((nint)self + 8) + 1);
		jkg(self, jkh(self, bucketCount));
	}
}
