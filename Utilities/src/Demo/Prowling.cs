namespace Demo
{
  /// <summary>
  /// Settings for the Prowl plugin.
  /// </summary>
  public class Prowling
  {
    public string ApiKey { get; set; }
    public string Application { get; set; }
    public string Event { get; set; }
    public string Description { get; set; }
    public int Priority { get; set; }
  }
}
