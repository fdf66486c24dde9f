using System;
using System.Collections.Generic;

namespace ACCom
{
    /// <summary>Table of cache sizes by viewer id.</summary>
    public class CacheIdList
    {
        public CacheIdList(int capacity)
        {
            throw new NotImplementedException();
        }

        public void Save(int id, int value)
        {
            throw new NotImplementedException();
        }

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<int> EnumElement()
        {
            throw new NotImplementedException();
        }
    }
}
