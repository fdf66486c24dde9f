using System;
using System.Collections.Generic;

namespace ACCom
{
    /// <summary>
    /// An item of ExclusiveCacheList. Any number of users may have it open at once, or one user
    /// may lock it alone; the item frees its data once the list has let it go and no user holds it.
    /// </summary>
    public interface IExclusiveCacheItem
    {
        /// <summary>The list has taken the item in.</summary>
        void Hold();
        /// <summary>The list has let the item go.</summary>
        void Release();
        /// <summary>One more user; waits while the item is locked.</summary>
        void Open();
        /// <summary>Locks the item for one user; false while it is open or locked.</summary>
        bool TryLock();
    }

    /// <summary>
    /// Thread-safe cache of items opened or locked by key. Keys are compared with Equals; when the
    /// cache holds more items than its size, the least recently saved or opened ones are let go.
    /// </summary>
    public class ExclusiveCacheList<T> : IDisposable where T : class, IExclusiveCacheItem
    {
        /// <summary>Least recently used first.</summary>
        private readonly List<T> items = new List<T>();
        private readonly object lockObj = new object();
        private int cacheSize;

        public ExclusiveCacheList(int cacheSize)
        {
            this.cacheSize = cacheSize;
        }

        public int Count
        {
            get
            {
                lock (lockObj)
                {
                    return items.Count;
                }
            }
        }

        public void UpdateCacheSize(int cacheSize)
        {
            lock (lockObj)
            {
                this.cacheSize = cacheSize;
                trim();
            }
        }

        /// <summary>The cached item equal to key, opened; null when there is none.</summary>
        public T OpenGet(T key)
        {
            lock (lockObj)
            {
                int index = items.IndexOf(key);
                if (index < 0) return null;

                T item = items[index];
                items.RemoveAt(index);
                items.Add(item);
                item.Open();
                return item;
            }
        }

        /// <summary>The cached item equal to key, locked; null when there is none or it is in use.</summary>
        public T LockGet(T key)
        {
            lock (lockObj)
            {
                int index = items.IndexOf(key);
                if (index < 0 || !items[index].TryLock()) return null;

                return items[index];
            }
        }

        /// <summary>Every cached item that match accepts (all when match is null), each opened.</summary>
        public T[] OpenGetAll(Predicate<T> match)
        {
            lock (lockObj)
            {
                List<T> found = match == null ? new List<T>(items) : items.FindAll(match);
                foreach (T item in found)
                {
                    item.Open();
                }
                return found.ToArray();
            }
        }

        public bool Exist(T key)
        {
            lock (lockObj)
            {
                return items.Contains(key);
            }
        }

        /// <summary>Caches item in place of the items equal to it.</summary>
        public void Save(T item)
        {
            lock (lockObj)
            {
                remove(item);
                items.Add(item);
                item.Hold();
                trim();
            }
        }

        /// <summary>Lets go of every cached item equal to key.</summary>
        public void Delete(T key)
        {
            lock (lockObj)
            {
                remove(key);
            }
        }

        public void Clear()
        {
            lock (lockObj)
            {
                foreach (T item in items)
                {
                    item.Release();
                }
                items.Clear();
            }
        }

        public void Dispose()
        {
            Clear();
        }

        private void remove(T key)
        {
            int index;
            while (0 <= (index = items.IndexOf(key)))
            {
                items[index].Release();
                items.RemoveAt(index);
            }
        }

        private void trim()
        {
            while (cacheSize < items.Count)
            {
                items[0].Release();
                items.RemoveAt(0);
            }
        }
    }
}
