using System;
using System.IO;
using MappingFile;

namespace AssistCollector
{
    public class ACFileExInfoFactory : IByteConverter
    {
        /// <summary>
        /// Lazily created with no locking; two threads arriving at the same time could each create
        /// one.
        /// </summary>
        private static ACFileExInfoFactory instatnce;

        private ACFileExInfoFactory()
        { }

        public static ACFileExInfoFactory GetInstance()
        {
            if (instatnce == null) instatnce = new ACFileExInfoFactory();
            return instatnce;
        }

        /// <summary>
        /// Maps the file type to an empty ExInfo of the same type. This switch and the one in
        /// ConvertFrom must list the same types.
        /// </summary>
        public ACFileExInfo Create(ACFile acFile)
        {

            ACFileExInfo exInfo = null;

            switch (acFile.Type)
            {
                case ACFile.Type_etc:
                    exInfo = new EtcExInfo();
                    break;
                case ACFile.Type_Image:
                    exInfo = new ImgExInfo();
                    break;
                case ACFile.Type_Gif:
                    exInfo = new GifExInfo();
                    break;
                case ACFile.Type_Zip:
                    exInfo = new ZipExInfo();
                    break;
                case ACFile.Type_swf:
                    exInfo = new SwfExInfo();
                    break;
                case ACFile.Type_Video:
                    exInfo = new VideoExInfo();
                    break;
                 case ACFile.Type_CompressFile:
                    exInfo = new CompExInfo();
                    break;
                case ACFile.Type_DVD:
                    exInfo = new DVDExInfo();
                    break;
                case ACFile.Type_SusieArchive:
                    exInfo = new SusieExInfo();
                    break;
                case ACFile.Type_ShareArchive:
                    exInfo = new SArcExInfo();
                    break;
                default:
                    throw new InvalidDataException("Type=0x" + acFile.Type.ToString("x"));
            }

            return exInfo;
        }

        public object ConvertFrom(byte[] buffer)
        {
            IByteConvertible ret = null;

            // The first byte of every ExInfo record is its type, which picks the class that parses
            // the rest.
            switch (buffer[0])
            {
                case ACFile.Type_etc:
                    ret = new EtcExInfo();
                    break;
                case ACFile.Type_Image:
                    ret = new ImgExInfo();
                    break;
                case ACFile.Type_Gif:
                    ret = new GifExInfo();
                    break;
                case ACFile.Type_Zip:
                    ret = new ZipExInfo();
                    break;
                case ACFile.Type_swf:
                    ret = new SwfExInfo();
                    break;
                case ACFile.Type_Video:
                    ret = new VideoExInfo();
                    break;
                case ACFile.Type_CompressFile:
                    ret = new CompExInfo();
                    break;
                case ACFile.Type_DVD:
                    ret = new DVDExInfo();
                    break;
                case ACFile.Type_SusieArchive:
                    ret = new SusieExInfo();
                    break;
                case ACFile.Type_ShareArchive:
                    ret = new SArcExInfo();
                    break;
                default:
                    throw new InvalidDataException("Type=0x" + buffer[0].ToString("x"));
            }
            
            // ret is never null here, because the default case throws.
            if (ret != null) ret.LoadByteData(buffer);
            return ret;
        }
    }
}
