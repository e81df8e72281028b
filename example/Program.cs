// Runs each job of Module on the items given on the command line.
using System;
using System.Text;

unsafe
{
	foreach (string item in args) {
		fixed (byte *text = Encoding.UTF8.GetBytes(item + "\0"), a = "a\0"u8, mark = "#\0"u8) {
			std.b value;
			Module.StringConstruct(&value, (sbyte *)text);
			uint found = Module.StringFind(&value, (sbyte *)a, 0);
			Module.StringReplace(&value, 0, 1, (sbyte *)mark);
			Console.WriteLine($"\"{item}\": size {Module.StringSize(&value)}, find \"a\" {(found == uint.MaxValue ? "none" : found)}, first replaced \"{new string(Module.StringCStr(&value))}\", non-numeric {Module.IsNonNumeric((sbyte *)text)}");
			Module.StringTidy(&value);
		}
	}
}
