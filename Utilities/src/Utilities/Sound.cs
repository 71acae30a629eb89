using System;
using System.IO;
using System.Media;

namespace Utilities
{
  /// <summary>
  /// Plays a WAV file synchronously.
  /// </summary>
  public class Sound
  {
    private readonly string _path;

    public Sound(string path)
    {
      _path = path;
    }

    /// <summary>
    /// False when the file is missing or can't be played.
    /// </summary>
    public bool Play()
    {
      if (!File.Exists(_path))
      {
        return false;
      }
      try
      {
        using (SoundPlayer player = new SoundPlayer(_path))
        {
          player.PlaySync();
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
  }
}
