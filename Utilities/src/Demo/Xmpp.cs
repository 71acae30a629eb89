using System.Collections.Generic;

namespace Demo
{
  /// <summary>
  /// Settings for the XMPP plugin: the server, the account (User is a JID) and the message.
  /// </summary>
  public class Xmpp
  {
    public string Server { get; set; }
    public int Port { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
    public List<string> To { get; set; }
    public string Message { get; set; }
  }
}
