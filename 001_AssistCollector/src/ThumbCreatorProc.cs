using System;
using System.Drawing;
using ACCom;
using DirectShowDotNetWrapper;

namespace AssistCollector
{
    /// <summary>
    /// 別プロセスでサムネイルを作成する
    /// </summary>
    public class ThumbCreatorProc : IDisposable
    {
        private int timeoutMS;

        public ThumbCreatorProc(int timeoutMS)
        {
            this.timeoutMS = timeoutMS;
        }

        public void WaitProcInit()
        {
            throw new NotImplementedException();
        }

        public bool IsAlive()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public string CreateThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public string CreateIconThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public string[] DecompresArcFile(ACFile acFile, string outFolder, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public string[] CreateSWFRowThumbs(ACFile acFile, int width, int height, SpecificThumbParam param, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
