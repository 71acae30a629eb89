using System;
using System.IO;
using System.Linq;

namespace RadioRecorder
{
  /// <summary>
  /// Stand-in for radio-recorder.exe, the recorder program with its sound card: it records
  /// nothing and only creates the file named by -dir and -filename.
  /// </summary>
  class Program
  {
    static void Main(string[] args)
    {
      string dir = Value(args, "-dir=");
      string fileName = Value(args, "-filename=");
      File.WriteAllText(Path.Combine(dir, fileName), string.Empty);
      Console.WriteLine("radio-recorder stand-in: " + string.Join(" ", args));
    }

    static string Value(string[] args, string name)
    {
      return args.First(a => a.StartsWith(name)).Substring(name.Length);
    }
  }
}
