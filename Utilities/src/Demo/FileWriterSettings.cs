namespace Demo
{
  /// <summary>
  /// Settings for the FileWrite plugin: the file and the line appended to it.
  /// </summary>
  public class FileWriterSettings
  {
    public string FileName { get; set; }
    public string Line { get; set; }
  }
}
