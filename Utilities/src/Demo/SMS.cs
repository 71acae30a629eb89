using System.Collections.Generic;

namespace Demo
{
  /// <summary>
  /// Settings for the SMS plugin: the gateway provider, its credentials and the recipients.
  /// </summary>
  public class SMS
  {
    public List<string> to { get; set; }
    public string provider { get; set; }
    public string type { get; set; }
    public string key { get; set; }
    public string password { get; set; }
    public string username { get; set; }
    public string subprovider { get; set; }
    public string Sender { get; set; }
    public string text { get; set; }
    public bool noReload { get; set; }
    public bool flash { get; set; }
    public bool notify { get; set; }
    public Proxy ProxySettings { get; set; }
  }
}
