/*
 * Sends push notifications to Prowl, NotifyMyAndroid, an Android service, Toasty, Cityruf and a
 * Hue bridge, each captured by an HttpPeer. Services with fixed hosts are reached through the peer
 * set as the global proxy, so the absolute URL appears in the request line. The Android service
 * and Hue are given the peer's own address, so their request lines carry only a path. Replies that
 * report an error make Perform return false.
 */
using System.Collections.Generic;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class PushJobTests
  {
    [Fact]
    public void ProwlPushesAndFailsOnAnErrorReply()
    {
      Prowling prowling = new Prowling { ApiKey = "k", Application = "Desk", Event = "Alarm", Description = "RIC {RIC}", Priority = 2 };
      using (HttpPeer prowl = new HttpPeer("<prowl><success code=\"200\"/></prowl>").AsProxy())
      {
        Assert.True(Run.Perform(2, 14, prowling, out string returncode));
        string request = Assert.Single(prowl.Requests);
        Assert.StartsWith("POST http://api.prowlapp.com/publicapi/add ", request);
        // The body is form-encoded: {RIC} becomes 1234, the space becomes '+', and Priority 2 is
        // sent as priority=2.
        Assert.EndsWith("\r\n\r\napikey=k&application=Desk&event=Alarm&description=RIC+1234&priority=2", request);
      }
      using (new HttpPeer("<prowl><error code=\"401\">Invalid API key</error></prowl>", "401 Unauthorized").AsProxy())
      {
        // An error element in a 401 reply makes the call fail, and returncode carries the error's
        // text.
        Assert.False(Run.Perform(2, 14, prowling, out string returncode));
        Assert.Contains("Invalid API key", returncode);
      }
    }

    [Fact]
    public void NotifyMyAndroidPushes()
    {
      using (HttpPeer nma = new HttpPeer("<nma><success code=\"200\"/></nma>").AsProxy())
      {
        Assert.True(Run.Perform(2, 15, new AndroidPush { ApiKey = "k", Application = "Desk", Event = "Alarm", Description = "RIC {RIC}" }, out string returncode));
        string request = Assert.Single(nma.Requests);
        Assert.StartsWith("POST http://www.notifymyandroid.com/publicapi/notify ", request);
        // Priority is not set here, so its int default gives priority=0.
        Assert.EndsWith("\r\n\r\napikey=k&application=Desk&event=Alarm&description=RIC+1234&priority=0", request);
      }
    }

    [Fact]
    public void AndroidRoPostsThePushObject()
    {
      using (HttpPeer service = new HttpPeer("queued"))
      {
        // Url points straight at the peer, and no proxy is used. The ApiKey "a, b" should be split
        // at the comma into two trimmed sources.
        AndroidPush push = new AndroidPush { ApiKey = "a, b", Event = "Alarm", Description = "RIC {RIC}", Url = service.Url + "push" };
        Assert.True(Run.Perform(2, 16, push, out string returncode));
        // returncode holds the service's reply body.
        Assert.Equal("queued", returncode);
        string request = Assert.Single(service.Requests);
        Assert.StartsWith("POST /push ", request);
        Assert.Contains("application/json", request);
        // lat and lng come from the {Lat} and {Lng} wildcards as JSON numbers, not strings, and
        // the title comes from Event.
        Assert.EndsWith("{\"sources\":[\"a\",\"b\"],\"title\":\"Alarm\",\"message\":\"RIC 1234\",\"lat\":50.5,\"lng\":8.25}", request);
      }
    }

    [Fact]
    public void ToastyNotifiesTheDevice()
    {
      using (HttpPeer toasty = new HttpPeer("OK").AsProxy())
      {
        Assert.True(Run.Perform(2, 23, new Toasty { DeviceId = "dev1", Title = "Alarm", Text = "RIC {RIC}", Sender = "Desk" }, out string returncode));
        // Toasty uses a GET request, with the device id in the path and the fields form-encoded in
        // the query.
        Assert.StartsWith("GET http://api.supertoasty.com/notify/dev1?title=Alarm&text=RIC+1234&sender=Desk ", Assert.Single(toasty.Requests));
      }
    }

    [Fact]
    public void CityrufPagesEachNumber()
    {
      using (HttpPeer operatorForm = new HttpPeer("OK").AsProxy())
      {
        Assert.True(Run.Perform(2, 20, new Cityruf { Message = "RIC {RIC}", To = new List<string> { "1234567 (Max)", "7654321" } }, out string returncode));
        // One request should be sent per number, in list order, and the text in brackets after the
        // first number should not appear in it.
        Assert.Equal(2, operatorForm.Requests.Count);
        Assert.EndsWith("\r\n\r\nnummer=1234567&nachricht=RIC+1234", operatorForm.Requests[0]);
        Assert.EndsWith("\r\n\r\nnummer=7654321&nachricht=RIC+1234", operatorForm.Requests[1]);
      }
    }

    [Fact]
    public void HueSwitchesTheLampAndFailsOnAnErrorReply()
    {
      using (HttpPeer bridge = new HttpPeer("[{\"success\":{\"/lights/3/state/on\":true}}]"))
      {
        // Ip carries host and port together, and the lamp number becomes part of the PUT path.
        Assert.True(Run.Perform(2, 24, new Hue { Ip = "127.0.0.1:" + bridge.Port, User = "desk", Light = "3", On = true }, out string returncode));
        string request = Assert.Single(bridge.Requests);
        Assert.StartsWith("PUT /api/desk/lights/3/state ", request);
        Assert.EndsWith("\r\n\r\n{\"on\":true}", request);
      }
      using (HttpPeer bridge = new HttpPeer("[{\"error\":{\"type\":1,\"description\":\"unauthorized user\"}}]"))
      {
        // The reply comes with status 200 yet holds an error element, and the call still returns
        // false.
        Assert.False(Run.Perform(2, 24, new Hue { Ip = "127.0.0.1:" + bridge.Port, User = "x", Light = "3" }, out string returncode));
      }
    }
  }
}
