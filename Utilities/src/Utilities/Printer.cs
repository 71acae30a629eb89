using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using log4net;

namespace Utilities
{
  /// <summary>
  /// Prints the configured text, with the wildcards replaced, on the named or the default printer.
  /// </summary>
  public class Printer
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(Printer));

    private readonly Demo.Print _print;

    public Printer(Demo.Print print)
    {
      _print = print;
    }

    /// <summary>
    /// Errors, such as no printer installed, are logged.
    /// </summary>
    public void Print(Dictionary<string, string> wildCards)
    {
      string text = _print.Text.ReplaceWildCards(wildCards);
      try
      {
        using (PrintDocument document = new PrintDocument())
        using (Font font = new Font(FontFamily.GenericSansSerif, 12))
        {
          if (!string.IsNullOrEmpty(_print.PrinterName))
          {
            document.PrinterSettings.PrinterName = _print.PrinterName;
          }
          document.PrintPage += (sender, e) => e.Graphics.DrawString(text, font, Brushes.Black, e.MarginBounds);
          document.Print();
        }
      }
      catch (Exception ex)
      {
        logger.ErrorFormat("Printing failed: {0}", ex.Message);
      }
    }
  }
}
