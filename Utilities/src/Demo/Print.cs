namespace Demo
{
  /// <summary>
  /// Settings for the Print plugin; an empty PrinterName prints on the default printer.
  /// </summary>
  public class Print
  {
    public string PrinterName { get; set; }
    public string Text { get; set; }
  }
}
