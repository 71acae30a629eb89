/*
 * Records audio by launching the external radio-recorder.exe from the startup folder. Record
 * builds an MP3 file name from a template and the wildcards, turns the Rec settings into quoted
 * command-line switches and starts the process hidden. The recorder then runs on its own. Record
 * returns true once the launch succeeds, and false with an error text when settings are missing or
 * starting fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Demo;
using System.Diagnostics;
using log4net;
using log4net.Core;
using log4net.Config;

namespace Utilities
{
  public class Mp3Recorder
  {
    readonly ILog logger;

    private Demo.Rec _recSettings;

    public Mp3Recorder(Demo.Rec r)
    {
      logger = LogManager.GetLogger(typeof(Mp3Recorder));
      // Loads the log4net configuration from the application config on every construction, before
      // the debug check reads it.
      XmlConfigurator.Configure();
      if (logger.IsDebugEnabled)
      {
        ObjectDumperManager.ObjectDumper.DumpObject(r, "Rec", true);
      }
      _recSettings = r;
    }

    /// <summary>
    /// Removes all double quotes so a value cannot end its quoted switch early; null stays null.
    /// </summary>
    private static string StripQuotes(string value)
    {
      return value == null ? null : value.Replace("\"", string.Empty);
    }

    public bool Record(Dictionary<string, string> wildCards, out string error)
    {
      error = "";
      if (_recSettings == null)
      {
        error = "Erforderliche Einstellungen wurden nicht gemacht.";
        return false;
      }
      // Default template used when FileNameFormat is empty; wildcard keys replace its brace tokens
      // by literal match.
      string fileName = "{Kennung}{Folge}{RIC}{Sub-RIC}({Bezeichnung})_{Datum}_{Uhrzeit}";
      if (!string.IsNullOrEmpty(_recSettings.FileNameFormat))
      {
        fileName = _recSettings.FileNameFormat;
      }

      if (wildCards != null && wildCards.Count > 0)
      {
        foreach (KeyValuePair<string, string> wc in wildCards)
        {
          fileName = fileName.Replace(wc.Key, wc.Value);
        }
      }
      // Without {NoTimestamp} the current millisecond (0–999) is appended, e.g. abc at 347 ms
      // gives abc-347.mp3; with it the marker is removed and no suffix is added.
      if (!fileName.Contains("{NoTimestamp}"))
      {
        fileName = fileName + "-" + DateTime.Now.Millisecond + ".mp3";
      }
      else
      {
        fileName = fileName.Replace("{NoTimestamp}", string.Empty) + ".mp3";
      }


      // Drops these placeholders if no wildcard filled them, so {Kennung}{Folge}{RIC}{Sub-RIC}(x)
      // with no wildcards becomes (x).
      string[] ws = new string[4];
      ws[0] = "{Kennung}";
      ws[1] = "{Folge}";
      ws[2] = "{RIC}";
      ws[3] = "{Sub-RIC}";
      foreach (string w in ws)
      {
        fileName = fileName.Replace(w, "");
      }
      // Colons, as in a time like 12:30:05, become hyphens because Windows file names cannot
      // contain them.
      fileName = fileName.Replace(':', '-');

      try
      {
        string exe = System.IO.Path.Combine(Application.StartupPath, "radio-recorder.exe");
        logger.DebugFormat("exe: {0}", exe);
        // Duration / 1000 is integer division, so 90500 gives 90; a null Line throws here and is
        // reported through error.
        string param = string.Format(@"""-device={0}"" ""-line={1}"" ""-dir={2}"" -sr={3} -br={4} -v={5} ""-filename={6}"" -duration={7}", StripQuotes(_recSettings.DeviceName),
                                           StripQuotes(_recSettings.Line.Replace('?', 'ä').Replace('„', 'ä')), StripQuotes(_recSettings.TargetDir), _recSettings.Samplerate, _recSettings.Bitrate, _recSettings.Volume,
                                           StripQuotes(fileName), _recSettings.Duration / 1000);
        logger.DebugFormat("param: {0}", param);
        ProcessStartInfo start = new ProcessStartInfo()
        {
          FileName = exe,
          Arguments = param,
          WindowStyle = ProcessWindowStyle.Hidden,
          CreateNoWindow = true
        };
        // Disposing the Process object neither stops nor waits for the recorder, so recording
        // continues after Record returns.
        using (Process p = new Process())
        {
          p.StartInfo = start;
          p.Start();
        }
      }
      catch (Exception ex)
      {
        error = ex.Message;
        return false;
      }

      return true;
    }
  }
}
