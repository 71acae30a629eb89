using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utilities
{
  public static class StringExtensions
  {
    /// <summary>
    /// "0171 1234567 (Max)" gives "0171 1234567": the part in brackets is dropped.
    /// </summary>
    public static string CutBraces(this string value)
    {
      return Regex.Replace(value, @"\(.*?\)", string.Empty).Trim();
    }

    /// <summary>
    /// Replaces each wildcard key, such as {RIC}, with its value.
    /// </summary>
    public static string ReplaceWildCards(this string value, Dictionary<string, string> wildCards)
    {
      if (value != null && wildCards != null)
      {
        foreach (KeyValuePair<string, string> wc in wildCards)
        {
          value = value.Replace(wc.Key, wc.Value);
        }
      }
      return value;
    }
  }
}
