/*
 * Declares a single AfterConnect callback, shared by the log configuration and log uploader
 * presenters.
 */
namespace MotProtect.Ui
{
  public interface IAfterConnect
  {
    void AfterConnect();
  }
}
