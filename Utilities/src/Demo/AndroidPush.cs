namespace Demo
{
  /// <summary>
  /// Settings for the Android push plugins; Url is the address of the Android_RO push service.
  /// </summary>
  public class AndroidPush
  {
    public string ApiKey { get; set; }
    public string Application { get; set; }
    public string Event { get; set; }
    public string Description { get; set; }
    public int Priority { get; set; }
    public string Url { get; set; }
  }
}
