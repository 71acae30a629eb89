using System;
using System.Drawing;

namespace Demo
{
  /// <summary>
  /// A radio device known to the desk, shown with its display name and background colour under a
  /// group. LastContact records when it was last heard.
  /// </summary>
  public class Mic
  {
    /// <summary>
    /// Device-Id
    /// </summary>
    public string Identifier { get; set; }

    /// <summary>
    /// Display Name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Group Name
    /// </summary>
    public string GroupName { get; set; }

    /// <summary>
    /// Background Color
    /// </summary>
    public Color BgColor { get; set; }

    /// <summary>
    /// Last contact
    /// </summary>
    public DateTime LastContact { get; set; }
  }
}
