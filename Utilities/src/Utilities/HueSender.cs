namespace Utilities
{
  /// <summary>
  /// Switches a Hue lamp through the bridge's REST interface.
  /// </summary>
  public class HueSender
  {
    private readonly Demo.Hue _hue;

    public HueSender(Demo.Hue hue)
    {
      _hue = hue;
    }

    /// <summary>
    /// True when the bridge's reply reports success.
    /// </summary>
    public bool Switch()
    {
      string reply;
      string url = string.Format("http://{0}/api/{1}/lights/{2}/state", _hue.Ip, _hue.User, _hue.Light);
      return Http.TryRequest("PUT", url, _hue.On ? "{\"on\":true}" : "{\"on\":false}", "application/json", out reply) && reply.Contains("\"success\"");
    }
  }
}
