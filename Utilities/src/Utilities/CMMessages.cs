/*
 * Classes that serialize into one nested JSON object: Wrapper holds Messages, which pairs an
 * Authentication product token with a list of Msg entries, and each Msg carries a sender, a list
 * of recipient numbers and a body content.
 */
using System.Collections.Generic;

namespace Utilities
{
  // The JSON message that SmsSender posts to the CM gateway.
  public class Wrapper
  {
    public Messages Messages { get; set; }
  }

  public class Messages
  {
    public Authentication Authentication { get; set; }
    public List<Msg> Msg { get; set; }
  }

  public class Authentication
  {
    public string ProductToken { get; set; }
  }

  public class Msg
  {
    public string From { get; set; }
    public List<To> To { get; set; }
    public Body Body { get; set; }
  }

  public class To
  {
    public string Number { get; set; }
  }

  public class Body
  {
    public string Content { get; set; }
  }
}
