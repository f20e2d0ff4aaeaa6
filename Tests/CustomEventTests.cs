/*
 * Checks CustomEvent's add, remove, call and remove-all for one, two and three arguments, building
 * one string from what the handlers see.
 */
using Xunit;

public class CustomEventTests
{
    [Fact]
    public void Handlers_are_added_removed_called_and_all_removed()
    {
        string seen = "";
        var one = new CustomEvent<int>();
        System.Action<int> a = i => seen += "a" + i;
        one += a;
        one += i => seen += "b" + i;
        one.call(1);
        one -= a;
        one.call(2);
        one.RemoveAllEvents();
        Assert.Throws<System.NullReferenceException>(() => one.call(3));
        Assert.Equal("a1b1b2", seen);

        var two = new CustomEvent<int, string>();
        two += (i, s) => seen += i + s;
        two.call(4, "x");
        two.RemoveAllEvents();
        var three = new CustomEvent<int, int, int>();
        // x + y + z adds 1, 2 and 3 to 6 before appending, giving the final "6".
        three += (x, y, z) => seen += x + y + z;
        three.call(1, 2, 3);
        Assert.Equal("a1b1b24x6", seen);
    }
}
