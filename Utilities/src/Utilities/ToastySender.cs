/*
 * Pushes a notification through a GET URL built from the Toasty settings, with wildcards replaced
 * in the text only, and reports whether the service answered OK.
 */
using System.Collections.Generic;
using System.Web;

namespace Utilities
{
  /// <summary>
  /// Pushes a notification to a Windows Phone through Toasty's notify call.
  /// </summary>
  public class ToastySender
  {
    private const string Url = "http://api.supertoasty.com/notify/{0}?title={1}&text={2}&sender={3}";

    private readonly Demo.Toasty _toasty;

    public ToastySender(Demo.Toasty toasty)
    {
      _toasty = toasty;
    }

    public bool Push(Dictionary<string, string> wildCards)
    {
      string reply;
      // Every value is URL-encoded into the query, a null body sends no content, and the reply is
      // dropped.
      return Http.TryRequest("GET", string.Format(Url, HttpUtility.UrlEncode(_toasty.DeviceId), HttpUtility.UrlEncode(_toasty.Title),
                                                  HttpUtility.UrlEncode(_toasty.Text.ReplaceWildCards(wildCards)), HttpUtility.UrlEncode(_toasty.Sender)), null, null, out reply);
    }
  }
}
