using System;
using System.Threading;
using System.Windows.Forms;
using Protocol;

namespace MotProtect.Ui
{
  /// <summary>
  /// Shows the window modally on its own STA thread, so the caller's thread is not blocked.
  /// </summary>
  public class ConfirmationWindowPresenter : IConfirmationWindow
  {
    private Thread _thread;
    private ConfirmationWindow _window;

    private void createWindow()
    {
      _window = new ConfirmationWindow();
      _window.ShowDialog();
    }

    public void ShowWindow()
    {
      show();
    }

    private void show()
    {
      // Only one window at a time; calls do nothing while a thread is set.
      if (_thread != null)
      {
        return;
      }
      _thread = new Thread(new ThreadStart(createWindow));
      _thread.IsBackground = true;
      _thread.SetApartmentState(ApartmentState.STA);
      _thread.Start();
      // Waits only until the thread has started; the window may not exist yet.
      while (!_thread.IsAlive)
      {
      }
    }


    public void CloseWindow()
    {
      close();
    }
    
    /// <summary>
    /// close service window
    /// </summary>
    private void close()
    {
      if (_thread == null)
      {
        return;
      }
      // A window that is still being created is waited for, so that it is closed too; one that
      // the user has closed ends its thread.
      while (_thread.IsAlive && (_window == null || !_window.IsHandleCreated))
      {
        Thread.Sleep(1);
      }
      try
      {
        // Close is run on the window's thread; a window already gone is ignored, and the
        // references are cleared.
        _window.Invoke(new MethodInvoker(_window.Close));
      }
      catch (Exception)
      {
      }
      _thread = null;
      _window = null;
    }

    public bool IsCloseClicked
    {
      get
      {
        if (_window == null)
        {
          // False while no window exists.
          return false;
        }
        return _window.IsCloseClicked;
      }
    }

    public bool AskMoveConnection(BaseCommand command)
    {

      return ConfirmationWindow.ShowMoveConnection(SlaveAddressConverter.ConvertToSerialNumber(command.Address));
    }
  }
}
