/*
 * Gathers a technician's certificate settings once, in the constructor, mostly from NorreRo view
 * settings through SettingsCollector.Instance and two from the current DSM user's attributes
 * through IUtilitiesService. Each value is read as a string, and an empty or unparseable value
 * leaves the property at its default or at the stated fallback. Flags use either bool.TryParse or
 * a case-insensitive compare with "True", numbers use TryParse, and text is copied as read.
 * Project settings for six product lines are not read per instance but come from static Lazy
 * fields shared by all instances.
 */
using System;
using System.Globalization;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Models;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.UtilitiesService;
using NorreRo.Core;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Provides technician information to the environment.
  /// </summary>
  [Serializable]
  public class TechnicianInfo : ITechnicianInfo
  {
    /// <summary>
    /// Static, so every TechnicianInfo shares one settings object per project, and being static
    /// these fields are not part of the serialized instance state; Lazy runs Initialize only on
    /// first access to the matching property and, in its default mode, only once even under
    /// concurrent access.
    /// </summary>
    private static readonly Lazy<AccProjectSettings> AccLazySettings = new Lazy<AccProjectSettings>(AccProjectSettings.Initialize);
    private static readonly Lazy<BtrProjectSettings> BtrLazySettings = new Lazy<BtrProjectSettings>(BtrProjectSettings.Initialize);
    private static readonly Lazy<FlvProjectSettings> FlvLazySettings = new Lazy<FlvProjectSettings>(FlvProjectSettings.Initialize);
    private static readonly Lazy<DimensioningProjectSettings> DimensioningLazySettings = new Lazy<DimensioningProjectSettings>(DimensioningProjectSettings.InitializeDimensioningProjectSettings);
    private static readonly Lazy<TitratorProjectSettings> TitratorLazySettings = new Lazy<TitratorProjectSettings>(TitratorProjectSettings.Initialize);
    private static readonly Lazy<PharmaProjectSettings> PharmaLazySettings = new Lazy<PharmaProjectSettings>( PharmaProjectSettings.Initialize );

    /// <summary>
    /// Every setting read goes to the settings service, so each new instance repeats all of these
    /// calls.
    /// </summary>
    public TechnicianInfo()
    {
      // This user name serves only the two user-attribute reads below; the view settings use the
      // user name SettingsCollector resolved when it was created.
      var utilities = ServiceLocator.Current.GetInstance<IUtilitiesService>();
      var userName = utilities.GetDsmUserName();

      // Parsed with the invariant culture, as SettingsCollector parses doubles.
      // Keeps 1 when the value is empty or not a number.
      string temp = SettingsCollector.Instance.GetStringNorreRoSetting("DKD Settings", "Setting4");
      KdFactor = 1;
      if (!string.IsNullOrEmpty(temp))
      {
        double tempValue;
        // Float with AllowThousands in the invariant culture reads "1,000.5" as 1000.5 and also
        // accepts exponents such as "2e-1"; a comma is a group separator here, so "1,5" reads as
        // 15, not 1.5.
        if (double.TryParse(temp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tempValue))
        {
          KdFactor = tempValue;
        }
      }

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("DKD Settings", "Setting3");
      // Fallback of 3, kept when DKD Settings/Setting3 is empty or not a number, parsed the same
      // way as the KdFactor value.
      ValidationOfTheApproximationBetaFactor = 3;
      if (!string.IsNullOrEmpty(temp))
      {
        double tempValue;
        if (double.TryParse(temp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tempValue))
        {
          ValidationOfTheApproximationBetaFactor = tempValue;
        }
      }

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("DKD Settings", "Setting2");
      if (!string.IsNullOrEmpty(temp))
      {
        // Exact, case-sensitive match on "1", "2" or "3"; any other value, including " 1", leaves
        // SecondZeroPointReading at default(SecondZeroPoint), as does an empty setting.
        switch (temp)
        {
          case "1":
            SecondZeroPointReading = SecondZeroPoint.MoreThenUsl;
            break;
          case "2":
            SecondZeroPointReading = SecondZeroPoint.LessThenUsl;
            break;
          case "3":
            SecondZeroPointReading = SecondZeroPoint.HalfUsl;
            break;
        }
      }

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting7");
      if (!string.IsNullOrEmpty(temp))
      {
        bool tempBoolValue;
        // bool.TryParse accepts "true" or "false" in any case, with surrounding whitespace; values
        // like "1" or "yes" fail and leave IsHighSpeed false.
        if (bool.TryParse(temp, out tempBoolValue))
        {
          IsHighSpeed = tempBoolValue;
        }
      }

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting1");
      if (!string.IsNullOrEmpty(temp))
      {
        bool tempBoolValue;
        if (bool.TryParse(temp, out tempBoolValue))
        {
          UseAlternateAddress = tempBoolValue;
        }
      }

      // The alternate address title and lines stay null when their XML settings are empty,
      // whatever UseAlternateAddress holds.
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting2");
      if (!string.IsNullOrEmpty(temp))
        AddressTitle = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting3");
      if (!string.IsNullOrEmpty(temp))
        Address1 = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting4");
      if (!string.IsNullOrEmpty(temp))
        Address2 = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting5");
      if (!string.IsNullOrEmpty(temp))
        Address3 = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("XML Settings", "Setting6");
      if (!string.IsNullOrEmpty(temp))
        Address4 = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Global Settings", "Setting1");
      // Unlike the TryParse reads above, any non-empty value other than "True" (case ignored),
      // even " True" with a space, sets false.
      if (!string.IsNullOrEmpty(temp))
        ShowStateProvince = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      #region ISO
      // FormNumber stays null when USP Settings/Setting2 is empty.
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("USP Settings", "Setting2");
      if (!string.IsNullOrEmpty(temp))
        FormNumber = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("USP Settings", "Setting3.1");
      if (!string.IsNullOrEmpty(temp))
        PerformEccentiricty = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("USP Settings", "Setting3.2");
      if (!string.IsNullOrEmpty(temp))
        PerformErrorOfIndication = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);
      #region Vehicle Scale
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting1");
      if (!string.IsNullOrEmpty(temp))
        VsFormNumber = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting2.1");
      if (!string.IsNullOrEmpty(temp))
        VsPerformDecreasingErrorOfIndicationTest = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting2.2");
      if (!string.IsNullOrEmpty(temp))
        VsPerformStrainLoadTest = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting2.3");
      if (!string.IsNullOrEmpty(temp))
        VsPerformRepeatabilityTest = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting2.4");
      if (!string.IsNullOrEmpty(temp))
        VsPerformScaleConditionReport = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting2.5");
      if (!string.IsNullOrEmpty(temp))
        VsPerformServiceRecommendationReport = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.8");
      if (!string.IsNullOrEmpty(temp))
        VsaFormNumber = temp;

      // Read from the user's own attributes, not from a view setting, so it can differ per
      // technician.
      temp = utilities.GetUserAttributeFromDrm(userName, "VerifierId");
      if (!string.IsNullOrEmpty(temp))
        VsaVerifierId = temp;

      temp = utilities.GetUserAttributeFromDrm(userName, "ServiceProviderLogo");
      if (!string.IsNullOrEmpty(temp))
        ServiceProviderLogo = temp;

      // Vehicle scale settings 3.2 to 3.7 feed the Vsa properties; 3.8 above gives VsaFormNumber.
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.2");
      if (!string.IsNullOrEmpty(temp))
        VsaPerformRepeatabilityTest = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.3");
      if (!string.IsNullOrEmpty(temp))
        VsaPerformWeighingPerformanceTest = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.4");
      if (!string.IsNullOrEmpty(temp))
        VsaPerformScaleConditionReport = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.5");
      if (!string.IsNullOrEmpty(temp))
        VsaPerformServiceRecommendationReport = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.6");
      if (!string.IsNullOrEmpty(temp))
        VsaPerformAdditionalTestingProcedures = temp.Equals("True", StringComparison.InvariantCultureIgnoreCase);

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("Vehicle Scale Settings", "Setting3.7");
      if (!string.IsNullOrEmpty(temp))
        VsaGeneralCertApproval = temp;
      #endregion Vehicle Scale

      #region X-Ray
      // Each X-Ray setting is copied as text when non-empty; otherwise the property stays null.
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("X-Ray Settings", "Setting1");
      if (!string.IsNullOrEmpty(temp))
        XrPvWorkInstructionNumber = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("X-Ray Settings", "Setting2");
      if (!string.IsNullOrEmpty(temp))
        XrPvFormNumber = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("X-Ray Settings", "Setting3");
      if (!string.IsNullOrEmpty(temp))
        XrScWorkInstructionNumber = temp;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("X-Ray Settings", "Setting4");
      if (!string.IsNullOrEmpty(temp))
        XrScFormNumber = temp;
      #endregion X-Ray
      #endregion ISO

      #region FLV
      temp = SettingsCollector.Instance.GetStringNorreRoSetting("FLV Settings", "Setting1");
      // Reused for all four FLV counts; each property is assigned only when its own parse
      // succeeds, so a value from an earlier read never carries over.
      int tempIntValue;
      // E.g. "12" sets 12, while "" or "12.5" leaves GreyMI78StickerCount null, so callers can
      // tell a missing setting from 0.
      if (!string.IsNullOrEmpty(temp) && int.TryParse(temp, out tempIntValue))
        GreyMI78StickerCount = tempIntValue;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("FLV Settings", "Setting2");
      if (!string.IsNullOrEmpty(temp) && int.TryParse(temp, out tempIntValue))
        GreenMTFStickerCount = tempIntValue;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("FLV Settings", "Setting3");
      if (!string.IsNullOrEmpty(temp) && int.TryParse(temp, out tempIntValue))
        GreenMI78StickerCount = tempIntValue;

      temp = SettingsCollector.Instance.GetStringNorreRoSetting("FLV Settings", "Setting4");
      if (!string.IsNullOrEmpty(temp) && int.TryParse(temp, out tempIntValue))
        RedMI78StickerCount = tempIntValue;
      #endregion FLV
    }

    #region FLV
    /// <summary>
    /// Null means the FLV setting was empty or not an integer; these four are the only properties
    /// with setters, private ones.
    /// </summary>
    public int? GreenMTFStickerCount { get; private set; }

    public int? GreyMI78StickerCount { get; private set; }

    public int? GreenMI78StickerCount { get; private set; }

    public int? RedMI78StickerCount { get; private set; }
    #endregion FLV

    #region ProjectSettings
    /// <summary>
    /// Each getter returns the shared instance for its project, created on the first read through
    /// any TechnicianInfo.
    /// </summary>
    public IAccProjectSettings AccSettings => AccLazySettings.Value;
    public IBtrProjectSettings BtrSettings => BtrLazySettings.Value;
    public IFlvProjectSettings FlvSettings => FlvLazySettings.Value;
    public ITitratorProjectSettings TitratorSettings => TitratorLazySettings.Value;
    public IDimensioningProjectSettings DimensioningSettings => DimensioningLazySettings.Value;
    public IPharmaProjectSettings PharmaSettings => PharmaLazySettings.Value;
    #endregion

    /// <summary>
    /// 1 unless DKD Settings/Setting4 holds a parsable number.
    /// </summary>
    public double KdFactor { get; }
    public double ValidationOfTheApproximationBetaFactor { get; }

    /// <summary>
    /// Set only for DKD Settings/Setting2 values "1", "2" or "3".
    /// </summary>
    public SecondZeroPoint SecondZeroPointReading { get; }

    public bool IsHighSpeed { get; }

    /// <summary>
    /// False unless XML Settings/Setting1 parses as a bool.
    /// </summary>
    public bool UseAlternateAddress { get; }

    public string AddressTitle { get; }

    public string Address1 { get; }

    public string Address2 { get; }

    public string Address3 { get; }

    public string Address4 { get; }

    /// <summary>
    /// True only when Global Settings/Setting1 equals "True", case ignored.
    /// </summary>
    public bool ShowStateProvince { get; }


    #region ISO
    public string FormNumber { get; }

    /// <summary>
    /// From USP Settings/Setting3.1; false when empty or any other value than "True".
    /// </summary>
    public bool PerformEccentiricty { get; }

    public bool PerformErrorOfIndication { get; }

    #region Vehicle Scale
    public string VsFormNumber { get; }

    public bool VsPerformDecreasingErrorOfIndicationTest { get; }

    public bool VsPerformStrainLoadTest { get; }

    public bool VsPerformRepeatabilityTest { get; }

    public bool VsPerformScaleConditionReport { get; }

    public bool VsPerformServiceRecommendationReport { get; }

    public string VsaFormNumber { get; }

    /// <summary>
    /// Null when the user's VerifierId attribute is empty.
    /// </summary>
    public string VsaVerifierId { get; }

    /// <summary>
    /// Holds the raw ServiceProviderLogo user attribute as read; null when empty.
    /// </summary>
    public string ServiceProviderLogo { get; }

    public bool VsaPerformWeighingPerformanceTest { get; }

    public bool VsaPerformRepeatabilityTest { get; }

    public bool VsaPerformScaleConditionReport { get; }

    public bool VsaPerformServiceRecommendationReport { get; }

    public bool VsaPerformAdditionalTestingProcedures { get; }

    /// <summary>
    /// From Vehicle Scale Settings/Setting3.7, copied as text.
    /// </summary>
    public string VsaGeneralCertApproval { get; }
    #endregion Vehicle Scale

    #region X-Ray
    public string XrPvWorkInstructionNumber { get; }

    public string XrPvFormNumber { get; }

    public string XrScWorkInstructionNumber { get; }

    public string XrScFormNumber { get; }
    #endregion X-Ray
    #endregion ISO
  }
}
