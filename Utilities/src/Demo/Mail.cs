using System.Collections.Generic;

namespace Demo
{
  /// <summary>
  /// Settings for the Mail plugin: the SMTP server and the message.
  /// </summary>
  public class Mail
  {
    public string Server { get; set; }
    public int Port { get; set; }
    public bool Ssl { get; set; }
    public string User { get; set; }
    public string Pass { get; set; }
    public string From { get; set; }
    public List<string> To { get; set; }
    public string Subject { get; set; }
    public string Text { get; set; }
  }
}
