/*
 * Builds a string stream over a string and checks several things: that the text comes back, the
 * ios part's state, fill and buffer, balanced locking, and that destruction clears the mutex slot.
 * It then checks the stream state bits, the mode-to-state mapping and a failed seek.
 */
using Xunit;

public unsafe class StreamsTests
{
	[Fact]
	public void StringStreamGivesItsTextBack()
	{
		std.basic_ostringstream stream;
		std.basic_string text, result;
		fixed (byte *alphaBeta = "alpha beta\0"u8) {
			Module.StringConstruct(&text, (sbyte *)alphaBeta);
		}
		// Mode 2 sets only the write area, which StringStreamStr reads back. The stream copied the
		// text, so the source can be tidied before reading.
		Module.StringStreamConstruct(&stream, &text, 2);
		Module.StringTidy(&text);

		Module.StringStreamStr(&stream, &result);
		Assert.Equal("alpha beta", new string(Module.StringCStr(&result)));
		Module.StringTidy(&result);

		std.basic_ios *ios = (std.basic_ios *)((nint)(&stream) + 76);
		Assert.True(Module.IosGood((std.ios_base *)ios));
		Assert.Equal((sbyte)' ', Module.IosFill(ios));
		std.basic_streambuf *buffer = Module.IosRdbuf(ios);
		Assert.True(buffer == (std.basic_streambuf *)((nint)(&stream) + 4));
		// Lock and unlock run in pairs, twice over, so the mutex ends unlocked before destruction.
		for (int pass = 0; pass < 2; pass++) {
			Module.StreambufLock(buffer);
			Module.StreambufUnlock(buffer);
		}
		Module.StringStreamVirtualBaseDestroy(&stream);
		Assert.Equal(0, *((int *)buffer + 1));
	}

	[Fact]
	public void StreamStateRules()
	{
		std.basic_ios ios;
		Module.IosInit(&ios, null, false);
		// With no buffer the state is 4. Setting 0 keeps it, and clearing to 1 still adds the 4,
		// giving 5, because the buffer is still null.
		Assert.Equal(4, Module.IosRdState((std.ios_base *)&ios));
		Assert.True(Module.IosFail((std.ios_base *)&ios));
		Module.IosSetState(&ios, 0, false);
		Assert.Equal(4, Module.IosRdState((std.ios_base *)&ios));
		Module.IosClear(&ios, 1, false);
		Assert.Equal(5, Module.IosRdState((std.ios_base *)&ios));
		// IosWidth returns the previous width.
		Assert.Equal(0, Module.IosWidth((std.ios_base *)&ios, 8));
		Assert.Equal(8, Module.IosWidth((std.ios_base *)&ios, 0));
		Module.IosDestroy(&ios);

		Assert.Equal(2, Module.StringbufGetState(null, 1));
		Assert.Equal(4, Module.StringbufGetState(null, 2));
		Assert.Equal(0, Module.StringbufGetState(null, 3));
		Assert.Equal(12, Module.StringbufGetState(null, 2 | 8));

		std.fpos position;
		// Seeking on a null buffer yields position -1.
		Module.StreambufSeekoff(null, &position, 0, 0, 3);
		Assert.Equal(-1, *(int *)&position);
	}
}
