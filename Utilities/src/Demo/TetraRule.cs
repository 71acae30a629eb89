/*
 * A named Rule carrying status and message text, identified by the Guid given at construction.
 */
using System;

namespace Demo
{
  public class TetraRule : Rule
  {
    public TetraRule(string name, Guid g)
    {
      DisplayName = name;
      Identifier = g;
    }

    public string DisplayName { get; set; }
    public string Status { get; set; }
    public string Message { get; set; }
  }
}
