/*
 * Plays a file by handing it to Sound.Play and returning that result.
 */
namespace Utilities
{
  public static class BetterSound
  {
    public static bool PlaySound(string file)
    {
      return new Sound(file).Play();
    }
  }
}
