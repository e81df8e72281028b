/*
 * Implements, over raw memory reached by fixed byte offsets, a 28-byte narrow string, a vector of
 * such strings, a ctype facet and an output string stream with its stringbuf. The string writes
 * shown here end in the pointer overload of StringAssign, which grows storage, copies the text and
 * writes the size and terminator; the substring assign and StringReplace route through it.
 * UninitializedCopy and UninitializedFill build strings in raw storage and, if a copy throws,
 * destroy those already built before rethrowing, while VectorInsert fills raw storage through the
 * vector's copy and fill routines. The stream constructor copies its string into storage the
 * buffer owns; StringbufStr reads it back and StringStreamDestroy frees it. The static fields are
 * process-wide, and IosWiden fills CtypeFacet under a lock.
 */
using System.Runtime.InteropServices;

internal partial class Module
{
	public static int _BADOFF = -1;

	public static long _Fpz;

	public static int ZeroState;

	/// <summary>
	/// Set to 1 by ReleaseLicense when the thread is running, and by FreeLicenseThread, as the
	/// tests show.
	/// </summary>
	public static int TerminateLicenseThread;

	/// <summary>
	/// While this is 0, ReleaseLicense refuses with a nonzero status.
	/// </summary>
	public static int LicenseThreadrunning;

	public static unsafe void *hLicenseThread;

	public static uint nethandle;

	/// <summary>
	/// The shared ctype facet that IosWiden fills on first use while the lock is held and reuses
	/// after that.
	/// </summary>
	public static unsafe std.locale.facet *CtypeFacet;

