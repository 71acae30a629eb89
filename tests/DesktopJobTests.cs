/*
 * Runs Windows jobs through Run.Perform with action type 2 and a detail number per job, and checks
 * the result each call returns. For the relay job it also checks a state file in the base
 * directory, and for the printer job it checks a captured log message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Demo;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace Utilities.Tests
{
  /// <summary>
  /// The Windows jobs, run on the stand-ins in stubs/.
  /// </summary>
  public class DesktopJobTests
  {
    [Fact]
    public void ScreensaverStartsAndStops()
    {
      Assert.True(Run.Perform(2, 3, null, out string returncode));
      Assert.True(Run.Perform(2, 4, null, out returncode));
    }

    [Fact]
    public void WindowToFrontFindsTheRunningProgram()
    {
      // StartProcessNamed copies /bin/sleep under this name, so a process called RadioOperator
      // runs for up to a minute; the explicit Kill ends it, since disposing the Process object
      // alone would not.
      using (Process program = Run.StartProcessNamed("RadioOperator"))
      {
        Assert.True(Run.Perform(2, 6, null, out string returncode));
        program.Kill();
      }
    }

    [Fact]
    public void RebootPcCallsTheShutdown()
    {
      Assert.True(Run.Perform(2, 11, null, out string returncode));
    }

    [Fact]
    public void SkypeCalls()
    {
      Assert.True(Run.Perform(2, 7, null, out string returncode, "echo123"));
    }

    [Fact]
    public void ClewareSwitchesTheRelay()
    {
      // Perform makes the base directory the current directory, so the state file named after the
      // serial is looked for there; it should hold "1" after switching on and "0" after switching
      // off.
      string state = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "4711.state");
      Assert.True(Run.Perform(2, 25, new Cleware { Serial = "4711", On = true }, out string returncode));
      Assert.Equal("1", File.ReadAllText(state));
      Assert.True(Run.Perform(2, 25, new Cleware { Serial = "4711", On = false }, out returncode));
      Assert.Equal("0", File.ReadAllText(state));
    }

    [Fact]
    public void PrintLogsAMissingPrinter()
    {
      // Registering a MemoryAppender as the root appender captures the job's log events; the call
      // still returns true for an unknown printer, so the failure is visible only in the log.
      MemoryAppender log = new MemoryAppender();
      BasicConfigurator.Configure(log);
      Assert.True(Run.Perform(2, 21, new Print { PrinterName = "No such printer", Text = "RIC {RIC}" }, out string returncode));
      Assert.Contains(log.GetEvents(), e => e.RenderedMessage.StartsWith("Printing failed"));
    }
  }
}
