/*
 * Declares a single readable and writable flag, WriteInit.
 */
namespace MotProtect.Ui
{
  public interface IStoreInitValue
  {
    bool WriteInit { get; set; }
  }
}
