/*
 * Tests Key, which compares its elements in turn, and comparers that change the order of one
 * element.
 */
using Sofa.Util.Keys;

namespace SofaUtil.Tests;

public class KeysTests
{
    [Fact]
    public void KeyComparesItsElementsInTurnAndReverseFlipsOne()
    {
        string[] photos = ["b1", "a2", "c1", "a1"];

        // The second character ascends and then the first descends: c1, b1, a1 share 1 and come in
        // reverse letter order before a2.
        var sorted = photos.Order(KeyHelper.GetComparer<string>(photo => new Key(photo[1], new KeyComparerDefault(photo[0]) { Reverse = true })));

        Assert.Equal(["c1", "b1", "a1", "a2"], sorted);
        Assert.True(new Key(1, "a") < new Key(1, "b"));
        Assert.Equal(new Key(1, null!), new Key(1, null!));
        Assert.Contains(new Key(1, "a"), new HashSet<Key> { new Key(1, "a") });
        // Keys of different lengths can't be compared.
        Assert.Throws<ArgumentException>(() => new Key(1).CompareTo(new Key(1, 2)));
    }

    [Fact]
    public void KeyComparerFirstSortsListedValuesFirstInListOrder()
    {
        string[] cameras = ["x", "a", "y", "b"];

        // The listed b and a come first, in list order; x and y follow, ordered by the name
        // itself.
        var sorted = cameras.Order(KeyHelper.GetComparer<string>(camera => new Key(new KeyComparerFirst(camera, "b", "a"), camera)));

        Assert.Equal(["b", "a", "x", "y"], sorted);
        Assert.Throws<ArgumentException>(() => new Key(new KeyComparerFirst("a", "a")).CompareTo(new Key(1)));
    }
}
