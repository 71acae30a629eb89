using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Utilities
{
  public class Window
  {
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    const int SW_RESTORE = 9;

    /// <summary>
    /// Restores the main window of each running process of that exe and brings it to the front;
    /// nothing happens when none runs. The window is found through its process, not its title.
    /// </summary>
    public void BringToFront(string exeName, string windowTitle)
    {
      foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName)))
      {
        ShowWindow(p.MainWindowHandle, SW_RESTORE);
        SetForegroundWindow(p.MainWindowHandle);
      }
    }
  }
}
