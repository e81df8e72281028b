using System.Runtime.InteropServices;

internal partial class Module
{
	public static int _BADOFF = -1;

	public static long _Fpz;

	public static int ZeroState;

	public static int TerminateLicenseThread;

	public static int LicenseThreadrunning;

	public static unsafe void *hLicenseThread;

	public static uint nethandle;

	public static unsafe std.locale.facet *CtypeFacet;

	public static unsafe std.b *StringAssign(std.b *self, sbyte *_Ptr, uint _Count)
	{
		// Text inside the string is taken by its offset, before any storage changes.
		if (StringInside(self, _Ptr)) {
			return StringAssign(self, self, (uint)(_Ptr - StringMyPtr(self)), _Count);
		}
		if (*((uint *)self + 6) < _Count) {
			sbyte *storage = AllocateChars(_Count + 1, null);
			if (((uint)16) <= *((uint *)self + 6)) {
				delete(*((void **)((nint)self + 4)));
			}
			// The whole pointer slot is written, so its 4- and 8-byte reads agree.
			*((void **)((nint)self + 4)) = storage;
			*((uint *)self + 6) = _Count;
		}
		CharTraitsMove(StringMyPtr(self), _Ptr, _Count);
		*((uint *)self + 5) = _Count;
		*(StringMyPtr(self) + _Count) = 0;
		return self;
	}

	public static unsafe std.b *StringAssign(std.b *self, std.b *_Right, uint _Roff, uint _Count)
	{
		uint available = StringSize(_Right) - _Roff;
		if (available < _Count) {
			_Count = available;
		}
		if (self != _Right) {
			return StringAssign(self, StringMyPtr(_Right) + _Roff, _Count);
		}
		CharTraitsMove(StringMyPtr(self), StringMyPtr(self) + _Roff, _Count);
		*((uint *)self + 5) = _Count;
		*(StringMyPtr(self) + _Count) = 0;
		return self;
	}

	public static unsafe std.b *StringReplace(std.b *self, uint _Off, uint _N0, sbyte *_Ptr, uint _Count)
	{
		uint size = StringSize(self);
		if (size - _Off < _N0) {
			_N0 = size - _Off;
		}
		// The new text is put together in storage of its own, so _Ptr may lie inside the string.
		uint length = size - _N0 + _Count;
		sbyte *text = StringMyPtr(self);
		sbyte *storage = AllocateChars(length, null);
		CharTraitsMove(storage, text, _Off);
		CharTraitsMove(storage + _Off, _Ptr, _Count);
		CharTraitsMove(storage + _Off + _Count, text + _Off + _N0, size - _Off - _N0);
		StringAssign(self, storage, length);
		delete(storage);
		return self;
	}

	public static unsafe uint StringFind(std.b *self, sbyte *_Ptr, uint _Off, uint _Count)
	{
		uint size = StringSize(self);
		if (_Count == 0 && _Off <= size) {
			return _Off;
		}
		if (_Off < size && _Count <= size - _Off) {
			sbyte *text = StringMyPtr(self);
			sbyte *last = text + (size - _Count + 1);
			for (sbyte *current = text + _Off; (current = CharTraitsFind(current, (uint)(last - current), _Ptr)) != null; current++) {
				if (CharTraitsCompare(current, _Ptr, _Count) == 0) {
					return (uint)(current - text);
				}
			}
		}
		return uint.MaxValue;
	}

	public static unsafe void UninitializedFill(std.b *_First, uint _Count, std.b *_Val, std.cf *_Al, std._Nonscalar_ptr_iterator_tag category)
	{
		std.b *next = _First;
		try {
			for (; _Count != 0; _Count--) {
				ConstructString(next, _Val);
				next = (std.b *)((int)next + 28);
			}
		}
		catch {
			DestroyRange(_First, next, _Al, category);
			throw;
		}
	}

	public static unsafe std.b *UninitializedCopy(std.b *_First, std.b *_Last, std.b *_Dest, std.cf *_Al, std._Nonscalar_ptr_iterator_tag category)
	{
		std.b *next = _Dest;
		try {
			for (; _First != _Last; _First = (std.b *)((int)_First + 28)) {
				ConstructString(next, _First);
				next = (std.b *)((int)next + 28);
			}
		}
		catch {
			DestroyRange(_Dest, next, _Al, category);
			throw;
		}
		return next;
	}

	public static unsafe void VectorLengthError(std.av *self)
	{
		std.logic_error error = default;
		std.b *message = (std.b *)((nint)(&error) + 12);
		fixed (byte *text = "vector<T> too long"u8) {
			StringConstruct(message, (sbyte *)text, 18u);
		}
		string what = new string(LogicErrorWhat(&error));
		StringTidy(message);
		throw new SEHException(what);
	}

	public static unsafe std.e *CtypeConstruct(std.e *self, int table, bool deleteTable, uint refs)
	{
		*((uint *)self + 1) = refs;
		*((_Ctypevec *)((nint)self + 8)) = _Getctype();
		if (table != 0) {
			CtypeTidy(self);
			*((int *)self + 4) = table;
			*((int *)self + 5) = deleteTable ? -1 : 0;
		}
		return self;
	}

