// Stand-in for DXPSideShow, the helper that DXPresentation launches with "start" to push a preview
// to a Windows SideShow device. This host has no SideShow device, so it accepts "start" and ends.

using System;

namespace DXPSideShow
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "start")
            {
                return 0;
            }
            Console.Error.WriteLine("usage: DXPSideShow start");
            return 1;
        }
    }
}
