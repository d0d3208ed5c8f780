using System;
using System.Threading;

namespace MotProtect
{
  /// <summary>
  /// The working method runs in its own background thread. 
  /// This class provides usefull methods for starting, pausing and exiting that thread.
  /// </summary>
  public class ThreadWorker
  {
    public delegate void WorkingMethod();

    /// <summary>
    /// Reference to the working thread.
    /// </summary>
    Thread _thread;

    /// <summary>
    /// Flag indicating if the working loop is running now or going to exit
    /// </summary>
    bool _exit = true;

    /// <summary>
    /// Creates and starts the working thread and working loop method
    /// </summary>
    /// <param name="workingMethod"></param>
    public void Start(WorkingMethod workingMethod)
    {
      // A second Start while the worker is alive does nothing, and the running loop keeps its
      // original method.
      if (_thread != null && _thread.IsAlive)
      {
        return;
      }
      _exit = false;
      // Each pass runs the method, waits on the pause event, then checks the exit flag and that
      // no later Start has replaced this thread, so Stop takes effect only after the current pass
      // ends.
      _thread = new Thread(new ThreadStart(delegate()
      {
        try
        {
          do
          {
            workingMethod();
            _waitEvent.WaitOne();
          }
          while (!_exit && _thread == Thread.CurrentThread);
        }
        catch (Exception)
        {
          // Any exception ends the loop and marks the worker stopped, unless a later Start has
          // replaced this thread; the exception is not rethrown.
          if (_thread == Thread.CurrentThread)
          {
            _exit = true;
          }
        }
      }));
      // A background thread does not keep the process alive when the application exits.
      _thread.IsBackground = true;
      // STA, so the working method can use Windows Forms and COM objects.
      _thread.SetApartmentState(ApartmentState.STA);
      _thread.Start();
    }

    /// <summary>
    /// Disables the working loop.
    /// </summary>
    public void Stop()
    {
      // Stop sets the flag and lets a paused loop go on; the thread leaves the loop on its own
      // after the current pass.
      if (_thread != null && _thread.IsAlive)
      {
        _exit = true;
        _thread = null;
        _waitEvent.Set();
      }
    }

    /// <summary>
    /// True before the first Start, after Stop, and after the working method has thrown.
    /// </summary>
    public bool Stopped
    {
      get
      {
        return _exit;
      }
    }

    /// <summary>
    /// Starts signalled, so a new worker runs without a call to Play.
    /// </summary>
    ManualResetEvent _waitEvent = new ManualResetEvent(true);

    /// <summary>
    /// Blocks the loop after the current pass until Play is called.
    /// </summary>
    public void Pause()
    {
      _waitEvent.Reset();
    }

    public void Play()
    {
      _waitEvent.Set();
    }
  }
}
