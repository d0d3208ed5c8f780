using System.ComponentModel;

namespace MotProtect
{
  /// <summary>
  /// This converter overrides the standard values and allows to show current available languages in GUI
  /// </summary>
  public class LanguageConverter : TypeConverter
  {

    /// <summary>
    /// These culture names are the choices offered in the GUI drop-down.
    /// </summary>
    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      return svc;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Exclusive, so only the listed cultures can be chosen and free text is refused.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;

    }
    
    private StandardValuesCollection svc = new StandardValuesCollection(new string[] { "en-US", "de-DE" });
  }
}
