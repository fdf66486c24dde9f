/*
 * Keeps one integer value per integer id in a dictionary that Save fills, Delete empties, and
 * EnumElement reads.
 */
using System.Collections.Generic;

namespace ACCom
{
    /// <summary>Table of cache sizes by viewer id.</summary>
    public class CacheIdList
    {
        private readonly Dictionary<int, int> values;

        public CacheIdList(int capacity)
        {
            values = new Dictionary<int, int>(capacity);
        }

        public void Save(int id, int value)
        {
            // Saving an existing id replaces its value instead of throwing.
            values[id] = value;
        }

        public void Delete(int id)
        {
            // Deleting an absent id does nothing.
            values.Remove(id);
        }

        /// <summary>The values of every id.</summary>
        public IEnumerable<int> EnumElement()
        {
            // Values come in no set order, and changing the table while enumerating throws.
            return values.Values;
        }
    }
}
