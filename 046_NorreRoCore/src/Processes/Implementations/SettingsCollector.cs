using System;
using System.Globalization;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.UtilitiesService;
using IArmService = PRIRONOR.Certificates.Common.ArmService.IArmService;
using ArmServiceTools = PRIRONOR.Certificates.Common.ArmService.ServiceTools;


namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Provider settings.
  /// </summary>
  public class SettingsCollector
  {
    // ReSharper disable once InconsistentNaming
#pragma warning disable S1450 // Private fields only used as local variables in methods should become local variables

    private readonly IUtilitiesService _utilitiesService;
    /// <summary>
    /// The user name is read once, so every later lookup uses the user who was current when the
    /// singleton was first built.
    /// </summary>
    private readonly IArmService _armService;
    private readonly string userName;
#pragma warning restore S1450 // Private fields only used as local variables in methods should become local variables

    /// <summary>
    /// One process-wide instance. Its services come from the service locator on first use, so the
    /// locator has to be set up before Instance is first read.
    /// </summary>
    private static readonly Lazy<SettingsCollector> LazyCollector = new Lazy<SettingsCollector>( () => new SettingsCollector( ServiceLocator.Current.GetInstance<IUtilitiesService>(), ServiceLocator.Current.GetInstance<IArmService>() ) );

    private SettingsCollector( IUtilitiesService utilitiesService, IArmService armService )
    {
      _utilitiesService = utilitiesService ?? throw new ArgumentNullException( nameof(utilitiesService));
      _armService = armService ?? throw new ArgumentNullException( nameof(armService));
      // A null or empty user name is stored as it is and passed to every lookup.
      userName = _utilitiesService.GetDsmUserName();
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static SettingsCollector Instance => LazyCollector.Value;

    /// <summary>
    /// Gets the bool NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
    public bool GetBoolNorreRoSetting( string viewName, string settingName, bool defaultValue = false )
    {
      string settingValue = GetStringNorreRoSetting( viewName, settingName );
      // Empty, missing or unparseable values, e.g. "yes", return defaultValue. Parsing ignores
      // case, so "True" and "false" both work.
      if ( !string.IsNullOrWhiteSpace( settingValue ) && bool.TryParse( settingValue, out bool boolResult ) )
        return boolResult;
      return defaultValue;
    }

    /// <summary>
    /// Gets the double NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    public double? GetDoubleNorreRoSetting( string viewName, string settingName )
    {
      string settingValue = GetStringNorreRoSetting( viewName, settingName );
      double result = 0;
      // Parsing uses the invariant culture, so "1.5" is read as 1.5 on any machine.
      // NumberStyles.Number accepts thousands separators, so "1,000" gives 1000.
      if ( !string.IsNullOrWhiteSpace( settingValue ) && ( double.TryParse( settingValue, NumberStyles.Number, CultureInfo.InvariantCulture, out result ) ) )
        return result;
      return null;
    }

    /// <summary>
    /// Gets the NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    /// <param name="defaultValue">The default value.</param>
    public double GetDoubleNorreRoSetting( string viewName, string settingName, double defaultValue ) => GetDoubleNorreRoSetting( viewName, settingName ) ?? defaultValue;

    /// <summary>
    /// Gets the NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    public int? GetIntNorreRoSetting( string viewName, string settingName )
    {
      string settingValue = GetStringNorreRoSetting( viewName, settingName );
      int result = 0;
      // Parses with the current culture. Values outside the int range, or with decimals such as
      // "2.0", return null.
      if ( !string.IsNullOrWhiteSpace( settingValue ) && ( int.TryParse( settingValue, out result ) ) )
        return result;
      return null;
    }

    /// <summary>
    /// Gets the NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    /// <param name="defaultValue">The default value.</param>
    public int GetIntNorreRoSetting( string viewName, string settingName, int defaultValue ) => GetIntNorreRoSetting( viewName, settingName ) ?? defaultValue;

    /// <summary>
    /// Determines whether [has service document permission] [the specified service document identifier].
    /// </summary>
    /// <param name="serviceDocumentId">The service document identifier.</param>
    public bool HasServiceDocumentPermission( string serviceDocumentId ) => bool.TryParse( _armService.GetDrmServiceToolElementByViewName( userName, ArmServiceTools.DSM_PST, "Report Assignment", serviceDocumentId?.StartsWith( "ServiceDocument", true, CultureInfo.InvariantCulture ) == true ? serviceDocumentId : "ServiceDocument" + serviceDocumentId ), out bool ce ) && ce;

    /// <summary>
    /// Gets the string NorreRo setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    public string GetStringNorreRoSetting( string viewName, string settingName )
    {
      // If no value is found under the view name, the lookup is repeated with its spaces removed,
      // e.g. "DKD Settings" becomes "DKDSettings". A null viewName throws at the Replace call.
      string setting = _utilitiesService.GetViewAttributeFromDrm( userName, ServiceTools.MiraCal, viewName, settingName );
      if ( string.IsNullOrWhiteSpace( setting ) )
        setting = _utilitiesService.GetViewAttributeFromDrm( userName, ServiceTools.MiraCal, viewName.Replace( " ", "" ), settingName );
      return setting;
    }

    /// <summary>
    /// Gets the string DSM setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    public string GetStringDSMSetting( string viewName, string settingName )
    {
      // Uses the same lookup with spaces removed as the MiraCal lookup, but against the DSM_PST
      // tool.
      string setting = _utilitiesService.GetViewAttributeFromDrm( userName, ServiceTools.DSM_PST, viewName, settingName );
      if ( string.IsNullOrWhiteSpace( setting ) )
        setting = _utilitiesService.GetViewAttributeFromDrm( userName, ServiceTools.DSM_PST, viewName.Replace( " ", "" ), settingName );
      return setting;
    }

    /// <summary>
    /// Gets the bool DSM setting.
    /// </summary>
    /// <param name="viewName">Name of the view.</param>
    /// <param name="settingName">Name of the setting.</param>
    public bool GetBoolDSMSetting( string viewName, string settingName )
    {
      string setting = GetStringDSMSetting( viewName, settingName );
      // A missing or unparseable value returns false; no caller default is taken.
      if ( !string.IsNullOrWhiteSpace( setting ) )
        if ( bool.TryParse( setting, out bool ce ) )
          return ce;
      return false;
    }
  }
}