	public static unsafe void LocaleAddReference(int implementation)
	{
		std._Lockit lockit;
		tl(&lockit, 0);
		*((int *)((nint)implementation + 4)) += 1;
		tk(&lockit);
	}

	public static unsafe sbyte IosWiden(std.cc *self, sbyte _Byte)
	{
		std._Lockit lockit;
		tl(&lockit, 0);
		fixed (std.locale.facet **facet = &CtypeFacet) {
			CtypeGetCategory(facet);
		}
		tk(&lockit);
		return CtypeWiden((std.e *)CtypeFacet, _Byte);
	}

	// The string buffer keeps, in 4-byte slots, its mutex at +4, the read area (first, next, end) at
	// +8/+12/+16, the write area at +20/+24/+28, its state at +32 and the storage it owns at +36.
	public static unsafe std.bf *StringStreamConstruct(std.bf *self, std.b *_Str, int _Mode)
	{
		std.ce *buffer = (std.ce *)((nint)self + 4);
		tv((std._Mutex *)((nint)buffer + 4));
		int state = StringbufGetState(buffer, _Mode);
		uint count = StringSize(_Str);
		uint storage = 0;
		if (count != 0) {
			storage = (uint)AllocateChars(count, null);
			CharTraitsMove((sbyte *)storage, StringCStr(_Str), count);
		}
		for (int slot = 2; slot <= 7; slot++) {
			*((uint *)buffer + slot) = 0;
		}
		if ((state & 4) == 0) {
			*((uint *)buffer + 2) = storage;
			*((uint *)buffer + 3) = storage;
			*((uint *)buffer + 4) = storage + count;
		}
		if ((state & 2) == 0) {
			*((uint *)buffer + 5) = storage;
			*((uint *)buffer + 6) = storage + count;
			*((uint *)buffer + 7) = storage + count;
		}
		*((int *)buffer + 8) = state;
		*((uint *)buffer + 9) = storage;
		IosInit((std.cc *)((nint)self + 76), (std.cd *)buffer, false);
		return self;
	}

	public static unsafe std.b *StringbufStr(std.ce *self, std.b *result)
	{
		uint first;
		uint end;
		if ((*((int *)self + 8) & 2) == 0 && *((uint *)self + 5) != 0) {
			first = *((uint *)self + 5);
			end = *((uint *)self + 6);
		} else if ((*((int *)self + 8) & 4) == 0 && *((uint *)self + 2) != 0) {
			first = *((uint *)self + 2);
			end = *((uint *)self + 4);
		} else {
			return StringConstruct(result);
		}
		return StringConstruct(result, (sbyte *)first, end - first);
	}

	public static unsafe void StringStreamDestroy(std.bf *self)
	{
		// self is the virtual base at +76, so the buffer sits 72 bytes before it.
		std.ce *buffer = (std.ce *)((nint)self - 72);
		uint storage = *((uint *)buffer + 9);
		if (storage != 0) {
			delete((void *)storage);
		}
		*((uint *)buffer + 9) = 0;
		tt((std._Mutex *)((nint)buffer + 4));
	}

	public static unsafe void IosDestroy(std.cc *self) => tn((std.ios_base *)self);

	public static unsafe void VectorInsert(std.av *self, std.av.iterator _Where, uint _Count, std.b *_Val)
	{
		if (_Count == 0) {
			return;
		}
		uint size = VectorSize(self);
		if (VectorMaxSize(self) - size < _Count) {
			VectorLengthError(self);
		}
		// A copy of the value, as _Val may be an element that the insertion moves.
		std.b value;
		StringConstruct(&value, _Val);
		std.b *first = (std.b *)*((uint *)self + 1);
		std.b *last = (std.b *)*((uint *)self + 2);
		std.b *where = *((std.b **)&_Where);
		uint capacity = VectorCapacity(self);
		if (capacity < size + _Count) {
			uint grown = capacity + (_Count < capacity ? capacity : _Count);
			std.b *storage = StringAllocatorAllocate((std.cf *)self, grown);
			std.b *end = VectorUninitializedCopy(self, first, where, storage);
			end = VectorUninitializedFill(self, end, _Count, &value);
			VectorUninitializedCopy(self, where, last, end);
			if (first != null) {
				DestroyRange(first, last, (std.cf *)self);
				StringAllocatorDeallocate((std.cf *)self, first, capacity);
			}
			*((int *)self + 1) = (int)storage;
			*((int *)self + 2) = (int)(storage + size + _Count);
			*((int *)self + 3) = (int)(storage + grown);
		} else if ((uint)(last - where) < _Count) {
			// The hole runs past the last element: the tail moves up into raw storage.
			VectorUninitializedCopy(self, where, last, where + _Count);
			VectorUninitializedFill(self, last, _Count - (uint)(last - where), &value);
			FillRange(where, last, &value);
			*((int *)self + 2) = (int)(last + _Count);
		} else {
			VectorUninitializedCopy(self, last - _Count, last, last);
			CopyBackward(where, last - _Count, last);
			FillRange(where, where + _Count, &value);
			*((int *)self + 2) = (int)(last + _Count);
		}
		StringTidy(&value);
	}
}
