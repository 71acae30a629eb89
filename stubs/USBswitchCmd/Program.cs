using System;
using System.IO;

namespace USBswitchCmd
{
  /// <summary>
  /// Stand-in for the vendor's USBswitchCmd.exe with its USB relay: "-n SERIAL 1|0" records the
  /// state asked for in SERIAL.state beside this program.
  /// </summary>
  class Program
  {
    static int Main(string[] args)
    {
      if (args.Length != 3 || args[0] != "-n" || (args[2] != "0" && args[2] != "1"))
      {
        Console.Error.WriteLine("usage: USBswitchCmd -n SERIAL 1|0");
        return 1;
      }
      File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, args[1] + ".state"), args[2]);
      return 0;
    }
  }
}
