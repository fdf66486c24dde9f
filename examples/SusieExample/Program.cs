using System;
using SusiePlugInWrapper;

// Decodes a picture through a Susie plug-in: SusieExample <plug-in.spi> <picture> <out.bmp>
class Program
{
    static void Main(string[] args)
    {
        using (SusiePlugIn spi = new SusiePlugIn(args[0]))
        {
            Console.WriteLine(spi.Version + " " + spi.Infomation + " (" + string.Join(";", spi.Extensions) + ")");
            spi.GetBitmapFile(args[1], args[2]);
            using (var bmp = spi.GetBitmap(args[1]))
            {
                Console.WriteLine(args[2] + ": " + bmp.Width + "x" + bmp.Height);
            }
        }
    }
}
