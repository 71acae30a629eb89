using System;
using System.Collections.Generic;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class SmsTests
  {
    private static SMS Sms(string provider, int proxyPort, params string[] to)
    {
      return new SMS
      {
        provider = provider,
        type = "basic",
        key = "K",
        text = "Alarm {RIC}",
        to = new List<string>(to),
        ProxySettings = new Proxy { Active = true, Url = "127.0.0.1", Port = proxyPort }
      };
    }

    [Fact]
    public void TradeSendsOneRequestPerRecipientThroughTheProxy()
    {
      using (HttpPeer gateway = new HttpPeer("100"))
      {
        Assert.True(Run.Perform(2, 0, Sms("smsTrade", gateway.Port, "01711234567 (Max)", "01727654321"), out string returncode));
        Assert.Equal("SMS wurde angenommen und versendet", returncode);
        Assert.Equal(2, gateway.Requests.Count);
        Assert.StartsWith("GET http://gateway.smstrade.de/?key=K&to=01711234567&message=Alarm+1234&route=gold&concat=1&charset=UTF-8 ", gateway.Requests[0]);
        Assert.Contains("to=01727654321&", gateway.Requests[1]);
      }
    }

    [Fact]
    public void MobilantKeepsItsRouteOnItsOwnHost()
    {
      using (HttpPeer gateway = new HttpPeer("100"))
      {
        Assert.True(Run.Perform(2, 0, Sms("Mobilant", gateway.Port, "01711234567"), out string returncode));
        Assert.StartsWith("GET http://gw.mobilant.net/?key=K&to=01711234567&message=Alarm+1234&route=basic&", Assert.Single(gateway.Requests));
      }
    }

    [Fact]
    public void FailsWithoutSettingsOrGateway()
    {
      Assert.False(Run.Perform(2, 0, null, out string returncode));
      Assert.False(Run.Perform(2, 0, Sms("smsTrade", Run.ClosedPort(), "01711234567"), out returncode));
      Assert.NotEmpty(returncode);
    }

    [Fact]
    public void Sms77StartsTls()
    {
      using (HttpPeer proxy = new HttpPeer(""))
      {
        Environment.SetEnvironmentVariable("http_proxy", proxy.Url);
        try
        {
          Assert.True(Run.Perform(2, 0, Sms("sms77", 0, "01711234567"), out string returncode), returncode);
        }
        finally
        {
          Environment.SetEnvironmentVariable("http_proxy", null);
        }
        Run.WaitFor(() => proxy.Requests.Count > 0);
        Assert.StartsWith("CONNECT gateway.sms77.io:443 ", proxy.Requests[0]);
      }
    }
  }
}
