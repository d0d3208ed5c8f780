namespace MotProtect.Properties
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class Resources
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MotProtect.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string AnyMotprotect
    {
      get { return ResourceManager.GetString("AnyMotprotect", resourceCulture); }
    }

    internal static string AreYouSure
    {
      get { return ResourceManager.GetString("AreYouSure", resourceCulture); }
    }

    internal static string Attempts
    {
      get { return ResourceManager.GetString("Attempts", resourceCulture); }
    }

    internal static string AttemptsAfterError
    {
      get { return ResourceManager.GetString("AttemptsAfterError", resourceCulture); }
    }

    internal static string CanceledByUser
    {
      get { return ResourceManager.GetString("CanceledByUser", resourceCulture); }
    }

    internal static string ComPort
    {
      get { return ResourceManager.GetString("ComPort", resourceCulture); }
    }

    internal static string Connected
    {
      get { return ResourceManager.GetString("Connected", resourceCulture); }
    }

    internal static string CosPhi
    {
      get { return ResourceManager.GetString("CosPhi", resourceCulture); }
    }

    internal static string CSVDialogFilter
    {
      get { return ResourceManager.GetString("CSVDialogFilter", resourceCulture); }
    }

    internal static string Current
    {
      get { return ResourceManager.GetString("Current", resourceCulture); }
    }

    internal static string DeleteConfiguraiton
    {
      get { return ResourceManager.GetString("DeleteConfiguraiton", resourceCulture); }
    }

    internal static string DeleteMotor
    {
      get { return ResourceManager.GetString("DeleteMotor", resourceCulture); }
    }

    internal static string DeleteProfile
    {
      get { return ResourceManager.GetString("DeleteProfile", resourceCulture); }
    }

    internal static string Dtr
    {
      get { return ResourceManager.GetString("Dtr", resourceCulture); }
    }

    internal static string FileExists
    {
      get { return ResourceManager.GetString("FileExists", resourceCulture); }
    }

    internal static string InvalidAddress
    {
      get { return ResourceManager.GetString("InvalidAddress", resourceCulture); }
    }

    internal static string Lang
    {
      get { return ResourceManager.GetString("Lang", resourceCulture); }
    }

    internal static string LogConfigClearConfirmation
    {
      get { return ResourceManager.GetString("LogConfigClearConfirmation", resourceCulture); }
    }

    internal static global::System.Drawing.Bitmap motor
    {
      get
      {
        object obj = ResourceManager.GetObject("motor", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
      }
    }

    internal static string MoveConnection
    {
      get { return ResourceManager.GetString("MoveConnection", resourceCulture); }
    }

    internal static string NotConnected
    {
      get { return ResourceManager.GetString("NotConnected", resourceCulture); }
    }

    internal static string Nothing
    {
      get { return ResourceManager.GetString("Nothing", resourceCulture); }
    }

    internal static string OnlineLogNotConnected
    {
      get { return ResourceManager.GetString("OnlineLogNotConnected", resourceCulture); }
    }

    internal static string PcTime
    {
      get { return ResourceManager.GetString("PcTime", resourceCulture); }
    }

    internal static string Reconnect
    {
      get { return ResourceManager.GetString("Reconnect", resourceCulture); }
    }

    internal static string Rts
    {
      get { return ResourceManager.GetString("Rts", resourceCulture); }
    }

    internal static string SaveOnlineLog
    {
      get { return ResourceManager.GetString("SaveOnlineLog", resourceCulture); }
    }

    internal static string ShowErrorsConsole
    {
      get { return ResourceManager.GetString("ShowErrorsConsole", resourceCulture); }
    }

    internal static string StartUpdate
    {
      get { return ResourceManager.GetString("StartUpdate", resourceCulture); }
    }

    internal static string StopOnlineLog
    {
      get { return ResourceManager.GetString("StopOnlineLog", resourceCulture); }
    }

    internal static string StopUpdate
    {
      get { return ResourceManager.GetString("StopUpdate", resourceCulture); }
    }

    internal static string Time
    {
      get { return ResourceManager.GetString("Time", resourceCulture); }
    }

    internal static string TimeLag
    {
      get { return ResourceManager.GetString("TimeLag", resourceCulture); }
    }

    internal static string Voltage
    {
      get { return ResourceManager.GetString("Voltage", resourceCulture); }
    }

    internal static string WrongCommandReceived
    {
      get { return ResourceManager.GetString("WrongCommandReceived", resourceCulture); }
    }

    internal static string XMLDialogFilter
    {
      get { return ResourceManager.GetString("XMLDialogFilter", resourceCulture); }
    }
  }
}
