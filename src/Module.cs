/*
 * Declares native entry points from the C and C++ runtimes, Windows kernel, security, socket and
 * shell libraries, and a licensing library, and adds helpers that work on native standard-library
 * objects by fixed byte offsets. A string is 28 bytes: offset 4 holds either a 16-byte inline
 * buffer or a heap pointer, offset 20 the length and offset 24 the capacity, and a capacity of 16
 * or more selects the heap pointer. A vector of strings keeps its first, last and end-of-storage
 * pointers at offsets 4, 8 and 12, so element counts are byte differences divided by 28. Stream
 * helpers read the state word at offset 8 and the stream-buffer pointer at offset 40. License
 * release uses the static fields TerminateLicenseThread, hLicenseThread, LicenseThreadrunning and
 * nethandle, and always finishes with VLScleanup.
 */
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
	/// <summary>
	/// CharTraitsCompare forwards to this, so a character comparison returns a negative, zero or
	/// positive result and looks at exactly count bytes, including any zero bytes inside the range.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memcmp(void * first1, void * first2, uint count);

	/// <summary>
	/// Every char-pointer overload of StringConstruct, StringAssign, StringReplace and StringFind
	/// measures its argument with this, so those pointers must point to zero-terminated text.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strlen(sbyte * _First);

	/// <summary>
	/// CharTraitsFind returns this result unchanged, so a byte missing from the first _Count bytes
	/// comes back as a null pointer.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void * memchr(void * _First, int value, uint _Count);

	/// <summary>
	/// memmove copies correctly even when the two regions overlap, so CharTraitsMove can shift
	/// characters inside one buffer.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void * memmove(void * _First, void * source, uint _Count);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern _Ctypevec _Getctype();

	/// <summary>
	/// With ThisCall the object pointer travels as the hidden first argument, so _Lock is the lock
	/// being torn down, and it must be the pointer LockitConstruct set up.
	/// </summary>
	[DllImport("MSVCP60.dll", EntryPoint="tk", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void LockitDestroy(std._Lockit * _Lock);

	/// <summary>
	/// Fills the lock object at lockit for the given kind and returns that same pointer; each
	/// construction needs a matching LockitDestroy on the same address.
	/// </summary>
	[DllImport("MSVCP60.dll", EntryPoint="tl", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Lockit * LockitConstruct(std._Lockit * lockit, int _Kind);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void * _Where);

	[DllImport("MSVCP60.dll", EntryPoint="tm", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DeleteArray(void * pointer);

	/// <summary>
	/// CtypeTidy uses this only when the facet's ownership field is positive.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void * _Ptr);

	[DllImport("MSVCP60.dll", EntryPoint="tn", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void IosBaseDestroy(std.ios_base * stream);

	/// <summary>
	/// Returns zero when the stream closes successfully.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fclose(_iobuf * file);

	/// <summary>
	/// Returns how many whole items of _Size bytes were written; a result below _Count means a
	/// short write.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint fwrite(void * _Str, uint _Size, uint _Count, _iobuf * _File);

	/// <summary>
	/// Returns null when the file cannot be opened in the requested mode.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf * fopen(sbyte * _Filename, sbyte * _Mode);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CloseHandle(void * handle);

	/// <summary>
	/// A result of 0x102 means the timeout ran out before the handle was signalled; both
	/// license-thread stop loops repeat only on that value.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint WaitForSingleObject(void * handle, uint milliseconds);

	/// <summary>
	/// ReleaseLicense calls this with nethandle when no license thread is running, and returns its
	/// status.
	/// </summary>
	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint LSRelease(uint _User_key, uint _Lock_key, byte * _License_code);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint milliseconds);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint LSUpdate(uint _License_Attr1, uint _License_Attr2, int * _Version, byte * _License_Code, CHALLENGE * _Challenge);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLSdisableAutoTimer(uint _ProcId, int _Handle);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSgetFeatureInfoExt(byte * _MSG, byte * _Algo_str, uint * _License_Count, int _Mode, sbyte * serverName, uint * serverMode, feature_info_struct * _Feature);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLScleanup();

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSrequestExt2(byte * _MSG, byte * _Feature_name, byte * _Algo_str, byte * _Error_MSG, uint * _License_Count, byte * _Signmsg_str, CHALLENGE * _Challenge, uint * _Expiration, VLSserverInfo * _ServerInfo, uint * _SetTime, uint * sharingCount, byte * sharingId, uint * reserved);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLSsetTimeoutInterval(int _Sec);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSsetContactServer(sbyte * _Server_host);

	/// <summary>
	/// ReleaseLicense ends with VLScleanup in both of its branches.
	/// </summary>
	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLSinitialize();

	/// <summary>
	/// ReleaseLicense calls this with 0 before it stops the thread or releases the license.
	/// </summary>
	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLSerrorHandle(int _Optval);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSgetFeatureInfo(byte * _MSG, byte * _Algo_str, int _Mode, sbyte * _NT_password, feature_info_struct * _Feature);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint LSRequest(byte * _License_Code, byte * _Error_Msg, byte * _Sign_msg, byte * _Hostname, uint * _Proc_id, byte * _Echo, CHALLENGE * _Challenge, uint * _Expiration);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSmachineIDtoLockCode(_vlsmachineID * _Mid, uint _Input_key, uint * _Lock_code);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSgetMachineID(uint _Method, _vlsmachineID * _Mid, uint * _Mid_type);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSinitMachineID(_vlsmachineID * machineId);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLScontrolRemoteSession(int state);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSsetFileName(int fileType, byte * fileName, byte * reserved, uint * status);

	/// <summary>
	/// Writes an ANSI path into the buffer the caller supplies and returns an HRESULT, which is
	/// zero on success.
	/// </summary>
	[DllImport("SHFolder.dll", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SHGetFolderPathA(HWND__ * owner, int folder, void * token, uint flags, sbyte * path);

	/// <summary>
	/// IsNonNumeric passes each character cast to byte, so characters above 127 arrive as 128 to
	/// 255 and never as negative values.
	/// </summary>
	[DllImport("MSVCRT.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern int isdigit(int _C);

	/// <summary>
	/// Sets the whole state word to _Newstate. IosClear and IosSetState work out the full value
	/// first, including the 4 added when no stream buffer is attached.
	/// </summary>
	[DllImport("MSVCP60.dll", EntryPoint="to", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void IosBaseClear(std.ios_base * stream, int _Newstate, bool reraise);

	/// <summary>
	/// StreambufLock and StreambufUnlock pass the mutex stored at offset 4 of a stream buffer to
	/// this pair.
	/// </summary>
	[DllImport("MSVCP60.dll", EntryPoint="tp", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void MutexLock(std._Mutex * mutex);

	[DllImport("MSVCP60.dll", EntryPoint="tq", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void MutexUnlock(std._Mutex * mutex);

	/// <summary>
	/// Raw byte allocation. CharAllocatorAllocate, AllocateChars, StringAllocatorAllocate,
	/// AllocateStrings and VectorBuy all allocate through it.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void * @new(uint size);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void tr(std._Locinfo * locinfo);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Locinfo * ts(std._Locinfo * locinfo, sbyte * _Locname);

	/// <summary>
	/// _Ch must be an unsigned character value. The Ctype helpers pass the classification table
	/// held at offset 8 of the facet.
	/// </summary>
	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _Tolower(int _Ch, _Ctypevec * _Ctype);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _Toupper(int _Ch, _Ctypevec * _Ctype);

	[DllImport("MSVCRT.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int atoi(sbyte * text);

	[DllImport("MSVCP60.dll", EntryPoint="tt", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void MutexDestroy(std._Mutex * mutex);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void tu(std._String_base * _String);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void * exceptionObject, int caught);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void * _Exception, _s__ThrowInfo * _Throw_info);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void * _ExceptionPointers, void * _RegistrationInfo);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void * _ExceptionPointers);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void * _ExceptionPointer, void * _TypeInfo, int _CatchableCount, void * _CatchableTypeArray);

	[DllImport("MSVCP60.dll", EntryPoint="mu", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale * LocaleConstruct(std.locale * locale);

	[DllImport("MSVCP60.dll", EntryPoint="tv", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Mutex * MutexConstruct(std._Mutex * mutex);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void tw(std.locale.facet * facet);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe bad_cast * tx(bad_cast * exception, sbyte * message);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale.facet * ty(std.locale * locale, uint id);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strncmp(sbyte * first, sbyte * second, uint count);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strcmp(sbyte * first, sbyte * second);

	/// <summary>
	/// strncpy adds no terminating zero when the source is count bytes or longer, so a caller that
	/// needs text must terminate the result itself.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte * strncpy(sbyte * destination, sbyte * source, uint count);

	[DllImport("WSOCK32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe hostent * gethostbyaddr(sbyte * address, int length, int type);

	/// <summary>
	/// Returns 0xFFFFFFFF for text that is not a valid dotted address, and that value is also the
	/// encoding of 255.255.255.255.
	/// </summary>
	[DllImport("WSOCK32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint inet_addr(sbyte * address);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void tz(std._String_base * _String);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ua(exception * _Except);

	/// <summary>
	/// The result is marshalled as a single byte and read as a bool.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool ub();

	[DllImport("MSVCP60.dll", EntryPoint="uc", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void IosBaseAddStandard(std.ios_base * stream);

	[DllImport("MSVCP60.dll", EntryPoint="ud", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void IosBaseInit(std.ios_base * _Stream);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception * ue(exception * target, exception * source);

	[DllImport("MSVCP60.dll", CallingConvention=CallingConvention.ThisCall, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception * ue(exception * target);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ReadFile(void * file, void * buffer, uint bytesToRead, uint * bytesRead, _OVERLAPPED * overlapped);

	/// <summary>
	/// Reports how many bytes are waiting in a pipe without taking them out, so a caller can check
	/// before a ReadFile call that would otherwise wait.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int PeekNamedPipe(void * pipe, void * buffer, uint bufferSize, uint * bytesRead, uint * totalBytesAvailable, uint * bytesLeftThisMessage);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CreateProcessA(sbyte * applicationName, sbyte * commandLine, _SECURITY_ATTRIBUTES * processAttributes, _SECURITY_ATTRIBUTES * threadAttributes, int inheritHandles, uint creationFlags, void * environment, sbyte * currentDirectory, _STARTUPINFOA * startupInfo, _PROCESS_INFORMATION * processInformation);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void GetStartupInfoA(_STARTUPINFOA * startupInfo);

	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CreatePipe(void ** readPipe, void ** writePipe, _SECURITY_ATTRIBUTES * pipeAttributes, uint size);

	[DllImport("ADVAPI32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SetSecurityDescriptorDacl(void * securityDescriptor, int daclPresent, _ACL * dacl, int daclDefaulted);

	/// <summary>
	/// A descriptor must be initialised with this before SetSecurityDescriptorDacl can set its
	/// access list.
	/// </summary>
	[DllImport("ADVAPI32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InitializeSecurityDescriptor(void * securityDescriptor, uint revision);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint VLSdiscoverExt(byte * _Server_host, byte * _Feature_name, byte * _Algo_str, int * _hmode, discover_info_type * _discover_info, int optionFlag, int sharingCount, sbyte * reserved);

	[DllImport("VLKN0317.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint VLSsetBroadcastInterval(int _Sec);

	/// <summary>
	/// Reads at most count minus one bytes and always zero-terminates the buffer; returns null at
	/// end of file or on error.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte * fgets(sbyte * buffer, int count, _iobuf * file);

	/// <summary>
	/// Returns 0 when the file allows the requested access and -1 otherwise.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _access(sbyte * _Filename, int _AccessMode);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int system(sbyte * _Str);

	/// <summary>
	/// Returns null when the variable is not set.
	/// </summary>
	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte * getenv(sbyte * _VarName);

	/// <summary>
	/// The size field of the structure must be filled in before the call, or the call fails.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Winapi, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetVersionExA(_OSVERSIONINFOA * _VersionInformation);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _unlink(sbyte * _Filename);

	[DllImport("MSVCR65.dll", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false), SuppressUnmanagedCodeSecurity]
	public static extern uint _mainCRTStartup();

	/// <summary>
	/// Placement form: allocates nothing, ignores size and hands back _Where, so construction
	/// happens in storage the caller already owns.
	/// </summary>
	public static unsafe void * @new(uint size, void * _Where) => _Where;

	/// <summary>
	/// Placement counterpart. It does nothing, which is why ConstructString can call it on failure
	/// without freeing storage it does not own.
	/// </summary>
	public static unsafe void delete(void * pointer, void * _Where) {}

	public static unsafe void CharTraitsAssign(sbyte *_Left, sbyte *_Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Compares exactly _Count bytes and does not stop at a zero byte.
	/// </summary>
	public static unsafe int CharTraitsCompare(sbyte *_First1, sbyte *_First2, uint _Count) => memcmp(_First1, _First2, _Count);

	public static unsafe uint CharTraitsLength(sbyte *_First) => strlen(_First);

	/// <summary>
	/// The character is passed as an int and memchr converts it to an unsigned char, so a negative
	/// sbyte still matches its byte. The result is null when the byte is absent.
	/// </summary>
	public static unsafe sbyte *CharTraitsFind(sbyte *_First, uint _Count, sbyte *_Ch) => (sbyte *)memchr(_First, *_Ch, _Count);

	public static unsafe sbyte *CharTraitsMove(sbyte *_First1, sbyte *_First2, uint _Count) => (sbyte *)memmove(_First1, _First2, _Count);

	/// <summary>
	/// Reading through a byte pointer maps characters 128 to 255 to positive values. For example,
	/// byte 0xFF gives 255 rather than -1, so no real character can equal CharTraitsEof.
	/// </summary>
	public static unsafe int CharTraitsToIntType(sbyte *_Ch) => *((byte *)_Ch);

	public static unsafe bool CharTraitsEqIntType(int *_Left, int *_Right) => *_Left == *_Right;

	/// <summary>
	/// The end-of-file and failure value; the default stream-buffer overrides below return it.
	/// </summary>
	public static int CharTraitsEof() => -1;

	/// <summary>
	/// The tag holds no data, so copying it only returns self.
	/// </summary>
	public static unsafe std.a *TagCopy(std.a *self, std.a *other) => self;

	/// <summary>
	/// The message string sits at offset 12 of the error object. Its text is found with the same
	/// rule as StringCStr: a capacity of 16 or more at string offset 24 means offset 4 holds a heap
	/// pointer, and otherwise the characters are stored inline at offset 4.
	/// </summary>
	public static unsafe sbyte *LogicErrorWhat(std.logic_error *self)
	{
		std.basic_string *message = (std.basic_string *)((nint)self + 12);
		nint text;
		if (16u <= *((uint *)((nint)message + 24))) {
			text = *((int *)((nint)message + 4));
		} else {
			text = (nint)message + 4;
		}
		return (sbyte *)text;
	}

	/// <summary>
	/// Takes the first word from _Right and clears it there, so afterwards only self holds the
	/// value; the copy empties its source.
	/// </summary>
	public static unsafe std._Timevec *TimevecCopyConstruct(std._Timevec *self, std._Timevec *_Right)
	{
		*((int *)self) = *((int *)_Right);
		*((int *)_Right) = 0;
		return self;
	}

	/// <summary>
	/// Like the copy constructor, this moves the word into self and clears it in _Right.
	/// </summary>
	public static unsafe std._Timevec *TimevecAssign(std._Timevec *self, std._Timevec *_Right)
	{
		*((int *)self) = *((int *)_Right);
		*((int *)_Right) = 0;
		return self;
	}

	public static unsafe std.locale *LocaleCopyConstruct(std.locale *self, std.locale *_Right)
	{
		// Both locales share one implementation; LocaleAddReference is called on the copied value so
		// the shared implementation is not released while either locale still refers to it.
		int implementation = *((int *)_Right);
		*((int *)self) = implementation;
		LocaleAddReference(implementation);
		return self;
	}

	/// <summary>
	/// Creates a ctype facet only when the caller passes a slot that is still empty. It returns 2
	/// whether or not a facet was created.
	/// </summary>
	public static unsafe uint CtypeGetCategory(std.locale.facet **_Ppf)
	{
		if ((_Ppf != null) && (*_Ppf == null)) {
			// 24 bytes is the size of the facet object built in this raw memory.
			std.ctype *facet = (std.ctype *)@new(24u);
			bool constructed = false;
			std.ctype *created;
			try {
				if (facet != null) {
					created = CtypeConstruct(facet, 0, false, 0u);
				} else {
					// If @new returned null, null is stored in the slot and no constructor runs.
					created = null;
				}
				// The flag is set only after CtypeConstruct returns. The finally block therefore
				// frees the raw allocation only when construction threw, and on success the memory
				// passes to *_Ppf.
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete(facet);
				}
			}
			*_Ppf = (std.locale.facet *)created;
		}
		return 2;
	}

	public static unsafe void CtypeTidy(std.ctype *self)
	{
		// The table at +16 is freed by the field at +20: a positive value frees it with free, a
		// negative one with DeleteArray, and zero means the table is not owned and is left alone.
		int allocation = *((int *)((nint)self + 20));
		if (0 < allocation) {
			free((void *)*((uint *)self + 4));
		} else if (allocation < 0) {
			DeleteArray((void *)*((uint *)self + 4));
		}
	}

	/// <summary>
	/// The char is cast to byte first, so a negative sbyte reaches the table as 128 to 255. The
	/// table embedded at offset 8 of the facet is used.
	/// </summary>
	public static unsafe sbyte CtypeToLower(std.ctype *self, sbyte _Ch) => (sbyte)_Tolower((byte)_Ch, (_Ctypevec *)((nint)self + 8));

	/// <summary>
	/// Converts the range in place and returns _Last. An empty range leaves everything unchanged
	/// and returns _First.
	/// </summary>
	public static unsafe sbyte *CtypeToLower(std.ctype *self, sbyte *_First, sbyte *_Last)
	{
		if (_First != _Last) {
			_Ctypevec *ctypeVec = (_Ctypevec *)((nint)self + 8);
			do {
				*_First = (sbyte)_Tolower((byte)*_First, ctypeVec);
				_First = _First + 1;
			} while (_First != _Last);
		}
		return _First;
	}

	public static unsafe sbyte CtypeToUpper(std.ctype *self, sbyte _Ch) => (sbyte)_Toupper((byte)_Ch, (_Ctypevec *)((nint)self + 8));

	/// <summary>
	/// Same pattern as the lower-case range overload: the range is converted in place and the
	/// result equals _Last.
	/// </summary>
	public static unsafe sbyte *CtypeToUpper(std.ctype *self, sbyte *_First, sbyte *_Last)
	{
		if (_First != _Last) {
			_Ctypevec *ctypeVec = (_Ctypevec *)((nint)self + 8);
			do {
				*_First = (sbyte)_Toupper((byte)*_First, ctypeVec);
				_First = _First + 1;
			} while (_First != _Last);
		}
		return _First;
	}

	/// <summary>
	/// For plain chars, widening and narrowing are identity mappings. Narrow never uses
	/// defaultChar, because every char maps to itself.
	/// </summary>
	public static unsafe sbyte CtypeWiden(std.ctype *self, sbyte _Byte) => _Byte;

	public static unsafe sbyte CtypeNarrow(std.ctype *self, sbyte _Ch, sbyte defaultChar) => _Ch;

	/// <summary>
	/// The stream state is the int at offset 8.
	/// </summary>
	public static unsafe int IosRdState(std.ios_base *self) => *((int *)self + 2);

	public static unsafe bool IosGood(std.ios_base *self) => *((int *)self + 2) == 0;

	public static unsafe bool IosFail(std.ios_base *self)
	{
		// Mask 6 tests values 2 and 4, where 4 is the bit IosInit and IosClear add when no buffer
		// is attached. A state of 1 on its own does not count as failure.
		return (*((int *)self + 2) & 6) != 0;
	}

	/// <summary>
	/// Format flags are at offset 16 and the field width at offset 24.
	/// </summary>
	public static unsafe int IosFlags(std.ios_base *self) => *((int *)self + 4);

	public static unsafe int IosWidth(std.ios_base *self) => *((int *)self + 6);

	/// <summary>
	/// Stores the new width and returns the old one. For example, if the width is 10, calling with
	/// 0 returns 10 and leaves 0 in place.
	/// </summary>
	public static unsafe int IosWidth(std.ios_base *self, int _Newwidth)
	{
		int previous = *((int *)self + 6);
		*((int *)self + 6) = _Newwidth;
		return previous;
	}

	/// <summary>
	/// The virtual base is reached at self plus 76. The stream part is destroyed before the ios
	/// part at that same address, so the derived state goes before the base it depends on.
	/// </summary>
	public static unsafe void StringStreamVirtualBaseDestroy(std.basic_ostringstream *self)
	{
		std.basic_ostringstream *iosBase = (std.basic_ostringstream *)((nint)self + 76);
		StringStreamDestroy(iosBase);
		IosDestroy((std.basic_ios *)iosBase);
	}

	/// <summary>
	/// Sets the stop flag again before each one-second wait and repeats while the wait times out.
	/// Any other result, whether signalled or failed, ends the loop, and the handle is then closed.
	/// </summary>
	public static unsafe void FreeLicenseThread()
	{
		do {
			TerminateLicenseThread = 1;
		} while (WaitForSingleObject(hLicenseThread, 1000) == 0x102);
		CloseHandle(hLicenseThread);
	}

	/// <summary>
	/// Returns 0 when a license thread was running and had to be stopped, and otherwise returns the
	/// LSRelease status.
	/// </summary>
	public static unsafe int ReleaseLicense()
	{
		int status = 0;
		VLSerrorHandle(0);
		// When the thread is running, it is stopped with the same loop as FreeLicenseThread and
		// LSRelease is not called here.
		if (LicenseThreadrunning != 0) {
			do {
				TerminateLicenseThread = 1;
			} while (WaitForSingleObject(hLicenseThread, 1000) == 0x102);
			CloseHandle(hLicenseThread);
		} else {
			status = (int)LSRelease(nethandle, 1, null);
		}
		// Cleanup runs on both paths, after the thread has stopped or the license has been
		// released.
		VLScleanup();
		return status;
	}

	/// <summary>
	/// Returns 0 only when every character is a decimal digit. For example, "123" gives 0, while
	/// "12a", an empty string and null all give 1.
	/// </summary>
	public static unsafe int IsNonNumeric(sbyte *text)
	{
		if ((text != null) && (*text != 0)) {
			sbyte *current = text;
			do {
				if (isdigit((byte)*current) == 0) {
					return 1;
				}
				current = current + 1;
			} while (*current != 0);
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Sets the empty state: capacity 15 means the 16-byte inline buffer is in use, the length is
	/// 0, and the first inline byte is the terminator. Every constructor and tidy routine here
	/// writes these same three fields.
	/// </summary>
	public static unsafe std.basic_string *StringConstruct(std.basic_string *self)
	{
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// The empty state is set before StringAssign runs, so assignment starts from a valid inline
	/// string and does not free an uninitialised pointer. A count of uint.MaxValue means copy to
	/// the end of _Right.
	/// </summary>
	public static unsafe std.basic_string *StringConstruct(std.basic_string *self, std.basic_string *_Right)
	{
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
		StringAssign(self, _Right, 0, uint.MaxValue);
		return self;
	}

	public static unsafe std.basic_string *StringConstruct(std.basic_string *self, sbyte *_Ptr)
	{
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
		uint length = strlen(_Ptr);
		StringAssign(self, _Ptr, length);
		return self;
	}

	/// <summary>
	/// Frees the heap buffer only when the capacity is 16 or more, then resets to the empty inline
	/// state. A second tidy therefore finds capacity 15 and frees nothing.
	/// </summary>
	public static unsafe void StringTidy(std.basic_string *self)
	{
		if (16u <= *((uint *)self + 6)) {
			delete(*((void **)((nint)self + 4)));
		}
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
	}

	public static unsafe std.basic_string *StringOperatorAssign(std.basic_string *self, sbyte *_Ptr)
	{
		uint length = strlen(_Ptr);
		return StringAssign(self, _Ptr, length);
	}

	public static unsafe std.basic_string *StringReplace(std.basic_string *self, uint _Off, uint _N0, sbyte *_Ptr)
	{
		uint length = strlen(_Ptr);
		return StringReplace(self, _Off, _N0, _Ptr, length);
	}

	/// <summary>
	/// For example, a capacity of 15 returns self plus 4, while a capacity of 31 returns the
	/// pointer stored at offset 4. The stored pointer is read as a 32-bit int, in line with the
	/// 28-byte layout.
	/// </summary>
	public static unsafe sbyte *StringCStr(std.basic_string *self)
	{
		nint buffer;
		if (16u <= *((uint *)self + 6)) {
			buffer = *((int *)self + 1);
		} else {
			buffer = (nint)self + 4;
		}
		return (sbyte *)buffer;
	}

	/// <summary>
	/// The length is the count of characters and does not include the terminator.
	/// </summary>
	public static unsafe uint StringSize(std.basic_string *self) => *((uint *)self + 5);

	public static unsafe uint StringFind(std.basic_string *self, sbyte *_Ptr, uint _Off)
	{
		uint length = strlen(_Ptr);
		return StringFind(self, _Ptr, _Off, length);
	}

	/// <summary>
	/// A zero _State leaves the stream untouched. Otherwise the new bits are ORed into the current
	/// state, and 4 is added if the buffer pointer at offset 40 is null. For example, a current
	/// state of 0, a _State of 2 and no buffer give 6.
	/// </summary>
	public static unsafe void IosSetState(std.basic_ios *self, int _State, bool _Except)
	{
		int newState;
		if (_State != 0) {
			int combined = *((int *)self + 2) | _State;
			if (*((std.basic_streambuf **)self + 10) == null) {
				newState = combined | 4;
			} else {
				newState = combined;
			}
			IosBaseClear((std.ios_base *)self, newState, _Except);
		}
	}

	public static unsafe std.basic_streambuf *IosRdbuf(std.basic_ios *self) => *((std.basic_streambuf **)self + 10);

	/// <summary>
	/// The base stream buffer has no storage, so reads, writes and putback report CharTraitsEof and
	/// showmanyc reports 0 characters available.
	/// </summary>
	public static unsafe int StreambufOverflow(std.basic_streambuf *self, int ch) => -1;

	public static unsafe int StreambufPbackfail(std.basic_streambuf *self, int ch) => -1;

	public static unsafe int StreambufShowmanyc(std.basic_streambuf *self) => 0;

	public static unsafe int StreambufUnderflow(std.basic_streambuf *self) => -1;

	/// <summary>
	/// Ignores its arguments and always reports failure: _BADOFF goes in the offset field, _Fpz in
	/// the 64-bit field at offset 8 and ZeroState in the field at offset 16.
	/// </summary>
	public static unsafe std.fpos *StreambufSeekoff(std.basic_streambuf *self, std.fpos *result, int offset, int way, int mode)
	{
		*((int *)result) = _BADOFF;
		*((long *)((nint)result + 8)) = _Fpz;
		*((int *)((nint)result + 16)) = ZeroState;
		return result;
	}

	public static unsafe std.fpos *StreambufSeekpos(std.basic_streambuf *self, std.fpos *result, std.fpos position, int mode)
	{
		*((int *)result) = _BADOFF;
		*((long *)((nint)result + 8)) = _Fpz;
		*((int *)((nint)result + 16)) = ZeroState;
		return result;
	}

	/// <summary>
	/// setbuf does nothing and returns self, sync reports success with 0, and imbue ignores the
	/// locale.
	/// </summary>
	public static unsafe std.basic_streambuf *StreambufSetbuf(std.basic_streambuf *self, sbyte *buffer, int count) => self;

	public static unsafe int StreambufSync(std.basic_streambuf *self) => 0;

	public static unsafe void StreambufImbue(std.basic_streambuf *self, std.locale *locale) {}

	/// <summary>
	/// The string buffer sits at offset 4 of the stream. The result object is filled in and
	/// returned, and the caller is responsible for destroying it.
	/// </summary>
	public static unsafe std.basic_string *StringStreamStr(std.basic_ostringstream *self, std.basic_string *result)
	{
		StringbufStr((std.basic_stringbuf *)((nint)self + 4), result);
		return result;
	}

	/// <summary>
	/// Three null pointers are the empty vector, and no storage is allocated until VectorBuy runs.
	/// </summary>
	public static unsafe std.vector *VectorConstruct(std.vector *self)
	{
		*((uint *)self + 1) = 0;
		*((uint *)self + 2) = 0;
		*((uint *)self + 3) = 0;
		return self;
	}

	/// <summary>
	/// Destroys the strings in first up to last, frees the block, and then clears all three
	/// pointers. A null first skips both the destruction and the free.
	/// </summary>
	public static unsafe void VectorTidy(std.vector *self)
	{
		uint first = *((uint *)self + 1);
		if (first != 0) {
			DestroyRange((std.basic_string *)first, (std.basic_string *)*((uint *)self + 2), (std.allocator<std.basic_string> *)self, default(std._Nonscalar_ptr_iterator_tag));
			delete((void *)first);
		}
		*((uint *)self + 1) = 0;
		*((uint *)self + 2) = 0;
		*((uint *)self + 3) = 0;
	}

	public static unsafe std.vector.iterator *VectorBegin(std.vector *self, std.vector.iterator *result)
	{
		*((std.basic_string **)result) = (std.basic_string *)*((uint *)self + 1);
		return result;
	}

	public static unsafe std.vector.iterator *VectorEnd(std.vector *self, std.vector.iterator *result)
	{
		*((std.basic_string **)result) = (std.basic_string *)*((uint *)self + 2);
		return result;
	}

	public static unsafe std.basic_string *IteratorDereference(std.vector.iterator *self) => *((std.basic_string **)self);

	/// <summary>
	/// Compares addresses only, so iterators into different vectors are never equal unless they
	/// point to the same memory.
	/// </summary>
	public static unsafe bool ConstIteratorNotEqual(std.vector.const_iterator *self, std.vector.const_iterator *_Right) => *((std.basic_string **)self) != *((std.basic_string **)_Right);

	public static unsafe std.basic_string *StringAssign(std.basic_string *self, sbyte *_Ptr)
	{
		uint length = strlen(_Ptr);
		return StringAssign(self, _Ptr, length);
	}

	/// <summary>
	/// True when _Ptr lies in the range from the buffer start up to the length, not including the
	/// end. For example, with length 5 and buffer B, B+4 is inside, while B+5, the terminator, is
	/// not.
	/// </summary>
	public static unsafe bool StringInside(std.basic_string *self, sbyte *_Ptr)
	{
		sbyte *buffer;
		if (16u <= *((uint *)self + 6)) {
			buffer = *((sbyte **)((nint)self + 4));
		} else {
			buffer = (sbyte *)self + 4;
		}
		if (_Ptr < buffer || buffer + *((uint *)self + 5) <= _Ptr) {
			return false;
		}
		return true;
	}

	public static unsafe sbyte *StringMyPtr(std.basic_string *self)
	{
		nint buffer;
		if (16u <= *((uint *)self + 6)) {
			buffer = *((int *)self + 1);
		} else {
			buffer = (nint)self + 4;
		}
		return (sbyte *)buffer;
	}

	public static unsafe sbyte *StringData(std.basic_string *self)
	{
		nint buffer;
		if (16u <= *((uint *)self + 6)) {
			buffer = *((int *)self + 1);
		} else {
			buffer = (nint)self + 4;
		}
		return (sbyte *)buffer;
	}

	public static unsafe std._String_val *StringValConstruct(std._String_val *self, std.allocator<sbyte> *_Al) => self;

	public static unsafe std.allocator<sbyte> *CharAllocatorConstruct(std.allocator<sbyte> *self) => self;

	public static unsafe std.allocator<sbyte> *CharAllocatorConstruct(std.allocator<sbyte> *self, std.allocator<sbyte> *other) => self;

	/// <summary>
	/// The count is ignored, because delete needs only the pointer.
	/// </summary>
	public static unsafe void CharAllocatorDeallocate(std.allocator<sbyte> *self, sbyte *_Ptr, uint count) => delete(_Ptr);

	public static unsafe sbyte *CharAllocatorAllocate(std.allocator<sbyte> *self, uint _Count) => (sbyte *)@new(_Count);

	/// <summary>
	/// Unlike IosSetState, this replaces the state instead of adding to it. IosClear with 0 clears
	/// every bit when a buffer exists, but still yields 4 when there is none.
	/// </summary>
	public static unsafe void IosClear(std.basic_ios *self, int _State, bool _Except)
	{
		int newState;
		if (*((std.basic_streambuf **)self + 10) == null) {
			newState = _State | 4;
		} else {
			newState = _State;
		}
		IosBaseClear((std.ios_base *)self, newState, _Except);
	}

	public static unsafe void StreambufLock(std.basic_streambuf *self) => MutexLock((std._Mutex *)((nint)self + 4));

	/// <summary>
	/// Capacity is the end-of-storage pointer minus first, divided by 28. For example, first 0x1000
	/// and end 0x1054 give 84 / 28 = 3. A null first gives 0.
	/// </summary>
	public static unsafe uint VectorCapacity(std.vector *self)
	{
		std.basic_string *first = (std.basic_string *)*((uint *)self + 1);
		int count;
		if (first == null) {
			count = 0;
		} else {
			count = ((int)*((uint *)self + 3) - (int)first) / 28;
		}
		return (uint)count;
	}

	/// <summary>
	/// Same calculation as VectorCapacity, but using the last pointer, so it counts constructed
	/// strings rather than allocated slots.
	/// </summary>
	public static unsafe uint VectorSize(std.vector *self)
	{
		std.basic_string *first = (std.basic_string *)*((uint *)self + 1);
		int count;
		if (first == null) {
			count = 0;
		} else {
			count = ((int)*((uint *)self + 2) - (int)first) / 28;
		}
		return (uint)count;
	}

	/// <summary>
	/// The pointers are reset without freeing, so the caller must already have released any old
	/// block. A zero capacity leaves an empty vector and returns false.
	/// </summary>
	public static unsafe bool VectorBuy(std.vector *self, uint _Capacity)
	{
		*((uint *)self + 1) = 0;
		*((uint *)self + 2) = 0;
		*((uint *)self + 3) = 0;
		if (_Capacity == 0) {
			return false;
		}
		// 153391689 is the largest count whose byte size fits in 32 bits, since 28 × 153391689 =
		// 4294967292. Larger counts go to VectorLengthError.
		if (153391689u < _Capacity) {
			VectorLengthError(self);
		}
		// For example, a capacity of 3 allocates 84 bytes. First and last both point to the
		// buffer, and end points 84 bytes past it, so the size is 0 and the capacity is 3.
		uint bytes = _Capacity * 28;
		int buffer = (int)@new(bytes);
		*((int *)self + 1) = buffer;
		*((int *)self + 2) = buffer;
		*((int *)self + 3) = (int)bytes + buffer;
		return true;
	}

	/// <summary>
	/// Same steps as VectorTidy: destroy the elements, free the block and null all three pointers.
	/// </summary>
	public static unsafe void VectorClear(std.vector *self)
	{
		uint first = *((uint *)self + 1);
		if (first != 0) {
			DestroyRange((std.basic_string *)first, (std.basic_string *)*((uint *)self + 2), (std.allocator<std.basic_string> *)self, default(std._Nonscalar_ptr_iterator_tag));
			delete((void *)first);
		}
		*((uint *)self + 1) = 0;
		*((uint *)self + 2) = 0;
		*((uint *)self + 3) = 0;
	}

	/// <summary>
	/// Constructs _Count copies of _Val starting at _Ptr and returns the address just past them.
	/// For example, 2 copies return _Ptr plus 56.
	/// </summary>
	public static unsafe std.basic_string *VectorUninitializedFill(std.vector *self, std.basic_string *_Ptr, uint _Count, std.basic_string *_Val)
	{
		UninitializedFill(_Ptr, _Count, _Val, (std.allocator<std.basic_string> *)self, default(std._Nonscalar_ptr_iterator_tag));
		return (std.basic_string *)((int)(_Count * 28) + (nint)_Ptr);
	}

	public static unsafe std._Vector_val *VectorValConstruct(std._Vector_val *self, std.allocator<std.basic_string> *_Al) => self;

	public static unsafe std.allocator<std.basic_string> *StringAllocatorConstruct(std.allocator<std.basic_string> *self) => self;

	public static unsafe std.vector.iterator *IteratorConstruct(std.vector.iterator *self, std.basic_string *_Ptr)
	{
		*((std.basic_string **)self) = _Ptr;
		return self;
	}

	/// <summary>
	/// One step moves 28 bytes, the size of one string.
	/// </summary>
	public static unsafe std.vector.iterator *IteratorIncrement(std.vector.iterator *self)
	{
		*((std.basic_string **)self) = (std.basic_string *)((nint)(*((std.basic_string **)self)) + 28);
		return self;
	}

	public static unsafe std.basic_string *ConstIteratorDereference(std.vector.const_iterator *self) => *((std.basic_string **)self);

	public static unsafe bool ConstIteratorEqual(std.vector.const_iterator *self, std.vector.const_iterator *_Right) => *((std.basic_string **)self) == *((std.basic_string **)_Right);

	/// <summary>
	/// The sentry's success flag is the byte at offset 4.
	/// </summary>
	public static unsafe bool SentryIsOk(std.basic_ostream.sentry *self) => *((sbyte *)self + 4) != 0;

	public static unsafe std.basic_string *StringConstruct(std.basic_string *self, sbyte *_Ptr, uint _Count)
	{
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
		StringAssign(self, _Ptr, _Count);
		return self;
	}

	public static unsafe uint StringMaxSize(std.basic_string *self) => 0xfffffffe;

	/// <summary>
	/// The tied output stream is the pointer at offset 44.
	/// </summary>
	public static unsafe std.basic_ostream *IosTie(std.basic_ios *self) => *((std.basic_ostream **)self + 11);

	/// <summary>
	/// Base initialisation runs first. Then the buffer is stored, the tie is cleared, and the fill
	/// character becomes the widened space (32). A null buffer sets bit 4 in the state. Streams
	/// that are not standard get the int at offset 4 set to 0 instead of being registered.
	/// </summary>
	public static unsafe void IosInit(std.basic_ios *self, std.basic_streambuf *_Strbuf, bool _Isstd)
	{
		IosBaseInit((std.ios_base *)self);
		*((std.basic_streambuf **)self + 10) = _Strbuf;
		*((std.basic_ostream **)self + 11) = null;
		*((sbyte *)self + 48) = IosWiden(self, 32);
		if (_Strbuf == null) {
			int newState = *((int *)self + 2) | 4;
			IosBaseClear((std.ios_base *)self, newState, false);
		}
		if (_Isstd) {
			IosBaseAddStandard((std.ios_base *)self);
		} else {
			*((int *)self + 1) = 0;
		}
	}

	public static unsafe void StreambufUnlock(std.basic_streambuf *self) => MutexUnlock((std._Mutex *)((nint)self + 4));

	/// <summary>
	/// Builds state bits from the open mode. For example, mode 1 gives 2, mode 2 gives 4, mode 3
	/// gives 0, and mode 11 gives 8.
	/// </summary>
	public static unsafe int StringbufGetState(std.basic_stringbuf *self, int _Mode)
	{
		int state = 0;
		if ((_Mode & 1) == 0) {
			state = 4;
		}
		if ((_Mode & 2) == 0) {
			state = state | 2;
		}
		if ((_Mode & 8) != 0) {
			state = state | 8;
		}
		return state;
	}

	public static unsafe uint VectorMaxSize(std.vector *self) => 153391689u;

	/// <summary>
	/// Destroys the strings in the range but leaves the storage allocated.
	/// </summary>
	public static unsafe void VectorDestroy(std.vector *self, std.basic_string *_First, std.basic_string *_Last) => DestroyRange(_First, _Last, (std.allocator<std.basic_string> *)self, default(std._Nonscalar_ptr_iterator_tag));

	public static unsafe std.allocator<std.basic_string> *StringAllocatorConstruct(std.allocator<std.basic_string> *self, std.allocator<std.basic_string> *other) => self;

	public static unsafe void StringAllocatorDeallocate(std.allocator<std.basic_string> *self, std.basic_string *_Ptr, uint count) => delete(_Ptr);

	/// <summary>
	/// The byte size is count × 28, so 4 strings request 112 bytes.
	/// </summary>
	public static unsafe std.basic_string *StringAllocatorAllocate(std.allocator<std.basic_string> *self, uint _Count) => (std.basic_string *)@new(_Count * 28);

	public static unsafe std.vector.const_iterator *ConstIteratorConstruct(std.vector.const_iterator *self, std.basic_string *_Ptr)
	{
		*((std.basic_string **)self) = _Ptr;
		return self;
	}

	public static unsafe uint CharAllocatorMaxSize(std.allocator<sbyte> *self) => uint.MaxValue;

	public static unsafe uint StringAllocatorMaxSize(std.allocator<std.basic_string> *self) => 153391689u;

	/// <summary>
	/// Moves by _Off whole strings, so a negative offset moves backwards. For example, an offset of
	/// 2 adds 56 bytes.
	/// </summary>
	public static unsafe std.vector.iterator *IteratorAdvance(std.vector.iterator *self, int _Off)
	{
		*((std.basic_string **)self) = (std.basic_string *)((nint)(*((std.basic_string **)self)) + _Off * 28);
		return self;
	}

	/// <summary>
	/// The byte distance divided by 28; iterators 56 bytes apart give 2.
	/// </summary>
	public static unsafe int ConstIteratorDifference(std.vector.const_iterator *self, std.vector.const_iterator *_Right) => ((int)(*((std.basic_string **)self)) - (int)(*((std.basic_string **)_Right))) / 28;

	/// <summary>
	/// typeHint is never read and only selects the overload.
	/// </summary>
	public static unsafe sbyte *AllocateChars(uint _Count, sbyte *typeHint) => (sbyte *)@new(_Count);

	public static unsafe void UninitializedFill(std.basic_string *_First, uint _Count, std.basic_string *_Val, std.allocator<std.basic_string> *_Al) => UninitializedFill(_First, _Count, _Val, _Al, default(std._Nonscalar_ptr_iterator_tag));

	public static unsafe void DestroyRange(std.basic_string *_First, std.basic_string *_Last, std.allocator<std.basic_string> *_Al) => DestroyRange(_First, _Last, _Al, default(std._Nonscalar_ptr_iterator_tag));

	public static unsafe std.basic_string *VectorUninitializedCopy(std.vector *self, std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Ptr) => UninitializedCopy(_First, _Last, _Ptr, (std.allocator<std.basic_string> *)self, default(std._Nonscalar_ptr_iterator_tag));

	/// <summary>
	/// Assigns a copy of _Val into each string that is already constructed. _Last must be reachable
	/// from _First in 28-byte steps, or the loop does not stop.
	/// </summary>
	public static unsafe void FillRange(std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Val)
	{
		if (_First != _Last) {
			do {
				StringAssign(_First, _Val, 0, uint.MaxValue);
				_First = (std.basic_string *)((int)_First + 28);
			} while (_First != _Last);
		}
	}

	public static unsafe std.basic_string *CopyBackward(std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Dest) => CopyBackward(_First, _Last, _Dest, default(std._Nonscalar_ptr_iterator_tag));

	public static unsafe std.basic_string *AllocateStrings(uint _Count, std.basic_string *typeHint) => (std.basic_string *)@new(_Count * 28);

	public static unsafe std.basic_string *StringOperatorAssign(std.basic_string *self, std.basic_string *_Right) => StringAssign(self, _Right, 0, uint.MaxValue);

	public static unsafe sbyte IosFill(std.basic_ios *self) => *((sbyte *)self + 48);

	public static unsafe std.basic_string *StringAssign(std.basic_string *self, std.basic_string *_Right) => StringAssign(self, _Right, 0, uint.MaxValue);

	/// <summary>
	/// The non-scalar tag sends work to the element-by-element overloads, because strings need
	/// their own construction and destruction rather than raw byte copies.
	/// </summary>
	public static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.basic_string **first, std.basic_string **last) => default(std._Nonscalar_ptr_iterator_tag);

	/// <summary>
	/// Each string's heap buffer is freed and the string is reset to the empty inline state. The
	/// block holding the strings is not freed.
	/// </summary>
	public static unsafe void DestroyRange(std.basic_string *_First, std.basic_string *_Last, std.allocator<std.basic_string> *_Al, std._Nonscalar_ptr_iterator_tag category)
	{
		if (_First != _Last) {
			do {
				if (16u <= *((uint *)_First + 6)) {
					delete(*((void **)((nint)_First + 4)));
				}
				*((uint *)_First + 6) = 15;
				*((uint *)_First + 5) = 0;
				*((sbyte *)_First + 4) = 0;
				_First = (std.basic_string *)((int)_First + 28);
			} while (_First != _Last);
		}
	}

	public static unsafe std.basic_string *UninitializedCopy(std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Dest, std.allocator<std.basic_string> *_Al) => UninitializedCopy(_First, _Last, _Dest, _Al, default(std._Nonscalar_ptr_iterator_tag));

	/// <summary>
	/// Walks from the end, so a destination that overlaps the source further along is read before
	/// it is written. Returns the start of the destination; for example, 2 strings copied to end D
	/// return D minus 56.
	/// </summary>
	public static unsafe std.basic_string *CopyBackward(std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Dest, std._Nonscalar_ptr_iterator_tag category)
	{
		if (_First != _Last) {
			do {
				_Last = (std.basic_string *)((int)_Last - 28);
				_Dest = (std.basic_string *)((int)_Dest - 28);
				StringAssign(_Dest, _Last, 0, uint.MaxValue);
			} while (_Last != _First);
		}
		return _Dest;
	}

	public static unsafe void StringAllocatorConstructElement(std.allocator<std.basic_string> *self, std.basic_string *_Ptr, std.basic_string *_Val) => ConstructString(_Ptr, _Val);

	public static unsafe void StringAllocatorDestroy(std.allocator<std.basic_string> *self, std.basic_string *_Ptr)
	{
		if (16u <= *((uint *)_Ptr + 6)) {
			delete(*((void **)((nint)_Ptr + 4)));
		}
		*((uint *)_Ptr + 6) = 15;
		*((uint *)_Ptr + 5) = 0;
		*((sbyte *)_Ptr + 4) = 0;
	}

	/// <summary>
	/// A null _Ptr skips construction. If StringAssign throws, the placement delete does nothing,
	/// so the storage stays with whoever allocated it.
	/// </summary>
	public static unsafe void ConstructString(std.basic_string *_Ptr, std.basic_string *_Val)
	{
		bool constructed = false;
		try {
			if (_Ptr != null) {
				*((uint *)_Ptr + 6) = 15;
				*((uint *)_Ptr + 5) = 0;
				*((sbyte *)_Ptr + 4) = 0;
				StringAssign(_Ptr, _Val, 0, uint.MaxValue);
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(_Ptr, _Ptr);
			}
		}
	}

	public static unsafe void DestroyString(std.basic_string *_Ptr)
	{
		if (16u <= *((uint *)_Ptr + 6)) {
			delete(*((void **)((nint)_Ptr + 4)));
		}
		*((uint *)_Ptr + 6) = 15;
		*((uint *)_Ptr + 5) = 0;
		*((sbyte *)_Ptr + 4) = 0;
	}

	/// <summary>
	/// Releases the string's buffer first. Bit 1 of flags then decides whether the 28-byte object
	/// itself is also freed, and self is returned either way.
	/// </summary>
	public static unsafe void *StringDeletingDestructor(std.basic_string *self, uint flags)
	{
		if (16u <= *((uint *)self + 6)) {
			delete(*((void **)((nint)self + 4)));
		}
		*((uint *)self + 6) = 15;
		*((uint *)self + 5) = 0;
		*((sbyte *)self + 4) = 0;
		if ((flags & 1) != 0) {
			delete(self);
		}
		return self;
	}
}
