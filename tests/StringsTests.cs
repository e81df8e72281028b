/*
 * Checks where the string keeps its text, find and replace, assigning from its own text, and that
 * a copy owns its own storage.
 */
using Xunit;

public unsafe class StringsTests
{
	[Fact]
	public void ShortTextStaysInsideLongTextGoesToStorage()
	{
		std.basic_string text;
		fixed (byte *shortText = "short\0"u8) {
			Module.StringConstruct(&text, (sbyte *)shortText);
		}
		// A short text lives inside the object, 4 bytes in.
		Assert.True(Module.StringCStr(&text) == (sbyte *)&text + 4);
		Assert.Equal("short", new string(Module.StringCStr(&text)));

		fixed (byte *longText = "a text of forty characters, for the heap\0"u8) {
			Module.StringAssign(&text, (sbyte *)longText);
		}
		// 40 chars exceed the inline capacity, so storage is allocated.
		Assert.Equal(40u, Module.StringSize(&text));
		Assert.Equal("a text of forty characters, for the heap", new string(Module.StringCStr(&text)));
		Module.StringTidy(&text);
		Assert.Equal(0u, Module.StringSize(&text));
	}

	[Fact]
	public void FindReplaceAndAssignFromItsOwnText()
	{
		std.basic_string text;
		fixed (byte *words = "alpha beta gamma\0"u8, beta = "beta\0"u8, delta = "delta\0"u8, b = "B\0"u8) {
			Module.StringConstruct(&text, (sbyte *)words);
			Assert.Equal(6u, Module.StringFind(&text, (sbyte *)beta, 0));
			// From 7, the only "beta" lies before the start, so none is found.
			Assert.Equal(uint.MaxValue, Module.StringFind(&text, (sbyte *)beta, 7));
			Assert.Equal(uint.MaxValue, Module.StringFind(&text, (sbyte *)delta, 0));

			Module.StringReplace(&text, 6, 4, (sbyte *)b);
			Assert.Equal("alpha B gamma", new string(Module.StringCStr(&text)));

			// The pointer lies inside the string, so the offset path moves "gamma" down in place.
			Module.StringAssign(&text, Module.StringCStr(&text) + 8);
			Assert.Equal("gamma", new string(Module.StringCStr(&text)));
		}
		Module.StringTidy(&text);
	}

	[Fact]
	public void CopyKeepsItsTextAfterTheOriginalIsTidied()
	{
		std.basic_string original, copy;
		fixed (byte *longText = "a text longer than fifteen characters\0"u8) {
			Module.StringConstruct(&original, (sbyte *)longText);
		}
		Module.StringConstruct(&copy, &original);
		Module.StringTidy(&original);
		// The copy still reads correctly after the original is tidied, so it has storage of its
		// own.
		Assert.Equal("a text longer than fifteen characters", new string(Module.StringCStr(&copy)));
		Module.StringDeletingDestructor(&copy, 0);
	}
}
