/*
 * Describes one configured action and carries it out. perform picks a branch from the stored
 * ActionType and ActionTypeDetail integers and casts Settings to the type that branch expects. It
 * then hands that object, with WildCardDict, to a helper that plays a sound, runs a command, sends
 * a notification, controls the PC or starts a recording. Each branch returns its own success flag,
 * and any combination no branch handles ends in false. The class is marked Serializable, so
 * instances can be serialized together with their settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Utilities;

namespace Demo
{
  [Serializable]
  public class RuleAction
  {
    /// <summary>
    /// Only Identifier is set here, so ActionType and ActionTypeDetail start at 0, which perform
    /// reads as Play with the SMS detail and so plays the gong sound.
    /// </summary>
    public RuleAction(Guid g)
    {
      Identifier = g;
    }

    public Guid Identifier { get; set; }
    public string ClearName { get; set; }
    /// <summary>
    /// Holds the position of a member of the private Action enum: 0 Play, 1 Exec, 2 Plugin, 3
    /// Record; any other value makes perform return false.
    /// </summary>
    public int ActionType { get; set; }
    /// <summary>
    /// Holds the position of a member of the private Plugin enum, e.g. 7 is Skype and 20 is
    /// Cityruf.
    /// </summary>
    public int ActionTypeDetail { get; set; }
    /// <summary>
    /// Free text whose meaning depends on the branch: a sound file path, a command line, a process
    /// name, a MAC address, or the target appended to the Skype call command.
    /// </summary>
    public string ActionLine { get; set; }
    /// <summary>
    /// Milliseconds that perform blocks the calling thread before acting; 0 or less means no wait.
    /// </summary>
    public int DelayInMs { get; set; }
    public int TimeUnit { get; set; }
    /// <summary>
    /// Must hold the settings object that the chosen branch casts to. A null makes that branch
    /// return false, while an object of another type makes the cast throw InvalidCastException,
    /// which perform does not catch.
    /// </summary>
    public object Settings { get; set; }
    /// <summary>
    /// Placeholder-to-value pairs passed unchanged to the helpers, which fill them into message,
    /// file or dialog text.
    /// </summary>
    public Dictionary<string, string> WildCardDict { get; set; }
    public bool IsExpressAlarm { get; set; }
    public string ExpressAlarmRic { get; set; }

    /// <summary>
    /// Runs the action in normal mode, the same as calling perform(false, ...).
    /// </summary>
    public bool perform(out string returncode)
    {
      return perform(false, out returncode);

    }
    /// <summary>
    /// test is only passed to the SMS sender and used to skip raising the window; every other
    /// branch acts the same in test mode.
    /// </summary>
    public bool perform(bool test, out string returncode)
    {
      // Starts empty so every return path leaves a defined value; only helpers with an out
      // parameter overwrite it.
      returncode = "";
      // The delay comes before the branch choice, so an unknown action type still waits before
      // returning false.
      if (DelayInMs > 0)
      {
        Thread.Sleep(DelayInMs);
      }
      if (ActionType == (int)Action.Play)
      {
        // Under Play the detail picks the sound: SMS plays sounds\gong.wav and Mail plays
        // sounds\beep.wav from the startup folder, while ICQ plays the file named in ActionLine.
        if (ActionTypeDetail == (int)Plugin.SMS)
        {
          Sound sound = new Sound(System.IO.Path.Combine(Application.StartupPath, @"sounds\gong.wav"));
          return sound.Play();
        }
        if (ActionTypeDetail == (int)Plugin.Mail)
        {
          Sound sound = new Sound(System.IO.Path.Combine(Application.StartupPath, @"sounds\beep.wav"));
          return sound.Play();
        }
        if (ActionTypeDetail == (int)Plugin.ICQ)
        {
          return Utilities.BetterSound.PlaySound(ActionLine);
        }
      }
      if (ActionType == (int)Action.Exec)
      {
        // Both Exec variants run ActionLine through ShellExecuter with the wildcards; they differ
        // only in the boolean passed as its second argument.
        if (ActionTypeDetail == (int)Plugin.SMS)
        {
          Utilities.ShellExecuter sh = new Utilities.ShellExecuter(ActionLine, false, WildCardDict);
          return sh.Run();
        }
        if (ActionTypeDetail == (int)Plugin.Mail)
        {
          Utilities.ShellExecuter sh = new Utilities.ShellExecuter(ActionLine, true, WildCardDict);
          return sh.Run();
        }


      }
      if (ActionType == (int)Action.Plugin)
      {
        if (ActionTypeDetail == (int)Plugin.SMS)
        {
          Demo.SMS s = (Demo.SMS)Settings;
          if (s != null)
          {
            Utilities.SmsSender smsSender = new Utilities.SmsSender(s);
            return smsSender.Send(test, WildCardDict, out returncode);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Mail)
        {
          Demo.Mail m = (Mail)Settings;
          if (m != null)
          {
            Utilities.Mailer mailer = new Utilities.Mailer(m);
            return mailer.Send(WildCardDict, out returncode);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.ICQ)
        {
          return false;
        }
        if (ActionTypeDetail == (int)Plugin.Screensaver_on)
        {
          Screensaver ss = new Screensaver();
          ss.SetScreenSaverRunning();
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.Screensaver_off)
        {
          Screensaver ss = new Screensaver();
          ss.Kill();
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.LockScreen)
        {
          // Calls LockWorkStation in user32.dll through rundll32, which locks the session; the
          // process is started and not awaited.
          ProcessStartInfo cmdsi = new ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe");
          cmdsi.Arguments = "user32.dll,LockWorkStation";
          Process.Start(cmdsi);
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.WindowToFront)
        {
          if (!test)
          {
            Window w = new Window();
            w.BringToFront("RadioOperator.exe", "Radio Operator");
          }
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.Skype)
        {
          SkypeControl.SkypeProxy skype = new SkypeControl.SkypeProxy();
          // The call command is only sent after Conect reports success; a failed connection
          // returns false.
          if (skype.Conect())
          {
            skype.Command("#abc CALL " + ActionLine);
          }
          else
          {
            return false;
          }

          return true;
        }
        if (ActionTypeDetail == (int)Plugin.Alarmwindow)
        {
          // Looks for an open form titled Alarm so that a second alarm dialog is not opened over
          // an existing one; either way the branch returns true.
          FormCollection fc = Application.OpenForms;
          bool visible = false;
          foreach (Form frm in fc)
          {
            if (frm.Text == "Alarm")
            {
              visible = true;
            }
          }
          if (!visible)
          {
            Utilities.PopDialog myDialog = new Utilities.PopDialog("Alarm", WildCardDict, System.Drawing.Color.Red);
            // ShowDialog is modal, so perform does not return until the user closes the dialog.
            myDialog.ShowDialog();
          }

          return true;
        }
        if (ActionTypeDetail == (int)Plugin.KillProcess)
        {
          return Utilities.ProcessKiller.SeekAndDestroy(ActionLine);
        }
        if (ActionTypeDetail == (int)Plugin.ShutdownPc)
        {
          // Schedules a forced shutdown 60 seconds later and returns at once, so true only means
          // the command was launched.
          Process.Start("shutdown", "/s /f /t 060");
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.RebootPc)
        {
          return Utilities.Reboot.DoReboot();
        }
        if (ActionTypeDetail == (int)Plugin.WakeOnLan)
        {
          // ActionLine must be a colon-separated MAC address; WOL builds and broadcasts the packet
          // from it.
          Utilities.WOL wol = new Utilities.WOL(ActionLine);
          return wol.SendMagicPaket();

        }
        if (ActionTypeDetail == (int)Plugin.Twitter)
        {
          Twitter a = (Twitter)Settings;
          if (a != null)
          {
            Utilities.Twitterer twitterer = new Utilities.Twitterer(a);
            return twitterer.Update(out returncode);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Prowl)
        {
          Prowling a = (Prowling)Settings;
          if (a != null)
          {
            Utilities.Prowler prowler = new Utilities.Prowler(a);
            return prowler.Push(WildCardDict, out returncode);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Android_RO)
        {
          AndroidPush a = (AndroidPush)Settings;
          if (a != null)
          {
            Utilities.AndroidRadioOperatorPusher pusher = new Utilities.AndroidRadioOperatorPusher(a);
            return pusher.Push(WildCardDict, out returncode);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Android_NMA)
        {
          AndroidPush a = (AndroidPush)Settings;
          if (a != null)
          {
            Utilities.AndroidPusher nma = new Utilities.AndroidPusher(a);
            return nma.Push(WildCardDict);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.FileWrite)
        {
          FileWriterSettings a = (FileWriterSettings)Settings;
          if (a != null)
          {
            Utilities.FileWriter writer = new Utilities.FileWriter(a);
            return writer.WriteLine(WildCardDict);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Speaker)
        {
          return true;
        }
        if (ActionTypeDetail == (int)Plugin.Cityruf)
        {
          Cityruf a = (Cityruf)Settings;
          if (a != null)
          {
            Utilities.Cityrufer cru = new Utilities.Cityrufer(a);
            return cru.Send(WildCardDict, out returncode);
          }
          else
          {
            return false;
          }

        }

        if (ActionTypeDetail == (int)Plugin.Print)
        {
          Print a = (Print)Settings;
          if (a != null)
          {

            Utilities.Printer printer = new Utilities.Printer(a);
            printer.Print(WildCardDict);
            return true;
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Xmpp)
        {
          Xmpp a = (Xmpp)Settings;
          if (a != null)
          {
            
            Utilities.XmppClient xmppClient = new Utilities.XmppClient(a);
            xmppClient.Send(WildCardDict, out returncode);
            return true;
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.WinPhoneToasty)
        {
          Toasty a = (Toasty)Settings;
          if (a != null)
          {

            Utilities.ToastySender toasty = new Utilities.ToastySender(a);
            return toasty.Push(WildCardDict);
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Hue)
        {
          Hue a = (Hue)Settings;
          if (a != null)
          {

            Utilities.HueSender hue = new Utilities.HueSender(a);
            return hue.Switch();
          }
          else
          {
            return false;
          }
        }
        if (ActionTypeDetail == (int)Plugin.Cleware)
        {
          Cleware a = (Cleware)Settings;
          if (a != null)
          {

            Utilities.ClewareRelais relais = new Utilities.ClewareRelais(a);
            return relais.Switch();
          }
          else
          {
            return false;
          }
        }

      }
      // Record ignores ActionTypeDetail; a null Settings still reaches Mp3Recorder, which reports
      // the missing settings through returncode and returns false.
      if (ActionType == (int)Action.Record)
      {
        Rec r = (Rec)Settings;
        Utilities.Mp3Recorder recorder = new Utilities.Mp3Recorder(r);
        return recorder.Record(WildCardDict, out returncode);
      }
      return false;
    }

    /// <summary>
    /// Member positions are the integers stored in ActionType.
    /// </summary>
    private enum Action
    {
      Play,
      Exec,
      Plugin,
      Record
    }

    /// <summary>
    /// Member positions are the integers stored in ActionTypeDetail, so inserting or reordering
    /// members changes which branch an existing stored value selects.
    /// </summary>
    private enum Plugin
    {
      SMS,
      Mail,
      ICQ,
      Screensaver_on,
      Screensaver_off,
      LockScreen,
      WindowToFront,
      Skype,
      Alarmwindow,
      KillProcess,
      ShutdownPc,
      RebootPc,
      WakeOnLan,
      Twitter,
        Prowl,
        Android_NMA,
        Android_RO,
        FileWrite,
        Alarmtool,
        Speaker,
        Cityruf,
        Print,
        Xmpp,
        WinPhoneToasty,
        Hue,
        Cleware
    }
  }
}
