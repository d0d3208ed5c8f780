using System;
using System.Collections.Generic;
using MotProtect.Exceptions;
using MotProtect.Model;
using Protocol;
using Protocol.Commands;

namespace MotProtect
{
  /// <summary>
  /// This class provide methods to read current state used by graphic and all information about logs
  /// </summary>
  public class DataCommandHelper
  {
    /// <summary>
    /// Helper is called from multropile threads, so only single locker could guarantee thread save
    /// </summary>
    static object _stateLocker = new object();

    /// <summary>
    /// Current State of Online log 
    /// </summary>
    public State OnlineState { get; set; }

    Controller _controller;

    /// <summary>
    /// Current active log, from where reads data 0 for Online log
    /// </summary>
    int _actlog;
    /// <summary>
    /// GetGraph sets the mode and the sample distance in milliseconds; UpdateGraph uses them to
    /// parse data and to step the time.
    /// </summary>
    public char LMODE { get; set; }
    public int DIST { get; set; }
    Address _address;
    Const _cfg;

    /// <summary>
    /// When leaving the online log (0) for another log, the device time pointer is read again and
    /// replaces OnlineState if they differ, so online reading resumes where the device stands.
    /// OnlineState must already be set at that point.
    /// </summary>
    public int ACTLOG
    {
      set
      {
        // we are switching from active log to Online one
        if (_actlog == 0 && value != 0)
        {
          // This call also writes the log number from the device into _actlog; the assignment
          // below then overwrites it with value.
          State curState = setupTimePointersForOnlineLog(_address);
          if (curState.TimePTime != OnlineState.TimePTime)
          {
            if (_cfg.ShowErrorsConsole)
            {
              Logger.Instance.LogError(string.Format("Data lost: device time pointer is {0}.{1}, calculated is {2}.{3}",
              curState.TimePTime, curState.TimePTime.Millisecond,
              OnlineState.TimePTime, OnlineState.TimePTime.Millisecond));
            }
            OnlineState = curState;
          }
        }
        _actlog = value;
      }
      get
      {
        return _actlog;
      }
    }

    public DataCommandHelper(Controller controller, Const cfg)
    {
      _controller = controller;
      _cfg = cfg;
      // -1 means no log has been selected yet, so the first UpdateGraph activates the online log.
      _actlog = -1;
    }

    /// <summary>
    /// Starts delivering data from Online Log
    /// </summary>
    void activateOnlineLog(Address address)
    {
      // Without OnlineState the pointer starts at the device clock; otherwise it resumes at the
      // last calculated sample time.
      int timep;
      int cyclep = 0;
      if (OnlineState == null)
      {
        GetTimeValuesCommand getTime = _controller.GetTime();
        timep = getTime.TIME;
        cyclep = getTime.CYCLE;
        if (_cfg.ShowErrorsConsole && ACTLOG == -1)
        {
          DateTime dt = UnixTimeCoverter.ConvertFromUnixTime(timep);
          // CYCLE counts 10 ms steps, e.g. 37 gives 370 ms.
          dt = dt.AddMilliseconds(cyclep * 10);
          Logger.Instance.LogError(string.Format("Empty device time pointer is set {0}.{1}", dt, dt.Millisecond));
        }
      }
      else
      {
        timep = UnixTimeCoverter.ConvertToUnixTime(OnlineState.TimePTime);
        // Converts back to 10 ms steps, e.g. 370 ms gives 37.
        cyclep = OnlineState.TimePTime.Millisecond / 10;
      }
      _controller.SendCommand(new SetStateCommand(address, 0, timep, cyclep));
      // _actlog is not 0 here, so the setter skips its pointer check.
      ACTLOG = 0;

      // Read back once so the state matches the pointer the device actually holds.
      if (OnlineState == null)
      {
        OnlineState = setupTimePointersForOnlineLog(address);
      }
    }

    /// <summary>
    /// Is being created if no time pointer is setup
    /// For example after Log Config upload
    /// </summary>
    State setupTimePointersForOnlineLog(Address address)
    {
      BaseCommand cmd = _controller.SendCommand(new GetStateCommand(address));
      GetStateCommand getState = cmd as GetStateCommand;
      if (getState == null)
      {
        throw new WrongCommandException();
      }

      // Written to the field directly, which bypasses the check in the ACTLOG setter.
      _actlog = getState.ACTLOG;

      State state = new State();
      // Device-to-PC clock lag, added to the online timestamps.
      state.TimeLag = _controller.GetTimeLag();
      state.TimePTime = UnixTimeCoverter.ConvertFromUnixTime(getState.TIMEP);
      // it seems device have some bug and could send non even CYCLEP
      if (getState.CYCLEP % 2 == 1)
      {
        --getState.CYCLEP;
      }
      state.TimePTime = state.TimePTime.AddMilliseconds(getState.CYCLEP * 10);
      return state;
    }

