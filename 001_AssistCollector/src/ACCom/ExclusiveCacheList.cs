using System;

namespace ACCom
{
    /// <summary>Thread-safe cache of items opened or locked by key.</summary>
    public class ExclusiveCacheList<T> : IDisposable
    {
        public ExclusiveCacheList(int cacheSize)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        public void UpdateCacheSize(int cacheSize)
        {
            throw new NotImplementedException();
        }

        public T OpenGet(T key)
        {
            throw new NotImplementedException();
        }

        public T LockGet(T key)
        {
            throw new NotImplementedException();
        }

        public T[] OpenGetAll(Predicate<T> match)
        {
            throw new NotImplementedException();
        }

        public bool Exist(T key)
        {
            throw new NotImplementedException();
        }

        public void Save(T item)
        {
            throw new NotImplementedException();
        }

        public void Delete(T key)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
