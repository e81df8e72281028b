// Puts the items given on the command line through each part of Module.
using System;
using System.Text;

unsafe
{
	std.vector list;
	// The vector collects a copy of every item and is tidied after the listing.
	Module.VectorConstruct(&list);
	std.locale.facet *facet = null;
	// A null slot makes CtypeGetCategory create a facet, which this code tidies and deletes after
	// the loop.
	Module.CtypeGetCategory(&facet);
	foreach (string item in args) {
		// The zero bytes are appended because these strings are passed without a length.
		fixed (byte *text = Encoding.UTF8.GetBytes(item + "\0"), a = "a\0"u8, mark = "#\0"u8) {
			std.basic_string value;
			Module.StringConstruct(&value, (sbyte *)text);
			std.vector.iterator end;
			// VectorInsert stores its own copy, so value is tidied at the end of each pass.
			Module.VectorInsert(&list, *Module.VectorEnd(&list, &end), 1, &value);
			uint found = Module.StringFind(&value, (sbyte *)a, 0);
			Module.StringReplace(&value, 0, 1, (sbyte *)mark);
			// A find result of uint.MaxValue means no match.
			Console.WriteLine($"\"{item}\": size {Module.StringSize(&value)}, find \"a\" {(found == uint.MaxValue ? "none" : found)}, first replaced \"{new string(Module.StringCStr(&value))}\", non-numeric {Module.IsNonNumeric((sbyte *)text)}");
			Module.StringTidy(&value);

			byte[] cased = Encoding.UTF8.GetBytes(item);
			fixed (byte *first = cased) {
				// The case maps work in place on the UTF-8 bytes, so the upper text is read out
				// before the same bytes are lowered.
				Module.CtypeToUpper((std.ctype *)facet, (sbyte *)first, (sbyte *)first + cased.Length);
				string upper = Encoding.UTF8.GetString(cased);
				Module.CtypeToLower((std.ctype *)facet, (sbyte *)first, (sbyte *)first + cased.Length);
				Console.WriteLine($"  upper \"{upper}\", lower \"{Encoding.UTF8.GetString(cased)}\"");
			}
		}
	}
	Module.CtypeTidy((std.ctype *)facet);
	Module.delete(facet);

	Console.WriteLine($"vector: size {Module.VectorSize(&list)}, capacity {Module.VectorCapacity(&list)}");
	std.vector.iterator current;
	Module.VectorBegin(&list, &current);
	// The index bounds the walk while the iterator moves along beside it.
	for (uint index = 0; index < Module.VectorSize(&list); index++, Module.IteratorIncrement(&current)) {
		Console.WriteLine($"  [{index}] \"{new string(Module.StringCStr(Module.IteratorDereference(&current)))}\"");
	}
	Module.VectorTidy(&list);

	fixed (byte *joined = Encoding.UTF8.GetBytes(string.Join(" ", args) + "\0")) {
		std.basic_string text, result;
		std.basic_ostringstream stream;
		Module.StringConstruct(&text, (sbyte *)joined);
		// Mode 2 sets only the write area, which StringStreamStr reads back as the joined text.
		// The stream keeps its own copy, so the source string is tidied at once.
		Module.StringStreamConstruct(&stream, &text, 2);
		Module.StringTidy(&text);
		Module.StringStreamStr(&stream, &result);
		Console.WriteLine($"string stream: \"{new string(Module.StringCStr(&result))}\"");
		Module.StringTidy(&result);
		Module.StringStreamVirtualBaseDestroy(&stream);
	}

	int status = Module.ReleaseLicense();
	// A nonzero status means the release was refused, as it is when no licence thread runs.
	Console.WriteLine($"licence release: status {status}{(status != 0 ? " (refused)" : "")}");
}
