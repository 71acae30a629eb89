/*
 * Sends a chat message over one raw TCP connection by writing XML fragments and reading until an
 * expected marker appears. Send drives the whole sequence, and Write and Read both go through the
 * shared _stream field. SetStream must run whenever that stream is replaced, as after the TLS
 * upgrade, so that decoding restarts for the new bytes. Open restarts the XML stream, which has to
 * happen again after TLS and after login.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security;
using System.Text;
using log4net;

namespace Utilities
{
  /// <summary>
  /// A plain XMPP client: opens the stream (with STARTTLS when the server offers it), logs in with
  /// SASL PLAIN, binds a resource, sends the message as chat to each recipient and closes.
  /// </summary>
  public class XmppClient
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(XmppClient));

    private readonly Demo.Xmpp _xmpp;
    private Stream _stream;
    private Decoder _decoder;

    public XmppClient(Demo.Xmpp xmpp)
    {
      _xmpp = xmpp;
    }

    /// <summary>
    /// False with the reason in returncode when the connection, the login or a message fails.
    /// </summary>
    public bool Send(Dictionary<string, string> wildCards, out string returncode)
    {
      returncode = "";
      string user = _xmpp.User.Split('@')[0];
      string domain = _xmpp.User.Split('@')[1].Split('/')[0];
      try
      {
        using (TcpClient client = new TcpClient(_xmpp.Server, _xmpp.Port))
        {
          // Each read waits at most 30 s, so a silent server makes Read throw instead of blocking.
          client.ReceiveTimeout = 30000;
          SetStream(client.GetStream());
          // The server lists starttls among the features of the first stream only when it offers
          // TLS.
          if (Open(domain).Contains("<starttls"))
          {
            Write("<starttls xmlns='urn:ietf:params:xml:ns:xmpp-tls'/>");
            // The server must answer proceed before the TLS handshake runs over the same socket.
            Read("<proceed");
            SslStream ssl = new SslStream(_stream);
            // The server certificate is checked against the domain taken from the JID.
            ssl.AuthenticateAsClient(domain);
            SetStream(ssl);
            // After TLS a fresh stream header is needed; its features are not checked.
            Open(domain);
          }
          // SASL PLAIN gives an empty authorization identity, NUL, the user, NUL and the password,
          // all in Base64.
          string login = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + _xmpp.Password));
          Write("<auth xmlns='urn:ietf:params:xml:ns:xmpp-sasl' mechanism='PLAIN'>" + login + "</auth>");
          string answer = Read("<success", "</failure>");
          if (!answer.Contains("<success"))
          {
            returncode = "Login failed: " + answer;
            logger.Error(returncode);
            return false;
          }
          // After login the stream is opened once more and a resource is bound; the server chooses
          // the resource.
          Open(domain);
          Write("<iq type='set' id='bind'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'/></iq>");
          Read("</iq>");
          // The text is escaped once for all recipients, and each address is escaped for the to
          // attribute.
          string body = SecurityElement.Escape(_xmpp.Message.ReplaceWildCards(wildCards));
          foreach (string to in _xmpp.To)
          {
            Write("<message to='" + SecurityElement.Escape(to) + "' type='chat'><body>" + body + "</body></message>");
          }
          Write("</stream:stream>");
          // Waiting for the server's closing tag lets an error for any message arrive before the
          // connection ends.
          answer = Read("</stream:stream>");
          if (answer.Contains("<error"))
          {
            returncode = answer;
            logger.Error(returncode);
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        returncode = ex.Message;
        logger.Error(returncode);
        return false;
      }
      return true;
    }

    private void SetStream(Stream stream)
    {
      _stream = stream;
      // A new decoder drops any partial character left over from the previous stream.
      _decoder = Encoding.UTF8.GetDecoder();
    }

    private string Open(string domain)
    {
      Write("<?xml version='1.0'?><stream:stream to='" + domain +
            "' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>");
      // The features end either with a closing tag or as one empty element.
      return Read("</stream:features>", "<stream:features/>");
    }

    private void Write(string xml)
    {
      byte[] data = Encoding.UTF8.GetBytes(xml);
      _stream.Write(data, 0, data.Length);
      _stream.Flush();
    }

    /// <summary>
    /// Reads until one of the ends has arrived; a closed stream throws.
    /// </summary>
    private string Read(params string[] ends)
    {
      StringBuilder received = new StringBuilder();
      byte[] buffer = new byte[4096];
      char[] chars = new char[4096];
      // The whole text received so far is searched on each pass, so a marker split across two
      // reads is still found.
      while (Array.TrueForAll(ends, end => received.ToString().IndexOf(end, StringComparison.Ordinal) < 0))
      {
        int n = _stream.Read(buffer, 0, buffer.Length);
        if (n == 0)
        {
          throw new IOException("The XMPP server closed the connection: " + received);
        }
        // The decoder holds back the bytes of a UTF-8 character that is split across reads until
        // the next call.
        received.Append(chars, 0, _decoder.GetChars(buffer, 0, n, chars, 0));
      }
      return received.ToString();
    }
  }
}
