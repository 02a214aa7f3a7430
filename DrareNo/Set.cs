using System;
using System.Collections.Generic;

namespace DrareNo
{
    /// <summary>
    /// A class representing a collection where each element occur only once.
    /// Note that this class inherits from <see cref="List{T}"/>.
    /// </summary>
    /// <typeparam name="T">Type of each element of the collection.</typeparam>
    public class Set<T> : List<T>
    {
        /// <summary>
        /// Add an item to this set. The item is not added i this set already contains it.
        /// See also <see cref="List{T}.Add(T)"/>
        /// </summary>
        /// <param name="item"> Item to be added to this set.</param>
        new public void Add(T item)
        {
            // Contains is a linear scan, so Add costs O(n) and filling a set of n items costs
            // O(n²).
            if (!this.Contains(item))
            {
                // Calls through a List<T> reference bypass this hiding method and can add
                // duplicates, as can Insert and the indexer.
                base.Add(item);
            }
        }

        /// <summary>
        /// Add a collection of items to this set. 
        /// Method <see cref="Add(T)"/> detects items already in this set.
        /// See also <see cref="List{T}.AddRange(IEnumerable{T})"/>
        /// </summary>
        /// <param name="collection">Collection of items to add.</param>
        new public void AddRange(IEnumerable<T> collection)
        {
            // Duplicates inside the collection itself are also dropped, keeping only the first
            // occurrence.
            foreach (T item in collection)
            {
                this.Add(item);
            }
        }
    }
}
