namespace Demo
{
  /// <summary>
  /// Settings for the Toasty plugin (Windows Phone).
  /// </summary>
  public class Toasty
  {
    public string DeviceId { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public string Sender { get; set; }
  }
}
