using System;
using System.Diagnostics;

namespace Utilities
{
  public static class ProcessKiller
  {
    /// <summary>
    /// Kills every process of that name (a trailing .exe is ignored); true when one was killed.
    /// </summary>
    public static bool SeekAndDestroy(string name)
    {
      if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
      {
        name = name.Substring(0, name.Length - 4);
      }
      bool killed = false;
      foreach (Process p in Process.GetProcessesByName(name))
      {
        p.Kill();
        killed = true;
      }
      return killed;
    }
  }
}
