/*
 * Declares the main form presenter, with Connect and SetTime over IMainFormView.
 */
using MotProtect.Properties;

namespace MotProtect.Ui
{
  public interface IMainFormPresenter : IPresenter<IMainFormView>
  {
    void Connect();
    void SetTime();
  }
}
