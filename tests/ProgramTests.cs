/*
 * Tests two parts of the program directly: tls.exe run as its own process against an HttpPeer, and
 * Ort's lists and counters for each kind of unit.
 */
using System;
using System.Diagnostics;
using System.IO;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class ProgramTests
  {
    [Fact]
    public void TlsPostsToTheUrlItIsGiven()
    {
      using (HttpPeer peer = new HttpPeer("OK"))
      {
        // The URL with its path and query is the only argument, and waiting for the exit ensures
        // the request has been recorded before it is checked.
        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tls.exe"), peer.Url + "path?a=1").WaitForExit();
        Assert.StartsWith("POST /path?a=1 HTTP/1.1", Assert.Single(peer.Requests));
      }
    }

    [Fact]
    public void OrtKeepsEachKindsListAndCount()
    {
      Ort ort = new Ort("Wache");
      ort.AddFms(new FMS());
      ort.AddFme(new FME());
      ort.AddFme(new FME());
      ort.AddDme(new DME());
      ort.AddTetra(new Tetra());
      // FME was added twice and the other kinds once each, so the counters should read 1, 2, 1, 1.
      Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { ort.numFMS, ort.numFME, ort.numDME, ort.numTetra });
      // The list lengths must match those counters.
      Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { ort.GetFMSs().Count, ort.GetFMEs().Count, ort.GetDMEs().Count, ort.GetTetras().Count });
    }
  }
}
