using System;
using System.Diagnostics;
using System.Windows.Forms;
using log4net;

namespace Utilities
{
  /// <summary>
  /// Switches a Cleware USB relay through the vendor's USBswitchCmd.exe beside the program.
  /// </summary>
  public class ClewareRelais
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(ClewareRelais));

    private readonly Demo.Cleware _cleware;

    public ClewareRelais(Demo.Cleware cleware)
    {
      _cleware = cleware;
    }

    /// <summary>
    /// True when the tool exits with 0.
    /// </summary>
    public bool Switch()
    {
      ProcessStartInfo start = new ProcessStartInfo()
      {
        FileName = System.IO.Path.Combine(Application.StartupPath, "USBswitchCmd.exe"),
        Arguments = string.Format("-n {0} {1}", _cleware.Serial, _cleware.On ? 1 : 0),
        WindowStyle = ProcessWindowStyle.Hidden,
        CreateNoWindow = true
      };
      try
      {
        using (Process p = Process.Start(start))
        {
          p.WaitForExit();
          return p.ExitCode == 0;
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex.Message);
        return false;
      }
    }
  }
}
