/*
 * Checks that IsNonNumeric returns 0 for an all-digit string and 1 for null, empty, a minus sign,
 * a letter or a non-ASCII character.
 */
using Xunit;

public unsafe class NumericCheckTests
{
	[Fact]
	public void OnlyDigitsAreNumeric()
	{
		fixed (byte *digits = "0042\0"u8, empty = "\0"u8, negative = "-1\0"u8, mixed = "12a\0"u8, high = "1\xE9\0"u8) {
			Assert.Equal(0, Module.IsNonNumeric((sbyte *)digits));
			Assert.Equal(1, Module.IsNonNumeric(null));
			Assert.Equal(1, Module.IsNonNumeric((sbyte *)empty));
			Assert.Equal(1, Module.IsNonNumeric((sbyte *)negative));
			Assert.Equal(1, Module.IsNonNumeric((sbyte *)mixed));
			Assert.Equal(1, Module.IsNonNumeric((sbyte *)high));
		}
	}
}
