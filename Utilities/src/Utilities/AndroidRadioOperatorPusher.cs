using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace Utilities
{
  /// <summary>
  /// Posts a RoPushObject as JSON to the push service at AndroidPush.Url.
  /// </summary>
  public class AndroidRadioOperatorPusher
  {
    private readonly Demo.AndroidPush _push;

    public AndroidRadioOperatorPusher(Demo.AndroidPush push)
    {
      _push = push;
    }

    /// <summary>
    /// The ApiKey's comma-separated entries are the sources; lat and lng come from the wildcards
    /// {Lat} and {Lng} where given.
    /// </summary>
    public bool Push(Dictionary<string, string> wildCards, out string returncode)
    {
      try
      {
        RoPushObject push = new RoPushObject
        {
          sources = _push.ApiKey.Split(',').Select(s => s.Trim()).ToArray(),
          title = _push.Event,
          message = _push.Description.ReplaceWildCards(wildCards)
        };
        string value;
        if (wildCards != null && wildCards.TryGetValue("{Lat}", out value))
        {
          push.lat = double.Parse(value, CultureInfo.InvariantCulture);
        }
        if (wildCards != null && wildCards.TryGetValue("{Lng}", out value))
        {
          push.lng = double.Parse(value, CultureInfo.InvariantCulture);
        }
        HttpStatusCode code;
        returncode = Http.HttpPost(_push.Url, new JavaScriptSerializer().Serialize(push), out code, true);
        return code == HttpStatusCode.OK;
      }
      catch (Exception ex)
      {
        returncode = ex.Message;
        return false;
      }
    }
  }
}
