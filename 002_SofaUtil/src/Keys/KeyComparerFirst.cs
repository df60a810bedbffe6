namespace Sofa.Util.Keys;

/// <summary>
/// Values listed in firstInOrder sort first, in list order. Unlisted values sort after all listed
/// ones.
/// </summary>
public class KeyComparerFirst : KeyComparer
{
    public KeyComparerFirst(object? key, params object?[] firstInOrder) : base(key)
    {
        compareTo = other =>
        {
            if (other != null && Key != null && other.GetType() != Key.GetType())
            {
                throw new ArgumentException($"Cannot compare {Key.GetType()} with {other.GetType()}");
            }

            // IndexOf gives earlier list entries larger numbers. With list ["b","a"] and Key "a":
            // IndexOf("b") = 2, IndexOf("a") = 1, result = 1, so "b" sorts before "a". Unlisted
            // values get -1.
            var result = IndexOf(other) - IndexOf(Key);

            // dirty trick using subtracting and passing through int
            // does not work for long since there are not enough values
            return result == 0 ? 0 : Math.Sign(result);
        };

        return;

        // ReSharper disable once ParameterTypeCanBeEnumerable.Local
        int IndexOf(object? obj)
        {
            for (var i = 0; i < firstInOrder.Length; i++)
            {
                if (obj == null)
                {
                    if (firstInOrder[i] == null) return firstInOrder.Length - i;
                    continue;
                }

                if (obj.Equals(firstInOrder[i])) return firstInOrder.Length - i;
            }

            return -1;
        }
    }
}
