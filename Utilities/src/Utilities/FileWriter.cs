/*
 * Appends one line per call to a text file, with that call's wildcards replaced, and reports
 * success as a bool while logging any error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;

namespace Utilities
{
  /// <summary>
  /// Appends the configured line, with the wildcards replaced, to the configured file.
  /// </summary>
  public class FileWriter
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(FileWriter));

    private readonly Demo.FileWriterSettings _settings;

    public FileWriter(Demo.FileWriterSettings settings)
    {
      _settings = settings;
    }

    public bool WriteLine(Dictionary<string, string> wildCards)
    {
      try
      {
        // AppendAllText creates a missing file, and the added newline keeps each call's entry on
        // its own line.
        File.AppendAllText(_settings.FileName, _settings.Line.ReplaceWildCards(wildCards) + Environment.NewLine);
      }
      catch (Exception ex)
      {
        logger.Error(ex.Message);
        return false;
      }
      return true;
    }
  }
}
