/*
 * Builds a single message addressed to all recipients and sends it over SMTP, with SSL and
 * credentials as configured. A failure is logged and also returned through returncode.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using log4net;

namespace Utilities
{
  /// <summary>
  /// Sends one mail to the configured recipients, with the wildcards replaced in subject and text.
  /// </summary>
  public class Mailer
  {
    private readonly ILog logger = LogManager.GetLogger(typeof(Mailer));

    private readonly Demo.Mail _mail;

    public Mailer(Demo.Mail mail)
    {
      _mail = mail;
    }

    public bool Send(Dictionary<string, string> wildCards, out string returncode)
    {
      returncode = "";
      try
      {
        using (MailMessage message = new MailMessage())
        using (SmtpClient client = new SmtpClient(_mail.Server, _mail.Port) { EnableSsl = _mail.Ssl })
        {
          message.From = new MailAddress(_mail.From);
          // Each address is parsed as it is added; a malformed one throws, is caught below, and
          // then no mail is sent.
          foreach (string to in _mail.To)
          {
            message.To.Add(to);
          }
          message.Subject = _mail.Subject.ReplaceWildCards(wildCards);
          message.Body = _mail.Text.ReplaceWildCards(wildCards);
          // With no user set, no credentials are given, so the server must accept unauthenticated
          // mail.
          if (!string.IsNullOrEmpty(_mail.User))
          {
            client.Credentials = new NetworkCredential(_mail.User, _mail.Pass);
          }
          client.Send(message);
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex.Message);
        // returncode holds the error text here; on success it stays empty.
        returncode = ex.Message;
        return false;
      }
      return true;
    }
  }
}
