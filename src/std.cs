/*
 * Declares the library types as opaque blocks of the byte sizes that Module's offsets assume, so
 * Module reads and writes their fields by offset rather than through members. The sizes nest. The
 * 172-byte stream holds a 72-byte stringbuf from +4 and a 96-byte basic_ios from +76. The 40-byte
 * logic_error ends with a 28-byte string at +12. Types declared without a size are used through
 * pointers or as tags in the code shown.
 */
using System.Runtime.InteropServices;

namespace std
{
	/// <summary>
	/// Holds inline text or a heap pointer at +4, the size at +20 and the capacity at +24; 28 is
	/// also the element stride in the uninitialized copy and fill.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct basic_string
	{
	}

	/// <summary>
	/// First, last and end of storage sit at +4, +8 and +12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct vector
	{
		internal unsafe struct iterator
		{
			/// <summary>
			/// VectorInsert reads this pointer directly as the insertion position.
			/// </summary>
			public basic_string *_Ptr;
		}

		internal unsafe struct const_iterator
		{
			public basic_string *_Ptr;
		}
	}

	// The stream part, its stringbuf at +4 and its basic_ios at +76.
	[StructLayout(LayoutKind.Sequential, Size = 172)]
	internal struct basic_ostringstream
	{
	}

	internal struct allocator<T>
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct fpos
	{
	}

	// The buffer and tie sit in pointer slots 10 and 11, which need 96 bytes in a 64-bit process.
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	internal struct basic_ios
	{
	}

	internal struct basic_streambuf
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 72)]
	internal struct basic_stringbuf
	{
	}

	internal struct _String_val
	{
	}

	internal struct _Vector_val
	{
	}

	/// <summary>
	/// Holds refs at +4 and a 16-byte _Ctypevec at +8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct ctype
	{
	}

	internal struct basic_ostream
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct sentry
		{
		}
	}

	internal struct ios_base
	{
	}

	/// <summary>
	/// Holds only the implementation pointer, whose reference count sits at +4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct locale
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct facet
		{
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct logic_error
	{
	}

	internal struct a
	{
	}

	internal struct _Locinfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Lockit
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Mutex
	{
	}

	internal struct _Nonscalar_ptr_iterator_tag
	{
	}

	internal struct _String_base
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Timevec
	{
	}
}

/// <summary>
/// Copied whole into a ctype at +8, which puts table at +16 and deleteTable at +20; deleteTable is
/// -1 when set from true.
/// </summary>
internal struct _Ctypevec
{
	public uint handle;
	public uint codePage;
	public int table;
	public int deleteTable;
}

internal struct exception
{
}

internal struct bad_cast
{
}

internal struct _iobuf
{
}

internal struct _vlsmachineID
{
}

internal struct CHALLENGE
{
}

internal struct feature_info_struct
{
}

internal struct VLSserverInfo
{
}

internal struct discover_info_type
{
}

internal struct hostent
{
}

internal struct HWND__
{
}

internal struct _s__ThrowInfo
{
}

internal struct _SECURITY_ATTRIBUTES
{
}

internal struct _STARTUPINFOA
{
}

internal struct _PROCESS_INFORMATION
{
}

internal struct _OVERLAPPED
{
}

internal struct _OSVERSIONINFOA
{
}

internal struct _ACL
{
}
