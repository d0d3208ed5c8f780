using Protocol;

namespace MotProtect.Ui
{
  /// <summary>
  /// interface for showing modal progress window
  /// </summary>
  public interface IConfirmationWindow
  {
    void ShowWindow();

    void CloseWindow();

    /// <summary>
    /// Checks if close button has pressed.
    /// </summary>
    bool IsCloseClicked { get; }


    /// <summary>
    /// Returns the user's answer for the serial number derived from the command address.
    /// </summary>
    bool AskMoveConnection(BaseCommand command);
  }
}
