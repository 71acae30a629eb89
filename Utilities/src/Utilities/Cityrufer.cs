using System.Collections.Generic;
using System.Web;

namespace Utilities
{
  /// <summary>
  /// Sends a Cityruf page to each number through the paging operator's web form.
  /// </summary>
  public class Cityrufer
  {
    private const string Url = "http://www.emessage.de/cgi-bin/funkruf.cgi";

    private readonly Demo.Cityruf _cityruf;

    public Cityrufer(Demo.Cityruf cityruf)
    {
      _cityruf = cityruf;
    }

    /// <summary>
    /// False when one page fails; returncode is the last reply or error.
    /// </summary>
    public bool Send(Dictionary<string, string> wildCards, out string returncode)
    {
      returncode = "";
      bool ret = true;
      string message = HttpUtility.UrlEncode(_cityruf.Message.ReplaceWildCards(wildCards));
      foreach (string number in _cityruf.To)
      {
        ret &= Http.TryRequest("POST", Url, "nummer=" + HttpUtility.UrlEncode(number.CutBraces()) + "&nachricht=" + message,
                               "application/x-www-form-urlencoded", out returncode);
      }
      return ret;
    }
  }
}
