namespace GallaZo
{
  using System;

  public class SecureSettings
  {
    public SecureSettings()
    {
      InitSecureSettings();
    }

    /// <summary>
    /// Starts every credential as empty text rather than null.
    /// </summary>
    private void InitSecureSettings()
    {
      Organization = "";
      UserName = "";
      Password = "";
    }

    public String Organization { get; set; }

    public String UserName { get; set; }

    public String Password { get; set; }
  }
}
