namespace Demo
{
  /// <summary>
  /// The HTTP proxy that the SMS gateway is reached through.
  /// </summary>
  public class Proxy
  {
    public bool Active { get; set; }
    public string Url { get; set; }
    public int Port { get; set; }
    public string User { get; set; }
    public string Pass { get; set; }
  }
}