	/// <summary>
	/// Copies _Count chars from _Ptr over the text, with capacity at +24 and size at +20. When
	/// capacity is below _Count, a block of _Count + 1 chars is allocated, with room for the
	/// terminator. The old block is freed only if capacity was 16 or more, because smaller
	/// capacities keep the text inside the object. Example: assigning 40 chars to a short string
	/// allocates 41 and sets capacity 40.
	/// </summary>
	public static unsafe std.basic_string *StringAssign(std.basic_string *self, sbyte *_Ptr, uint _Count)
	{
		// Text inside the string is taken by its offset, before any storage changes.
		if (StringInside(self, _Ptr)) {
			return StringAssign(self, self, (uint)(_Ptr - StringMyPtr(self)), _Count);
		}
		if (*((uint *)self + 6) < _Count) {
			sbyte *storage = AllocateChars(_Count + 1, null);
			if (16u <= *((uint *)self + 6)) {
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

	/// <summary>
	/// Assigns _Count chars from _Roff of _Right, with _Count clamped to what remains: for "alpha B
	/// gamma" (13 chars) and _Roff 8, any larger _Count becomes 5 and gives "gamma".
	/// </summary>
	public static unsafe std.basic_string *StringAssign(std.basic_string *self, std.basic_string *_Right, uint _Roff, uint _Count)
	{
		uint available = StringSize(_Right) - _Roff;
		if (available < _Count) {
			_Count = available;
		}
		// From another string, the pointer overload does the work. From itself, the text moves
		// down in place, which needs no new storage because _Count cannot exceed the current size.
		if (self != _Right) {
			return StringAssign(self, StringMyPtr(_Right) + _Roff, _Count);
		}
		CharTraitsMove(StringMyPtr(self), StringMyPtr(self) + _Roff, _Count);
		*((uint *)self + 5) = _Count;
		*(StringMyPtr(self) + _Count) = 0;
		return self;
	}

	/// <summary>
	/// Replaces _N0 chars at _Off with _Count chars from _Ptr, with _N0 clamped to the chars after
	/// _Off. Example: "alpha beta gamma" (16), _Off 6, _N0 4, "B" gives length 16 - 4 + 1 = 13,
	/// built from "alpha ", "B" and " gamma".
	/// </summary>
	public static unsafe std.basic_string *StringReplace(std.basic_string *self, uint _Off, uint _N0, sbyte *_Ptr, uint _Count)
	{
		uint size = StringSize(self);
		if (size - _Off < _N0) {
			_N0 = size - _Off;
		}
		// The new text is put together in storage of its own, so _Ptr may lie inside the string.
		uint length = size - _N0 + _Count;
		sbyte *text = StringMyPtr(self);
		// No room is kept for a terminator here, because StringAssign copies exactly length chars
		// and writes its own; the temporary block is freed right after.
		sbyte *storage = AllocateChars(length, null);
		CharTraitsMove(storage, text, _Off);
		CharTraitsMove(storage + _Off, _Ptr, _Count);
		CharTraitsMove(storage + _Off + _Count, text + _Off + _N0, size - _Off - _N0);
		StringAssign(self, storage, length);
		delete(storage);
		return self;
	}

	/// <summary>
	/// Returns the offset of the first match of _Count chars of _Ptr at or after _Off, or
	/// uint.MaxValue when there is none.
	/// </summary>
	public static unsafe uint StringFind(std.basic_string *self, sbyte *_Ptr, uint _Off, uint _Count)
	{
		uint size = StringSize(self);
		// An empty pattern matches at _Off itself, even at the very end.
		if (_Count == 0 && _Off <= size) {
			return _Off;
		}
		if (_Off < size && _Count <= size - _Off) {
			sbyte *text = StringMyPtr(self);
			// last is one past the final start that leaves room for a full match. CharTraitsFind
			// looks for the pattern's first char among the remaining starts, and each hit is
			// compared in full. Example: "beta" in "alpha beta gamma" from 0 scans starts 0..12,
			// finds 'b' at 6, matches and returns 6; from 7 no 'b' is found.
			sbyte *last = text + (size - _Count + 1);
			for (sbyte *current = text + _Off; (current = CharTraitsFind(current, (uint)(last - current), _Ptr)) != null; current++) {
				if (CharTraitsCompare(current, _Ptr, _Count) == 0) {
					return (uint)(current - text);
				}
			}
		}
		return uint.MaxValue;
	}

	/// <summary>
	/// Copy-constructs _Count strings from _Val at 28-byte steps, the size of basic_string.
	/// </summary>
	public static unsafe void UninitializedFill(std.basic_string *_First, uint _Count, std.basic_string *_Val, std.allocator<std.basic_string> *_Al, std._Nonscalar_ptr_iterator_tag category)
	{
		std.basic_string *next = _First;
		try {
			for (; _Count != 0; _Count--) {
				ConstructString(next, _Val);
				next = (std.basic_string *)((int)next + 28);
			}
		}
		catch {
			// Destroys only [_First, next), the strings already built, so a failed copy leaves no
			// half-built range behind.
			DestroyRange(_First, next, _Al, category);
			throw;
		}
	}

	/// <summary>
	/// Uses the same scheme to copy [_First, _Last) to _Dest, and returns one past the last string
	/// built as the next place to write.
	/// </summary>
	public static unsafe std.basic_string *UninitializedCopy(std.basic_string *_First, std.basic_string *_Last, std.basic_string *_Dest, std.allocator<std.basic_string> *_Al, std._Nonscalar_ptr_iterator_tag category)
	{
		std.basic_string *next = _Dest;
		try {
			for (; _First != _Last; _First = (std.basic_string *)((int)_First + 28)) {
				ConstructString(next, _First);
				next = (std.basic_string *)((int)next + 28);
			}
		}
		catch {
			DestroyRange(_Dest, next, _Al, category);
			throw;
		}
		return next;
	}

	/// <summary>
	/// Builds a logic_error whose message string sits at +12 and takes its what() text. It then
	/// frees the message and throws an SEHException carrying that text; 18 is the message length.
	/// </summary>
	public static unsafe void VectorLengthError(std.vector *self)
	{
		std.logic_error error = default;
		std.basic_string *message = (std.basic_string *)((nint)(&error) + 12);
		fixed (byte *text = "vector<T> too long"u8) {
			StringConstruct(message, (sbyte *)text, 18u);
		}
		string what = new string(LogicErrorWhat(&error));
		StringTidy(message);
		throw new SEHException(what);
	}

	/// <summary>
	/// Stores refs at +4 and the _Ctypevec from _Getctype at +8. A nonzero table replaces the
	/// fetched one after CtypeTidy runs on it, and +20 records ownership as -1 when deleteTable is
	/// true, otherwise 0.
	/// </summary>
	public static unsafe std.ctype *CtypeConstruct(std.ctype *self, int table, bool deleteTable, uint refs)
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

	/// <summary>
	/// Raises the reference count at +4 of a locale implementation while a lock is held; the tests
	/// see a copy-constructed locale raise it by one.
	/// </summary>
	public static unsafe void LocaleAddReference(int implementation)
	{
		std._Lockit lockit;
		LockitConstruct(&lockit, 0);
		*((int *)((nint)implementation + 4)) += 1;
		LockitDestroy(&lockit);
	}

	/// <summary>
	/// CtypeGetCategory runs under the lock so that CtypeFacet is filled once and kept after that;
	/// widening then uses the shared facet after the lock is released.
	/// </summary>
	public static unsafe sbyte IosWiden(std.basic_ios *self, sbyte _Byte)
	{
		std._Lockit lockit;
		LockitConstruct(&lockit, 0);
		fixed (std.locale.facet **facet = &CtypeFacet) {
			CtypeGetCategory(facet);
		}
		LockitDestroy(&lockit);
		return CtypeWiden((std.ctype *)CtypeFacet, _Byte);
	}

	// The string buffer keeps, in 4-byte slots, its mutex at +4, the read area (first, next, end) at
	// +8/+12/+16, the write area at +20/+24/+28, its state at +32 and the storage it owns at +36.
	public static unsafe std.basic_ostringstream *StringStreamConstruct(std.basic_ostringstream *self, std.basic_string *_Str, int _Mode)
	{
		std.basic_stringbuf *buffer = (std.basic_stringbuf *)((nint)self + 4);
		MutexConstruct((std._Mutex *)((nint)buffer + 4));
		// The mode gives the state bits: in the tests, mode 2 gives 4, which skips the read area,
		// and mode 1 gives 2, which skips the write area.
		int state = StringbufGetState(buffer, _Mode);
		uint count = StringSize(_Str);
		uint storage = 0;
		// The text is copied without a terminator into a block the buffer owns; an empty string
		// leaves every area pointer at 0.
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
		// The write area's next and end both start after the copied text. Example: "alpha beta" in
		// mode 2 sets first = storage and next = end = storage + 10.
		if ((state & 2) == 0) {
			*((uint *)buffer + 5) = storage;
			*((uint *)buffer + 6) = storage + count;
			*((uint *)buffer + 7) = storage + count;
		}
		*((int *)buffer + 8) = state;
		*((uint *)buffer + 9) = storage;
		// The basic_ios part at +76 is tied to this buffer.
		IosInit((std.basic_ios *)((nint)self + 76), (std.basic_streambuf *)buffer, false);
		return self;
	}

	/// <summary>
	/// Returns the written text [first, next) when writing is allowed and a write area exists.
	/// Otherwise it returns the readable text [first, end) if there is one, and otherwise an empty
	/// string.
	/// </summary>
	public static unsafe std.basic_string *StringbufStr(std.basic_stringbuf *self, std.basic_string *result)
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

	public static unsafe void StringStreamDestroy(std.basic_ostringstream *self)
	{
		// self is the virtual base at +76, so the buffer sits 72 bytes before it.
		std.basic_stringbuf *buffer = (std.basic_stringbuf *)((nint)self - 72);
		uint storage = *((uint *)buffer + 9);
		if (storage != 0) {
			delete((void *)storage);
		}
		*((uint *)buffer + 9) = 0;
		MutexDestroy((std._Mutex *)((nint)buffer + 4));
	}

	public static unsafe void IosDestroy(std.basic_ios *self) => IosBaseDestroy((std.ios_base *)self);

	/// <summary>
	/// Inserts _Count copies of _Val before _Where. The vector keeps first, last and end of storage
	/// at +4, +8 and +12, and its allocator is the object itself.
	/// </summary>
	public static unsafe void VectorInsert(std.vector *self, std.vector.iterator _Where, uint _Count, std.basic_string *_Val)
	{
		if (_Count == 0) {
			return;
		}
		uint size = VectorSize(self);
		// The check is written as a subtraction so that it cannot overflow the way size + _Count
		// could.
		if (VectorMaxSize(self) - size < _Count) {
			VectorLengthError(self);
		}
		// A copy of the value, as _Val may be an element that the insertion moves.
		std.basic_string value;
		StringConstruct(&value, _Val);
		std.basic_string *first = (std.basic_string *)*((uint *)self + 1);
		std.basic_string *last = (std.basic_string *)*((uint *)self + 2);
		std.basic_string *where = *((std.basic_string **)&_Where);
		uint capacity = VectorCapacity(self);
		if (capacity < size + _Count) {
			// Grows by the larger of the old capacity and _Count, or by _Count on a tie. Appending
			// one at a time from empty gives 1, 2 and 4; inserting 2 into a full vector of 4 gives
			// 8.
			uint grown = capacity + (_Count < capacity ? capacity : _Count);
			std.basic_string *storage = StringAllocatorAllocate((std.allocator<std.basic_string> *)self, grown);
			std.basic_string *end = VectorUninitializedCopy(self, first, where, storage);
			end = VectorUninitializedFill(self, end, _Count, &value);
			VectorUninitializedCopy(self, where, last, end);
			// The old elements were copied rather than moved, so they are destroyed and their
			// block is returned with the old capacity.
			if (first != null) {
				DestroyRange(first, last, (std.allocator<std.basic_string> *)self);
				StringAllocatorDeallocate((std.allocator<std.basic_string> *)self, first, capacity);
			}
			*((int *)self + 1) = (int)storage;
			*((int *)self + 2) = (int)(storage + size + _Count);
			*((int *)self + 3) = (int)(storage + grown);
		} else if ((uint)(last - where) < _Count) {
			// The hole runs past the last element: the tail moves up into raw storage.
			VectorUninitializedCopy(self, where, last, where + _Count);
			// Example: with 6 elements and capacity 8, inserting two at 5 copies element 5 to 7,
			// builds one new copy at 6, then overwrites element 5 by assignment.
			VectorUninitializedFill(self, last, _Count - (uint)(last - where), &value);
			FillRange(where, last, &value);
			*((int *)self + 2) = (int)(last + _Count);
		} else {
			// Enough elements follow the hole: the last _Count are built into raw storage past
			// last, the rest shift back by assignment, and the hole is overwritten. Example: one
			// inserted at 1 of 3 moves element 2 to 3 and element 1 to 2, then fills slot 1.
			VectorUninitializedCopy(self, last - _Count, last, last);
			CopyBackward(where, last - _Count, last);
			FillRange(where, where + _Count, &value);
			*((int *)self + 2) = (int)(last + _Count);
		}
		StringTidy(&value);
	}
}
