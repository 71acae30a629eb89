using System;

namespace SkypeControl
{
  /// <summary>
  /// Stand-in for the Skype client's API, which is not on this machine: it only tells what it was
  /// asked.
  /// </summary>
  public class SkypeProxy
  {
    public bool Conect()
    {
      Console.WriteLine("Skype stand-in: connected");
      return true;
    }

    public void Command(string command)
    {
      Console.WriteLine("Skype stand-in: command " + command);
    }
  }
}
