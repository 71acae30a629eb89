/*
 * Sends SMS through several providers and checks the requests each one makes and the reason it
 * reports. Plain HTTP gateways are reached through the Proxy settings pointing at an HttpPeer. For
 * CM, the peer is set as the global web proxy, and for sms77 it is passed through the http_proxy
 * variable. In both of those cases, only a CONNECT to port 443 reaches the peer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class SmsTests
  {
    /// <summary>
    /// The Proxy setting is active and points at the given port, so the HttpPeer on that port
    /// receives each gateway request with its absolute URL.
    /// </summary>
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
        // The reply "100" is mapped to the acceptance text checked next, and each of the two
        // numbers gets its own request.
        Assert.True(Run.Perform(2, 0, Sms("smsTrade", gateway.Port, "01711234567 (Max)", "01727654321"), out string returncode));
        Assert.Equal("SMS wurde angenommen und versendet", returncode);
        Assert.Equal(2, gateway.Requests.Count);
        // type is "basic" here, yet smsTrade sends route=gold; the text in brackets is removed
        // from the number.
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
        // Here the route keeps the type's value, basic.
        Assert.StartsWith("GET http://gw.mobilant.net/?key=K&to=01711234567&message=Alarm+1234&route=basic&", Assert.Single(gateway.Requests));
      }
    }

    [Fact]
    public void FailsWithoutSettingsOrGateway()
    {
      // Without settings, the call fails; with a proxy port that nothing listens on, it fails and
      // gives a non-empty reason.
      Assert.False(Run.Perform(2, 0, null, out string returncode));
      Assert.False(Run.Perform(2, 0, Sms("smsTrade", Run.ClosedPort(), "01711234567"), out returncode));
      Assert.NotEmpty(returncode);
    }

    [Fact]
    public void FittcomEncodesTheTextAndCountsItsLength()
    {
      using (HttpPeer gateway = new HttpPeer("OK"))
      {
        SMS sms = Sms("Fittcom", gateway.Port, "01711234567");
        sms.text = "Alarm & {RIC} 50%";
        Assert.True(Run.Perform(2, 0, sms, out string returncode));
        Assert.Equal("SMS erfolgreich versendet", returncode);
        // After the wildcards are replaced, "Alarm & 1234 50%" is 16 chars long. It is encoded
        // with %26 for &, %25 for % and '+' for each space.
        Assert.Contains("&msg=Alarm+%26+1234+50%25&msglength=16&", Assert.Single(gateway.Requests));
      }
    }

    [Fact]
    public void CmSendsToEveryRecipientAndReportsTheGatewayError()
    {
      using (HttpPeer proxy = new HttpPeer("", "502 Bad Gateway").AsProxy())
      {
        // The proxy's 502 reply to the CONNECT makes the call fail, but both recipients are still
        // tried, which gives two CONNECT requests.
        Assert.False(Run.Perform(2, 0, Sms("CM", 0, "01711234567", "01727654321"), out string returncode));
        Assert.NotEmpty(returncode);
        Assert.Equal(2, proxy.Requests.Count);
        Assert.All(proxy.Requests, r => Assert.StartsWith("CONNECT gw.cmtelecom.com:443 ", r));
      }
    }

    [Fact]
    public void Sms77ReportsWhatTlsGot()
    {
      using (HttpPeer proxy = new HttpPeer(""))
      {
        // The only place the proxy is given is this environment variable, yet the peer receives
        // the CONNECT, so the sms77 request reaches it that way.
        Environment.SetEnvironmentVariable("http_proxy", proxy.Url);
        try
        {
          Assert.False(Run.Perform(2, 0, Sms("sms77", 0, "01711234567"), out string returncode));
          Assert.NotEmpty(returncode);
          Assert.StartsWith("CONNECT gateway.sms77.io:443 ", Assert.Single(proxy.Requests));
          // Perform makes the base directory the current directory, so this rename hides tls.exe,
          // and the reason then names the missing program.
          File.Move("tls.exe", "tls.exe.away");
          Assert.False(Run.Perform(2, 0, Sms("sms77", 0, "01711234567"), out returncode));
          Assert.Contains("tls.exe", returncode);
        }
        finally
        {
          // The variable and tls.exe are restored even if an assert fails, because other tests
          // start tls.exe from the base directory.
          Environment.SetEnvironmentVariable("http_proxy", null);
          if (File.Exists("tls.exe.away"))
          {
            File.Move("tls.exe.away", "tls.exe");
          }
        }
      }
    }
  }
}
