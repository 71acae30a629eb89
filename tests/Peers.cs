/*
 * Shared helpers for the tests: Run performs one job with fixed wildcards and supplies temporary
 * directories, named processes, free ports and polling, while HttpPeer and SmtpPeer are loopback
 * servers that record what clients send. Perform changes the process-wide current directory, and
 * AsProxy replaces the global WebRequest proxy, so the tests must not run in parallel, which the
 * assembly attribute ensures. An HttpPeer set as proxy has to be disposed before the next test
 * starts so that the earlier proxy is restored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Demo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utilities.Tests
{
  static class Run
  {
    /// <summary>
    /// Runs one job as the program does: a RuleAction with these wildcards, performed.
    /// </summary>
    public static bool Perform(int actionType, int detail, object settings, out string returncode, string actionLine = null)
    {
      // Relative paths such as tls.exe and the relay state file resolve against the base directory
      // only because of this line.
      Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
      RuleAction action = new RuleAction(Guid.NewGuid())
      {
        ActionType = actionType,
        ActionTypeDetail = detail,
        ActionLine = actionLine,
        Settings = settings,
        WildCardDict = new Dictionary<string, string> { { "{RIC}", "1234" }, { "{Lat}", "50.5" }, { "{Lng}", "8.25" } }
      };
      return action.perform(out returncode);
    }

    public static void WaitFor(Func<bool> condition)
    {
      Stopwatch watch = Stopwatch.StartNew();
      // The condition is checked every 50 ms for up to 15 s; the final assert checks it once more,
      // so a condition that becomes true only at the deadline still passes.
      while (!condition() && watch.ElapsedMilliseconds < 15000)
      {
        Thread.Sleep(50);
      }
      Assert.True(condition());
    }

    public static string TempDir()
    {
      // The "N" format gives 32 hex digits with no dashes, so each call gets a new, empty
      // directory.
      string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>
    /// Starts a process of that name that sleeps for a minute.
    /// </summary>
    public static Process StartProcessNamed(string name)
    {
      string exe = Path.Combine(TempDir(), name);
      // The process takes its name from the executable file, so a copy of sleep under the given
      // name runs as that name, and the argument 60 keeps it alive for a minute.
      File.Copy("/bin/sleep", exe);
      return Process.Start(exe, "60");
    }

    /// <summary>
    /// A port on 127.0.0.1 that nothing listens on.
    /// </summary>
    public static int ClosedPort()
    {
      // Port 0 lets the OS choose a free port; stopping the listener frees it again, so
      // connections to it are refused while nothing else takes it.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }
  }

  /// <summary>
  /// An HTTP server or proxy on 127.0.0.1 that answers every request with one reply and keeps the
  /// requests it received, head and body.
  /// </summary>
  class HttpPeer : IDisposable
  {
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// The proxy is captured when the peer is built, so that Dispose can put it back after AsProxy.
    /// </summary>
    private readonly IWebProxy previousProxy = WebRequest.DefaultWebProxy;
    public readonly List<string> Requests = new List<string>();

    public HttpPeer(string reply, string status = "200 OK")
    {
      listener.Start();
      // One background task accepts connections one after another and serves each to completion.
      // Stopping the listener makes AcceptTcpClient throw, which ends the task.
      Task.Run(() =>
      {
        while (true)
        {
          using (TcpClient client = listener.AcceptTcpClient())
          {
            Serve(client.GetStream(), reply, status);
          }
        }
      });
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>
    /// Makes this peer the proxy of every WebRequest until it is disposed.
    /// </summary>
    public HttpPeer AsProxy()
    {
      WebRequest.DefaultWebProxy = new WebProxy(Url);
      return this;
    }

    private void Serve(NetworkStream stream, string reply, string status)
    {
      string text = "";
      // The head is read one byte at a time until the blank line; each byte becomes one char. If
      // the stream ends before that, nothing is recorded and no reply is sent.
      while (!text.EndsWith("\r\n\r\n"))
      {
        int b = stream.ReadByte();
        if (b < 0)
        {
          return;
        }
        text += (char)b;
      }
      // A client that sends Expect: 100-continue holds back its body until this interim reply
      // arrives.
      if (text.Contains("100-continue"))
      {
        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
      }
      Match length = Regex.Match(text, @"Content-Length: (\d+)", RegexOptions.IgnoreCase);
      // The body length comes from Content-Length, matched case-insensitively; a request without
      // that header is taken to have no body.
      byte[] body = new byte[length.Success ? int.Parse(length.Groups[1].Value) : 0];
      for (int read = 0; read < body.Length; )
      {
        // Read can return fewer bytes than asked, so the loop keeps reading until the whole body
        // is in.
        read += stream.Read(body, read, body.Length - read);
      }
      lock (Requests)
      {
        // Head and body are stored as one string, which is why tests match a body with EndsWith
        // after "\r\n\r\n". The lock is needed because this runs on the background task while the
        // test reads the list.
        Requests.Add(text + Encoding.UTF8.GetString(body));
      }
      // Content-Length counts UTF-8 bytes, not chars, and Connection: close stops the client from
      // reusing the socket.
      Write(stream, string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n{2}", status, Encoding.UTF8.GetByteCount(reply), reply));
    }

    private static void Write(NetworkStream stream, string text)
    {
      byte[] data = Encoding.UTF8.GetBytes(text);
      stream.Write(data, 0, data.Length);
    }

    public void Dispose()
    {
      WebRequest.DefaultWebProxy = previousProxy;
      listener.Stop();
    }
  }

  /// <summary>
  /// An SMTP server on 127.0.0.1 that accepts one mail and keeps its data.
  /// </summary>
  class SmtpPeer : IDisposable
  {
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Data collects each line of the message with "\n" appended; it is filled by the background
    /// task and read by the test once Perform has returned.
    /// </summary>
    public string Data = "";

    public SmtpPeer()
    {
      listener.Start();
      Task.Run(() =>
      {
        // Only one connection is ever accepted, so a second mail would not be received.
        using (TcpClient client = listener.AcceptTcpClient())
        using (StreamReader reader = new StreamReader(client.GetStream()))
        using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
          writer.WriteLine("220 localhost");
          // Every command gets 250 until QUIT or end of stream. For example, EHLO and MAIL FROM
          // get 250, while DATA gets 354, then the message lines up to the lone "." and then 250.
          for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
          {
            if (line == "DATA")
            {
              writer.WriteLine("354 go on");
              for (string data = reader.ReadLine(); data != "."; data = reader.ReadLine())
              {
                Data += data + "\n";
              }
            }
            writer.WriteLine("250 OK");
          }
          // This reply is sent after QUIT, and also after the stream ends.
          writer.WriteLine("221 bye");
        }
      });
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public void Dispose()
    {
      listener.Stop();
    }
  }
}
