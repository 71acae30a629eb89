/*
 * Declares a class whose only member is a settable Guid Identifier property.
 */
using System;

namespace Demo
{
  public class Rule
  {
    public Guid Identifier { get; set; }
  }
}
