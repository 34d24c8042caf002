/*
 * Builds date and date-time format strings from DSM report settings, read once in the constructor;
 * the time part is always the 12-hour pattern with AM/PM marker.
 */
using System;

namespace NorreRo.Core.Processes.Implementations
{
  public class FSMDateTimeFormatProvider: IDateTimeFormatProvider
  {
    private const string DefaultTimeFormat = "hh:mm tt";

    public string DateTimeFormat { get; }
    public string DateFormat { get; }
    public string TimeFormat => DefaultTimeFormat;


    public FSMDateTimeFormatProvider()
    {
      // The first of Setting13.1, 13.2 and 13.3 whose value equals TRUE (case ignored) decides; if
      // none does, dd-MM-yyyy is used, the same as 13.1.
      if ( string.Equals(SettingsCollector.Instance.GetStringDSMSetting("Report Settings", "Setting13.1"), "TRUE", StringComparison.InvariantCultureIgnoreCase))
        DateFormat = "dd-MM-yyyy";
      else if (string.Equals(SettingsCollector.Instance.GetStringDSMSetting("Report Settings", "Setting13.2"), "TRUE", StringComparison.InvariantCultureIgnoreCase))
        DateFormat = "yyyy-MM-dd";
      else if (string.Equals(SettingsCollector.Instance.GetStringDSMSetting("Report Settings", "Setting13.3"), "TRUE", StringComparison.InvariantCultureIgnoreCase))
        DateFormat = "dd-MMM-yyyy";
      else
        DateFormat = "dd-MM-yyyy";

      // Appends the same pattern as DefaultTimeFormat, so with Setting13.2 true this yields
      // "yyyy-MM-dd hh:mm tt".
      DateTimeFormat = DateFormat + " hh:mm tt";
    }
      
  }
}
