/*
 * Binds each presenter to one view type, constrained to IView, through View.
 */
namespace MotProtect.Ui
{
  public interface IPresenter<T> where T : IView
  {
    T View { get; set; }
  }
}
