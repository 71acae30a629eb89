using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;

namespace Utilities
{
  /// <summary>
  /// Starts a command line: the first token (in quotes if it holds spaces) is the program, the
  /// rest its arguments; the wildcards are replaced first.
  /// </summary>
  public class ShellExecuter
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(ShellExecuter));

    private readonly string _commandLine;
    private readonly bool _hidden;

    public ShellExecuter(string commandLine, bool hidden, Dictionary<string, string> wildCards)
    {
      _commandLine = commandLine.ReplaceWildCards(wildCards).Trim();
      _hidden = hidden;
    }

    /// <summary>
    /// Returns once the program has started; false when it can't be started.
    /// </summary>
    public bool Run()
    {
      int end = _commandLine.StartsWith("\"") ? _commandLine.IndexOf('"', 1) + 1 : _commandLine.IndexOf(' ');
      if (end <= 0)
      {
        end = _commandLine.Length;
      }
      ProcessStartInfo start = new ProcessStartInfo(_commandLine.Substring(0, end).Trim('"'), _commandLine.Substring(end).Trim());
      if (_hidden)
      {
        start.WindowStyle = ProcessWindowStyle.Hidden;
        start.CreateNoWindow = true;
      }
      try
      {
        Process.Start(start);
      }
      catch (Exception ex)
      {
        logger.ErrorFormat("{0}: {1}", _commandLine, ex.Message);
        return false;
      }
      return true;
    }
  }
}
