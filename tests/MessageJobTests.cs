/*
 * Sends mail, a Twitter status and XMPP messages, checking what the receiving end got. Mail goes
 * to an SmtpPeer on a free port, and the Twitter request is captured by an HttpPeer set as the
 * global web proxy, so the real host still appears in the request line. XMPP uses a local server
 * account.
 */
using System.Collections.Generic;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class MessageJobTests
  {
    [Fact]
    public void MailReachesTheSmtpServerWithTheWildcardsReplaced()
    {
      using (SmtpPeer server = new SmtpPeer())
      {
        // The port is the one the SmtpPeer's listener was given, and both the subject and the body
        // contain {RIC}, so Data should show 1234 in both.
        Mail mail = new Mail { Server = "127.0.0.1", Port = server.Port, From = "desk@localhost", To = new List<string> { "crew@localhost" }, Subject = "Alarm {RIC}", Text = "RIC {RIC}" };
        Assert.True(Run.Perform(2, 1, mail, out string returncode), returncode);
        Assert.Contains("Subject: Alarm 1234", server.Data);
        Assert.Contains("RIC 1234", server.Data);
      }
    }

    [Fact]
    public void TwitterPostsTheStatus()
    {
      using (HttpPeer twitter = new HttpPeer("<status><id>1</id></status>").AsProxy())
      {
        Assert.True(Run.Perform(2, 13, new Twitter { Text = "Alarm 1", User = "desk", Pass = "p" }, out string returncode), returncode);
        string request = Assert.Single(twitter.Requests);
        Assert.StartsWith("POST http://twitter.com/statuses/update.xml ", request);
        // The status is sent as a form body, with spaces encoded as '+'.
        Assert.EndsWith("\r\n\r\nstatus=Alarm+1&source=desk", request);
      }
    }

    private static Xmpp Xmpp(string password)
    {
      // The account that tests/run registers on the Prosody of tests/prosody.cfg.lua.
      return new Xmpp { Server = "127.0.0.1", Port = 5299, User = "desk@localhost", Password = password, To = new List<string> { "desk@localhost" }, Message = "Alarm {RIC}" };
    }

    [Fact]
    public void XmppMessageIsAcceptedByTheServer()
    {
      Assert.True(Run.Perform(2, 22, Xmpp("secret"), out string returncode));
      // On success, returncode is empty.
      Assert.Equal("", returncode);
    }

    [Fact]
    public void XmppFailsWithTheReasonOnAWrongPassword()
    {
      // This calls XmppClient directly rather than going through Perform; with a wrong password,
      // Send returns false and returncode carries the server's not-authorized reason.
      Assert.False(new XmppClient(Xmpp("wrong")).Send(null, out string returncode));
      Assert.Contains("not-authorized", returncode);
    }
  }
}
