namespace Demo
{
  /// <summary>
  /// Settings for the Hue plugin: the bridge's address and user, the lamp and the state to set.
  /// </summary>
  public class Hue
  {
    public string Ip { get; set; }
    public string User { get; set; }
    public string Light { get; set; }
    public bool On { get; set; }
  }
}