    /// <summary>
    /// Retrieves all information about current sampling and fills online state
    /// </summary>
    /// <returns></returns>
    public List<GraphPoint> GetGraph(Address address)
    {

      BaseCommand cmd = _controller.SendCommand(new GetLoggingConfigCommand(address));
      GetLoggingConfigCommand getLoggingConfig = cmd as GetLoggingConfigCommand;
      if (getLoggingConfig == null)
      {
        throw new WrongCommandException();
      }

      LMODE = getLoggingConfig.LMODE;
      // DIST arrives in 10 ms units, e.g. 5 gives 50 ms between samples.
      DIST = getLoggingConfig.DIST * 10;

      return UpdateGraph(address);
    }

    /// <summary>
    /// PHI is an angle in degrees, e.g. 60 gives 0.5. The codes 95, 99 and -99 are mapped to 0 and
    /// not taken as angles.
    /// </summary>
    static double checkCosPhiErrors(double item)
    {
      if (item == 95)
      {
        return 0;
      }

      if (item == 99)
      {
        return 0;
      }

      if (item == -99)
      {
        return 0;
      }

      return Math.Cos(item * Math.PI / 180.0);
    }

    /// <summary>
    /// Reads data from Log where online pointer is setted
    /// </summary>
    public List<GraphPoint> UpdateGraph(Address address)
    {
      _address = address;
      // The lock is static, so online, log-time and stored-log reads never interleave on the
      // device, across all instances.
      lock (_stateLocker)
      {
        List<GraphPoint> result = new List<GraphPoint>();
        DeviceProfile profile = _controller.GetCachedProfile();
        // IRMS comes in tenths and is scaled by the transformer value, e.g. 123 with 5 gives 61.5.
        int transformer = profile.Transformer.Value;

        double warningLevelA = profile.WarningLevel.LevelA;
        double shutoffLevelA = profile.ShutoffLevel.LevelA;

        while (true)
        {
          try
          {
            BaseCommand cmd;
            // Re-activates the online log after another log was selected or after errors 8 or 9
            // reset the state.
            if (ACTLOG != 0)
            {
              activateOnlineLog(address);
            }

            cmd = null;
            bool received = false;
            // Retries until a reply arrives. On data loss, the device pointer is set back to the
            // OnlineState time and the read is tried again.
            while (!received)
            {
              try
              {
                cmd = _controller.SendCommand(new GetDataValuesCommand(address));
                received = true;
              }
              catch (DataLostException)
              {
                // seems to be the best way:
                // on data lost we try setup time pointer to the position we missed
                // and wait while current state will follow to the end of the log.
                // according to my tests if time pointer ToS is already setted, on next
                // GET_DATA_VALUE call we will read data from Flash rather than from RamBuffer.

                if (_cfg.ShowErrorsConsole)
                {
                  Logger.Instance.LogError(string.Format("Possible data lost: the new time pointer position send {0}.{1}",
                  OnlineState.TimePTime, OnlineState.TimePTime.Millisecond));
                }

                int timep = UnixTimeCoverter.ConvertToUnixTime(OnlineState.TimePTime);
                int cyclep = OnlineState.TimePTime.Millisecond / 10;

                // SetState is repeated until the device gives a non-null reply.
                do
                {
                  cmd = _controller.SendCommand(new SetStateCommand(address, ACTLOG, timep, cyclep));
                } while (cmd == null);
              }
            }

            GetDataValuesCommand getDataValues = cmd as GetDataValuesCommand;
            if (getDataValues == null)
            {
              // Unexpected reply types are dropped and the read is done again.
              continue;
            }

            getDataValues.ParseData(LMODE);

            foreach (DataValue value in getDataValues.Values)
            {
              GraphValue gValue = new GraphValue(LMODE, (value.IRMS / 10.0) * transformer, checkCosPhiErrors(value.PHI), value.URMS, null);
              // Timestamps are shifted by the clock lag into PC time; each sample moves the time
              // on by DIST.
              result.Add(new GraphPoint(OnlineState.TimePTime + OnlineState.TimeLag, gValue, warningLevelA, shutoffLevelA));
              OnlineState.TimePTime = OnlineState.TimePTime.AddMilliseconds(DIST);
            }

            // Less marks a short block, meaning no more data is available yet.
            if (getDataValues.Less)
            {
              // we read all log
              break;
            }
          }
          catch (ErrorException ex)
          {
            // Errors 8 and 9 clear the state, so the next pass re-activates the online log from
            // the device clock; any other error is passed on.
            if (ex.Error.ERR == '8' || ex.Error.ERR == '9')
            {
              ACTLOG = -1;
              OnlineState = null;
            }
            else
            {
              throw ex;
            }
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Retrieves only the time pointer position
    /// </summary>
    public string GetLogTime(int i, Address address)
    {

      _address = address;
      lock (_stateLocker)
      {
        // Setting the log runs the online pointer check if the helper is leaving log 0.
        ACTLOG = i;
        BaseCommand cmd;
        // A pointer of 0,0 selects the start of the log; reading the state back gives the time of
        // its first sample.
        cmd = _controller.SendCommand(new SetStateCommand(address, i, 0, 0));
        cmd = _controller.SendCommand(new GetStateCommand(address));
        GetStateCommand getState = cmd as GetStateCommand;
        if (getState == null)
        {
          // Returns null when the reply is not a state reply.
          return null;
        }

        ACTLOG = getState.ACTLOG;
        DateTime dt = UnixTimeCoverter.ConvertFromUnixTime(getState.TIMEP);
        // it seems device have some bug and could send non even CYCLEP
        if (getState.CYCLEP % 2 == 1)
        {
          --getState.CYCLEP;
        }
        dt = dt.AddMilliseconds(getState.CYCLEP * 10);
        // The text has whole seconds only; the 10 ms part is dropped.
        return dt.ToString("yyyy-MM-dd HH:mm:ss");
      }
    }

    /// <summary>
    /// Retrieves all information about current sampling and fills online state
    /// </summary>
    /// <returns></returns>
    public List<GraphPoint> GetLog(Log log, Address address)
    {
      _address = address;
      lock (_stateLocker)
      {
        ACTLOG = log.Number;
        BaseCommand cmd = _controller.SendCommand(new GetLoggingConfigCommand(address));
        GetLoggingConfigCommand getLoggingConfig = cmd as GetLoggingConfigCommand;
        if (getLoggingConfig == null)
        {
          throw new WrongCommandException();
        }

        // These locals hide the properties, so reading a stored log leaves the online graph's mode
        // and spacing unchanged.
        char LMODE = getLoggingConfig.LMODE;
        int DIST = getLoggingConfig.DIST * 10;

        cmd = _controller.SendCommand(new SetStateCommand(address, log.Number, 0, 0));
        cmd = _controller.SendCommand(new GetStateCommand(address));
        GetStateCommand getState = cmd as GetStateCommand;
        if (getState == null)
        {
          throw new WrongCommandException();
        }

        ACTLOG = getState.ACTLOG;
        State curState = new State();
        curState.TimePTime = UnixTimeCoverter.ConvertFromUnixTime(getState.TIMEP);
        // it seems device have some bug and could send non even CYCLEP
        if (getState.CYCLEP % 2 == 1)
        {
          --getState.CYCLEP;
        }
        curState.TimePTime = curState.TimePTime.AddMilliseconds(getState.CYCLEP * 10);

        // Start plus PRE samples of DIST×10 ms, e.g. PRE 100 and DIST 5 give +5000 ms; the hold
        // time is THOLD×10 ms earlier.
        DateTime triggerTime = curState.TimePTime.AddMilliseconds(getLoggingConfig.PRE * getLoggingConfig.DIST * 10);
        DateTime holdTime = triggerTime.AddMilliseconds(-1 * getLoggingConfig.THOLD * 10);
        List<GraphPoint> result = new List<GraphPoint>();
        // Uses the current profile rather than the cached one used by the online graph.
        DeviceProfile profile = _controller.GetCurrendDeviceProfile();
        int transformer = profile.Transformer.Value;

        double warningLevelA = profile.WarningLevel.LevelA;
        double shutoffLevelA = profile.ShutoffLevel.LevelA;

        GetDataValuesCommand getDataValues;
        while (true)
        {
          do
          {
            bool received = false;
            while (!received)
            {
              try
              {
                cmd = _controller.SendCommand(new GetDataValuesCommand(address));
                received = true;
              }
              catch (DataLostException)
              {
                // seems to be the best way:
                // on data lost we try setup time pointer to the position we missed
                // and wait while current state will follow to the end of the log.
                // according to my tests if time pointer ToS is already setted, on next
                // GET_DATA_VALUE call we will read data from Flash rather than from RamBuffer.

                int timep = UnixTimeCoverter.ConvertToUnixTime(curState.TimePTime);
                int cyclep = curState.TimePTime.Millisecond / 10;

                do
                {
                  cmd = _controller.SendCommand(new SetStateCommand(address, ACTLOG, timep, cyclep));
                } while (cmd == null);
              }
            }

            // Unlike the online read, an unexpected reply aborts the whole log read.
            getDataValues = cmd as GetDataValuesCommand;
            if (getDataValues == null)
            {
              throw new WrongCommandException();
            }

            getDataValues.ParseData(LMODE);

            foreach (DataValue value in getDataValues.Values)
            {

              GraphValue gValue = new GraphValue(LMODE, (value.IRMS / 10.0) * transformer, checkCosPhiErrors(value.PHI), value.URMS, getTrigger(curState.TimePTime, holdTime, triggerTime));
              result.Add(new GraphPoint(curState.TimePTime, gValue, warningLevelA, shutoffLevelA));
              curState.TimePTime = curState.TimePTime.AddMilliseconds(DIST);
            }
          } while (!getDataValues.Less);
          // we read all logs
          break;
        }
        return result;
      }
    }

    /// <summary>
    /// A marker is returned only on an exact time match; all other samples get null.
    /// </summary>
    private string getTrigger(DateTime dateTime, DateTime holdTime, DateTime triggerTime)
    {
      if (dateTime == holdTime)
      {
        return "H";
      }

      if (dateTime == triggerTime)
      {
        return "T";
      }
      return null;
    }
  }
}
