/*
 * Declares an enum without named members; its variables default to the value zero.
 */
namespace Demo
{
  public enum WarningStufe
  {
  }
}
