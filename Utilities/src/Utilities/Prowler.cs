using System.Collections.Generic;
using System.Web;

namespace Utilities
{
  /// <summary>
  /// Pushes a notification through Prowl's public API.
  /// </summary>
  public class Prowler
  {
    private const string Url = "http://api.prowlapp.com/publicapi/add";

    private readonly Demo.Prowling _prowling;

    public Prowler(Demo.Prowling prowling)
    {
      _prowling = prowling;
    }

    public bool Push(Dictionary<string, string> wildCards, out string returncode)
    {
      return PublicApi(Url, _prowling.ApiKey, _prowling.Application, _prowling.Event, _prowling.Description.ReplaceWildCards(wildCards), _prowling.Priority, out returncode);
    }

    /// <summary>
    /// The call that Prowl and Notify My Android share: success when the reply's XML holds a
    /// success element; returncode is the reply.
    /// </summary>
    internal static bool PublicApi(string url, string apiKey, string application, string ev, string description, int priority, out string returncode)
    {
      string form = string.Format("apikey={0}&application={1}&event={2}&description={3}&priority={4}", HttpUtility.UrlEncode(apiKey),
                                  HttpUtility.UrlEncode(application), HttpUtility.UrlEncode(ev), HttpUtility.UrlEncode(description), priority);
      return Http.TryRequest("POST", url, form, "application/x-www-form-urlencoded", out returncode) && returncode.Contains("<success");
    }
  }
}
