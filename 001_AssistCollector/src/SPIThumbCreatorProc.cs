using System;
using System.Drawing;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// 別プロセスでSusieプラグインを使ってサムネイルを作成する
    /// </summary>
    public class SPIThumbCreatorProc : IDisposable
    {
        private int timeoutMS;
        private bool isEnabled;

        public SPIThumbCreatorProc(int timeoutMS, bool isEnabled)
        {
            this.timeoutMS = timeoutMS;
            this.isEnabled = isEnabled;
        }

        public void WaitProcInit()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public bool IsSupportedSPI(string fullPath)
        {
            throw new NotImplementedException();
        }

        public bool IsSupportedArcSPI(string fullPath)
        {
            throw new NotImplementedException();
        }

        public string CreateSPIThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public string[] DecompresSPIArcFile(ACFile acFile, string outFolder, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public string GetBitmapFile(ACFile acFile, out SaveException saveEx)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
