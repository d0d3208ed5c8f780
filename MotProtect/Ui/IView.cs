namespace MotProtect.Ui
{
    /// <summary>
    /// Marks the views that presenters drive.
    /// </summary>
    public interface IView
    {
    }
}
