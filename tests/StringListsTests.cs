/*
 * Fills a vector of strings through the insert path and reads it back by iterator, covering
 * capacity growth and each insertion case. Insert advances an iterator from the start to the index
 * and tidies its temporary string afterwards, since VectorInsert keeps copies. The second test
 * also clears the vector and checks that an oversized reservation throws with the length message.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class StringListsTests
{
	static void Insert(std.vector *vector, int index, uint count, string text)
	{
		std.vector.iterator where;
		Module.IteratorAdvance(Module.VectorBegin(vector, &where), index);
		fixed (byte *bytes = System.Text.Encoding.ASCII.GetBytes(text + "\0")) {
			std.basic_string value;
			Module.StringConstruct(&value, (sbyte *)bytes);
			Module.VectorInsert(vector, where, count, &value);
			Module.StringTidy(&value);
		}
	}

	static List<string> Elements(std.vector *vector)
	{
		var elements = new List<string>();
		std.vector.iterator current, end;
		Module.VectorEnd(vector, &end);
		// Walks from begin to end and reads each element's text.
		for (Module.VectorBegin(vector, &current); Module.ConstIteratorNotEqual((std.vector.const_iterator *)&current, (std.vector.const_iterator *)&end); Module.IteratorIncrement(&current)) {
			elements.Add(new string(Module.StringCStr(Module.IteratorDereference(&current))));
		}
		return elements;
	}

	[Fact]
	public void InsertedStringsComeBackInOrder()
	{
		std.vector vector;
		Module.VectorConstruct(&vector);
		Insert(&vector, 0, 1, "one");
		Insert(&vector, 1, 1, "two");
		// This text is 28 chars, so it is not kept inside the string object.
		Insert(&vector, 2, 1, "a string longer than fifteen");
		Assert.Equal(3u, Module.VectorSize(&vector));
		Assert.Equal(new[] { "one", "two", "a string longer than fifteen" }, Elements(&vector));
		Module.VectorTidy(&vector);
	}

	[Fact]
	public void InsertionWithAndWithoutRoom()
	{
		std.vector vector;
		Module.VectorConstruct(&vector);
		foreach (string text in new[] { "one", "two", "a string longer than fifteen" }) {
			Insert(&vector, (int)Module.VectorSize(&vector), 1, text);
		}
		// Appending one at a time from empty grows the capacity to 1, 2, then 4.
		Assert.Equal(4u, Module.VectorCapacity(&vector));

		// Room left, the tail moves back by one.
		Insert(&vector, 1, 1, "middle");
		Assert.Equal(new[] { "one", "middle", "two", "a string longer than fifteen" }, Elements(&vector));
		// Past the capacity: new storage.
		Insert(&vector, 3, 2, "x");
		// A size of 4 at capacity 4 plus 2 more grows by the larger of 4 and 2.
		Assert.Equal(8u, Module.VectorCapacity(&vector));
		// Room left, the hole runs past the last element.
		Insert(&vector, 5, 2, "tail");
		Assert.Equal(new[] { "one", "middle", "two", "x", "x", "tail", "tail", "a string longer than fifteen" }, Elements(&vector));

		Module.VectorClear(&vector);
		Assert.Equal(0u, Module.VectorSize(&vector));
		// Clear frees the storage, so the capacity drops to 0.
		Assert.Equal(0u, Module.VectorCapacity(&vector));

		std.vector *cleared = &vector;
		// One past the maximum is refused with the logic error's message.
		var error = Assert.Throws<SEHException>(() => Module.VectorBuy(cleared, Module.VectorMaxSize(cleared) + 1));
		Assert.Equal("vector<T> too long", error.Message);
	}
}
