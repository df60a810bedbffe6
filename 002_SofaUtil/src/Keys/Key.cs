/*
 * A composite sort key made of one or more values, compared element by element in order. Each
 * value is held as a KeyComparer, whose Reverse flag or custom ordering shapes that element's
 * comparison. Equality means CompareTo returns zero, while the hash combines the raw values.
 */
using System.Collections;

namespace Sofa.Util.Keys;

public class Key : IComparable, IEqualityComparer
{
    private readonly KeyComparer[] keys;

    public Key(params object[] keys)
    {
        if (keys.Length == 0)
        {
            throw new ArgumentException("Key class requires at least one key.");
        }

        // Plain values are wrapped in KeyComparerDefault, which throws for non-null values that
        // are not IComparable; KeyComparer instances are kept as they are, Reverse setting
        // included.
        this.keys = keys.Select(GetKeyComparer).ToArray();
    }

    private static KeyComparer GetKeyComparer(object key)
    {
        if (key is KeyComparer comparer)
        {
            return comparer;
        }

        return new KeyComparerDefault(key);
    }

    /// <summary>
    /// This key's comparers are applied to the other key's raw values, so the left operand's
    /// ordering rules win. The first non-zero element decides: ("a", 2) against ("a", 5) gives 0,
    /// then -1. A null other is smaller; a non-key or a key of another length throws.
    /// </summary>
    public int CompareTo(object other)
    {
        if (other is Key otherKey)
        {
            if (keys.Length == otherKey.keys.Length)
            {
                for (var i = 0; i < keys.Length; i++)
                {
                    var keyComparer = keys[i];
                    var key = otherKey.keys[i].Key;
                    var result = keyComparer.CompareTo(key);
                    if (result != 0)
                    {
                        return result;
                    }
                }

                return 0;
            }

            throw new ArgumentException(
                "Do only compare with other key with the same number of internal keys");
        }

        if (other == null)
        {
            return 1;
        }

        throw new ArgumentException("Do not compare with objects not being a key");
    }

    public override string ToString()
    {
        return string.Join(", ", keys.Select(key => key?.ToString() ?? "null"));
    }

    public new bool Equals(object? x, object? y)
    {
        return x!.Equals(y);
    }

    public int GetHashCode(object obj)
    {
        return obj is Key key ? key.GetHashCode() : obj.GetHashCode();
    }

    /// <summary>
    /// Equality means CompareTo returns 0, so it follows each element's comparer rather than
    /// reference or field equality. A null, a non-key or a key of another length is not equal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        // obj is typed object, so this is a reference check and not the overloaded operator.
        if (this == obj)
        {
            return true;
        }

        if (obj is not Key otherKey || otherKey.keys.Length != keys.Length)
        {
            return false;
        }

        var result = CompareTo(obj);
        return result == 0;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var hash = 17;
            for (var j = 0; j < keys.Length; j++)
            {
                hash = (hash * 23) + (keys[j].Key?.GetHashCode() ?? 0);
            }

            return hash;
        }
    }

    /// <summary>
    /// A null key sorts before any non-null key: null &lt; k is true, null &lt;= anything is true,
    /// null &gt; anything is false, and null &gt;= holds only for null.
    /// </summary>
    public static bool operator <(Key left, Key right)
    {
        return left is null ? right is not null : left.CompareTo(right) < 0;
    }

    public static bool operator <=(Key left, Key right)
    {
        return left is null || left.CompareTo(right) <= 0;
    }

    public static bool operator >(Key left, Key right)
    {
        return left is not null && left.CompareTo(right) > 0;
    }

    public static bool operator >=(Key left, Key right)
    {
        return left is null ? right is null : left.CompareTo(right) >= 0;
    }

    public static bool operator ==(Key? left, Key? right)
    {
        return left is null ? right is null : left.Equals(right);
    }

    public static bool operator !=(Key left, Key right)
    {
        return !(left == right);
    }
}
