namespace Demo
{
  /// <summary>
  /// Settings for the Cleware plugin: the USB relay's serial number and the state to set.
  /// </summary>
  public class Cleware
  {
    public string Serial { get; set; }
    public bool On { get; set; }
  }
}
