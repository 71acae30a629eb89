namespace Demo
{
  /// <summary>
  /// Settings for the Twitter plugin: the status text and the account.
  /// </summary>
  public class Twitter
  {
    public string Text { get; set; }
    public string User { get; set; }
    public string Pass { get; set; }
  }
}
