/*
 * Checks three things: the ctype facet's creation and case mapping, that a locale copy shares and
 * counts its implementation, and that _Timevec copy and assignment move the address out of the
 * source.
 */
using Xunit;

public unsafe class CaseAndLocaleTests
{
	[Fact]
	public void FacetChangesCase()
	{
		std.locale.facet *slot = null;
		// A null slot gets a new facet, a filled slot keeps the one it has, and both calls return
		// 2.
		Assert.Equal(2u, Module.CtypeGetCategory(&slot));
		std.locale.facet *made = slot;
		Assert.True(made != null);
		Assert.Equal(2u, Module.CtypeGetCategory(&slot));
		Assert.True(slot == made);

		std.ctype *facet = (std.ctype *)made;
		byte[] text = System.Text.Encoding.ASCII.GetBytes("Hello, World 42");
		fixed (byte *first = text) {
			Module.CtypeToUpper(facet, (sbyte *)first, (sbyte *)first + text.Length);
			Assert.Equal("HELLO, WORLD 42", System.Text.Encoding.ASCII.GetString(text));
			Module.CtypeToLower(facet, (sbyte *)first, (sbyte *)first + text.Length);
			Assert.Equal("hello, world 42", System.Text.Encoding.ASCII.GetString(text));
		}
		Assert.Equal((sbyte)'Q', Module.CtypeToUpper(facet, (sbyte)'q'));
		Assert.Equal((sbyte)'q', Module.CtypeToLower(facet, (sbyte)'Q'));

		// The facet's delete-table field reads 1. The test owns the facet, so it is tidied and
		// then deleted.
		Assert.Equal(1, *((int *)facet + 5));
		Module.CtypeTidy(facet);
		Module.delete(facet);
	}

	[Fact]
	public void LocaleCopySharesItsImplementation()
	{
		std.locale original, copy;
		Module.LocaleConstruct(&original);
		int implementation = *(int *)&original;
		int count = *(int *)((nint)implementation + 4);
		Module.LocaleCopyConstruct(&copy, &original);
		Assert.Equal(implementation, *(int *)&copy);
		// The copy holds the same implementation pointer and has raised the count by one.
		Assert.Equal(count + 1, *(int *)((nint)implementation + 4));
	}

	[Fact]
	public void TimevecCopyAndAssignMoveTheAddress()
	{
		std._Timevec source, copy, assigned;
		*(int *)&source = 0x1234;
		Module.TimevecCopyConstruct(&copy, &source);
		Assert.Equal(0x1234, *(int *)&copy);
		// The source is zeroed, so only one holder keeps the address.
		Assert.Equal(0, *(int *)&source);
		Module.TimevecAssign(&assigned, &copy);
		Assert.Equal(0x1234, *(int *)&assigned);
		Assert.Equal(0, *(int *)&copy);
	}
}
