/*
 * Singleton IByteConverter that turns each raw record buffer read from the mapped file into a
 * SimilarInfo, which parses the buffer itself through LoadByteData.
 */
using MappingFile;

namespace AssistCollector
{
    /// <summary>
    /// Reads SimilarInfo records from the mapped data file.
    /// </summary>
    public class SimiImageInfoFactory : IByteConverter
    {
        private static SimiImageInfoFactory instance;

        private SimiImageInfoFactory()
        { }

        public static SimiImageInfoFactory GetInstance()
        {
            // Created lazily on the first call, without a lock.
            if (instance == null) instance = new SimiImageInfoFactory();
            return instance;
        }

        public object ConvertFrom(byte[] buffer)
        {
            var ret = new SimilarInfo();
            ret.LoadByteData(buffer);
            return ret;
        }
    }
}
