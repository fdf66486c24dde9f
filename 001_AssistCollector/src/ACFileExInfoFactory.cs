/*
 * Maps a file's type code to the matching extra-information class, either to create an empty one
 * for a file or to rebuild one from stored bytes. Both switches list the same ten type codes and
 * must stay in step. A code missing from either switch throws InvalidDataException with the code
 * in hex. ConvertFrom relies on the first byte of a stored record being its type code, which is
 * how CompExInfo writes it.
 */
using System;
using System.IO;
using MappingFile;

namespace AssistCollector
{
    public class ACFileExInfoFactory : IByteConverter
    {
        private static ACFileExInfoFactory instatnce;

        private ACFileExInfoFactory()
        { }

        public static ACFileExInfoFactory GetInstance()
        {
            // The instance is created on the first call and reused afterwards.
            if (instatnce == null) instatnce = new ACFileExInfoFactory();
            return instatnce;
        }

        public ACFileExInfo Create(ACFile acFile)
        {

            ACFileExInfo exInfo = null;

            // Each case returns a new instance whose constructor sets its own defaults. For
            // example, a Compress file gets a CompExInfo with empty Tags and FileCount and version
            // 0x00.
            switch (acFile.Type)
            {
                case ACFileTypes.Unknown:
                    exInfo = new EtcExInfo();
                    break;
                case ACFileTypes.BasicImage:
                    exInfo = new ImgExInfo();
                    break;
                case ACFileTypes.Gif:
                    exInfo = new GifExInfo();
                    break;
                case ACFileTypes.Zip:
                    exInfo = new ZipExInfo();
                    break;
                case ACFileTypes.Swf:
                    exInfo = new SwfExInfo();
                    break;
                case ACFileTypes.Video:
                    exInfo = new VideoExInfo();
                    break;
                 case ACFileTypes.Compress:
                    exInfo = new CompExInfo();
                    break;
                case ACFileTypes.DVDVideo:
                    exInfo = new DVDExInfo();
                    break;
                case ACFileTypes.Susie:
                    exInfo = new SusieExInfo();
                    break;
                case ACFileTypes.SusieArc:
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

            // The first byte selects the class, and an empty buffer throws
            // IndexOutOfRangeException here. For example, a record written by CompExInfo starts
            // with ACFileTypes.Compress, so it is rebuilt as a CompExInfo.
            switch (buffer[0])
            {
                case ACFileTypes.Unknown:
                    ret = new EtcExInfo();
                    break;
                case ACFileTypes.BasicImage:
                    ret = new ImgExInfo();
                    break;
                case ACFileTypes.Gif:
                    ret = new GifExInfo();
                    break;
                case ACFileTypes.Zip:
                    ret = new ZipExInfo();
                    break;
                case ACFileTypes.Swf:
                    ret = new SwfExInfo();
                    break;
                case ACFileTypes.Video:
                    ret = new VideoExInfo();
                    break;
                case ACFileTypes.Compress:
                    ret = new CompExInfo();
                    break;
                case ACFileTypes.DVDVideo:
                    ret = new DVDExInfo();
                    break;
                case ACFileTypes.Susie:
                    ret = new SusieExInfo();
                    break;
                case ACFileTypes.SusieArc:
                    ret = new SArcExInfo();
                    break;
                default:
                    throw new InvalidDataException("Type=0x" + buffer[0].ToString("x"));
            }
            
            // For a CompExInfo, LoadByteData reads the type and version bytes again and throws on
            // any version other than 0x00.
            if (ret != null) ret.LoadByteData(buffer);
            return ret;
        }
    }
}
