using System;
using System.Collections.Generic;
using System.IO;
using SusiePlugInWrapper;

// Decodes a picture through a Susie plug-in: SusieExample <plug-in.spi> <picture> <out.bmp>
// or extracts an archive's entries through an archive plug-in: SusieExample <plug-in.spi> <archive> <out folder>
class Program
{
    static void Main(string[] args)
    {
        using (SusiePlugIn spi = new SusiePlugIn(args[0]))
        {
            Console.WriteLine(spi.Version + " " + spi.Infomation + " (" + string.Join(";", spi.Extensions) + ")");
            if (spi.IsArchivePlugin)
            {
                List<SusiePlugIn.SusieFileInfo> list;
                spi.GetArchiveInfo(args[1], out list);
                Directory.CreateDirectory(args[2]);
                foreach (SusiePlugIn.SusieFileInfo info in list)
                {
                    Console.WriteLine(info.path + info.filename + " -> " + spi.ExtractFile(args[1], info, args[2]));
                }
                return;
            }
            spi.GetBitmapFile(args[1], args[2]);
            using (var bmp = spi.GetBitmap(args[1]))
            {
                Console.WriteLine(args[2] + ": " + bmp.Width + "x" + bmp.Height);
            }
        }
    }
}
