using System;

namespace Sofa.Util.Keys
{
    /// <summary>
    /// Interface for key-based comparison, provides a function for getting the key.
    /// </summary>
    public interface IKeyComparable : IComparable
    {
        /// <summary>
        /// Returns the key this item is compared by.
        /// </summary>
        Key GetKey();
    }
}
