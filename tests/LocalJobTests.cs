/*
 * Runs jobs that act on the local machine: sounds, started programs, an alarm window, killing
 * processes, appending to a file, the recorder and wake-on-LAN. Every job goes through Run.Perform
 * with {RIC} set to 1234, and each test checks the returned flag or the files the job leaves
 * behind. Started programs run on their own, so their output is awaited with Run.WaitFor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Demo;
using Xunit;

namespace Utilities.Tests
{
  public class LocalJobTests
  {
    [Fact]
    public void PlayFindsTheShippedSoundsAndFailsOnAMissingFile()
    {
      Assert.True(Run.Perform(0, 0, null, out string returncode));
      Assert.True(Run.Perform(0, 1, null, out returncode));
      // The action line names the sound file here, and a path that does not exist makes the call
      // return false.
      Assert.False(Run.Perform(0, 2, null, out returncode, "/nonexistent/alarm.wav"));
    }

    [Fact]
    public void ExecStartsTheProgramWithItsArguments()
    {
      string dir = Run.TempDir();
      // The first line quotes the program path and the second does not; in both, {RIC} is replaced
      // by 1234, so the files expected are shown-1234 and hidden-1234.
      Assert.True(Run.Perform(1, 0, null, out string returncode, "\"/usr/bin/touch\" " + dir + "/shown-{RIC}"));
      Assert.True(Run.Perform(1, 1, null, out returncode, "/usr/bin/touch " + dir + "/hidden-{RIC}"));
      Run.WaitFor(() => File.Exists(dir + "/shown-1234") && File.Exists(dir + "/hidden-1234"));
      Assert.False(Run.Perform(1, 0, null, out returncode, "/nonexistent/program"));
    }

    [Fact]
    public void AlarmWindowListsTheWildcardsOnceAtATime()
    {
      // While a form titled Alarm is already open, the call must return true without any button
      // being clicked.
      using (Form open = new Form { Text = "Alarm" })
      {
        open.Show();
        Assert.True(Run.Perform(2, 8, null, out string returncode));
      }
      string shown = null;
      Timer timer = new Timer { Interval = 100 };
      timer.Tick += (sender, e) =>
      {
        Form alarm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Alarm");
        if (alarm != null)
        {
          timer.Stop();
          shown = alarm.Controls[0].Text;
          ((Button)alarm.AcceptButton).PerformClick();
        }
      };
      timer.Start();
      Assert.True(Run.Perform(2, 8, null, out string code));
      // Each wildcard is listed by its name and value, so {RIC} shows up as "{RIC}: 1234".
      Assert.Contains("{RIC}: 1234", shown);
    }

    [Fact]
    public void KillProcessKillsEveryProcessOfThatName()
    {
      Process victim = Run.StartProcessNamed("alarmvictim");
      Assert.True(Run.Perform(2, 9, null, out string returncode, "alarmvictim.exe"));
      Assert.True(victim.WaitForExit(5000));
      // After the kill, no process of that name is left, so a second call returns false.
      Assert.False(Run.Perform(2, 9, null, out returncode, "alarmvictim.exe"));
    }

    [Fact]
    public void FileWriteAppendsTheLine()
    {
      string file = Path.Combine(Run.TempDir(), "alarms.txt");
      FileWriterSettings settings = new FileWriterSettings { FileName = file, Line = "RIC {RIC}" };
      Assert.True(Run.Perform(2, 17, settings, out string returncode));
      // Two calls append two lines, and each line has {RIC} replaced.
      Assert.True(Run.Perform(2, 17, settings, out returncode));
      Assert.Equal(new[] { "RIC 1234", "RIC 1234" }, File.ReadAllLines(file));
    }

    [Fact]
    public void RecordStartsTheRecorderOnAFileNamedFromTheWildcards()
    {
      string dir = Run.TempDir();
      Rec rec = new Rec { TargetDir = dir, FileNameFormat = "{RIC}_alarm", DeviceName = "Card", Line = "Line in", Duration = 60000 };
      // returncode is passed as the assertion message, so a failure shows the job's reason.
      Assert.True(Run.Perform(3, 0, rec, out string returncode), returncode);
      // Without {NoTimestamp}, a suffix follows the formatted name, which the pattern matches with
      // "-*"; with it, the name is exactly 1234_fixed.mp3.
      Run.WaitFor(() => Directory.GetFiles(dir, "1234_alarm-*.mp3").Length == 1);
      rec.FileNameFormat = "{RIC}_fixed{NoTimestamp}";
      Assert.True(Run.Perform(3, 0, rec, out returncode), returncode);
      Run.WaitFor(() => File.Exists(Path.Combine(dir, "1234_fixed.mp3")));
    }

    [Fact]
    public void WakeOnLanRejectsAMalformedMacBeforeSending()
    {
      // A MAC with only three parts makes Perform throw IndexOutOfRangeException instead of
      // returning false.
      Assert.Throws<IndexOutOfRangeException>(() => Run.Perform(2, 12, null, out string returncode, "00:11:22"));
    }
  }
}
