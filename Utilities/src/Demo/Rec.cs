namespace Demo
{
  /// <summary>
  /// Settings for recording; Duration is in ms.
  /// </summary>
  public class Rec
  {
    public string FileNameFormat { get; set; }
    public string DeviceName { get; set; }
    public string Line { get; set; }
    public string TargetDir { get; set; }
    public int Samplerate { get; set; }
    public int Bitrate { get; set; }
    public int Volume { get; set; }
    public int Duration { get; set; }
  }
}
