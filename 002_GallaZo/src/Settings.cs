
namespace GallaZo
{
  /// <summary>
  /// Holds no settings yet. The constructor leaves nothing to initialize.
  /// </summary>
  public class Settings
  {
    #region Construction

    public Settings()
    {
    }

    #endregion
  }
}
