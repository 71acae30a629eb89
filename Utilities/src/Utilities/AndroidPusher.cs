/*
 * Sends the description, with the wildcards replaced, through the form call that Prowler.PublicApi
 * shares with Prowl, using a fixed endpoint and the AndroidPush settings.
 */
using System.Collections.Generic;

namespace Utilities
{
  /// <summary>
  /// Pushes a notification through Notify My Android's public API.
  /// </summary>
  public class AndroidPusher
  {
    private const string Url = "http://www.notifymyandroid.com/publicapi/notify";

    private readonly Demo.AndroidPush _push;

    public AndroidPusher(Demo.AndroidPush push)
    {
      _push = push;
    }

    public bool Push(Dictionary<string, string> wildCards)
    {
      // The service's reply is dropped, and only the success check reaches the caller.
      string reply;
      return Prowler.PublicApi(Url, _push.ApiKey, _push.Application, _push.Event, _push.Description.ReplaceWildCards(wildCards), _push.Priority, out reply);
    }
  }
}
