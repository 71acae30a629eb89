/*
 * Builds a topmost, screen-centered form with a large label that lists the wildcards above an OK
 * button. The button's DialogResult closes the form under ShowDialog, and AcceptButton lets Enter
 * do the same.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Utilities
{
  /// <summary>
  /// The alarm window: lists each wildcard as "key: value" and closes with its OK button.
  /// </summary>
  public class PopDialog : Form
  {
    public PopDialog(string title, Dictionary<string, string> wildCards, Color backColor)
    {
      Text = title;
      BackColor = backColor;
      TopMost = true;
      StartPosition = FormStartPosition.CenterScreen;
      Label label = new Label
      {
        Dock = DockStyle.Fill,
        Font = new Font(Font.FontFamily, 14),
        Text = wildCards == null ? "" : string.Join(Environment.NewLine, wildCards.Select(wc => wc.Key + ": " + wc.Value))
      };
      Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK, BackColor = SystemColors.Control };
      // The Fill label is added before the bottom button, so the button docks first and the label
      // fills the space above it.
      Controls.Add(label);
      Controls.Add(ok);
      AcceptButton = ok;
    }
  }
}
