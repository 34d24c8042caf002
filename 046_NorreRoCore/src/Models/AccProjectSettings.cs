/*
 * Loads the ACC view's settings into one object through a static factory. Initialize creates an
 * instance with the protected constructor and reads each value from SettingsCollector.Instance,
 * pairing the view name AccViewName with one of the key constants. It then appends three
 * repeatability entries built by UsersRepeatabilitySettings. Most properties have protected
 * setters, so after Initialize returns only the object itself or a subclass can change them; the
 * two temperature deviations and the repeatability list are the public exceptions.
 * GetUsersRepeatabilitySettings later searches that list, so it relies on the constructor having
 * created it and on Initialize having filled it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Marked for binary serialization, which writes the auto-property backing fields, the
    /// repeatability list among them; for that to succeed, the objects held in the list must be
    /// serializable as well.
    /// </summary>
    [Serializable]
    public class AccProjectSettings : IAccProjectSettings
    {
        #region Setting keys

        /// <summary>
        /// A key means something only together with a view name. Every read in Initialize pairs one
        /// of these constants with AccViewName, so the same key text, such as Setting1 in the AWICC
        /// and BTR settings classes, refers to a different entry there.
        /// </summary>
        public const string DisplayDigitGroupSeparatorsSetting = "Setting48";
        public const string DisableE2WithOtherClassWeightsSetting = "Setting46";

        public const string AccreditedAccDefaultNumberRepeatabilityTestsSetting = "Setting23";
        public const string AccreditedAccSkipAsFoundRepeatabilitySetting = "Setting24";
        public const string AccreditedFormNumberSetting = "Setting11";
        public const string AccreditedWorkInstructionNumberSetting = "Setting8";
        /// <summary>
        /// AccViewName sits among the keys but is the view name passed as the first argument of
        /// every read in Initialize; changing its text points all of those reads at another view at
        /// once.
        /// </summary>
        public const string AccViewName = "ACC Settings";
        public const string AllowedCelsiusTemperatureDeviationSetting = "Setting21";
        public const string AllowedFarenheitTemperatureDeviationSetting = "Setting22";
        /// <summary>
        /// The dotted keys are plain strings like the others. Setting20.1 and Setting20.2 are read
        /// as strings and Setting20 is read as a bool, so each is a separate stored entry.
        /// </summary>
        public const string ApprovedSignatoryImageSetting = "Setting20.1";
        public const string ApprovedSignatorySetting = "Setting20.2";
        public const string AtmosphericPressureEnabledSetting = "Setting15";
        public const string CalibrationProcedureSetting = "Setting14";
        public const string CtrDefaultNumberRepeatabilityTestsSetting = "Setting25";
        public const string CtrFormNumberSetting = "Setting13";
        public const string CtrSkipAsFoundRepeatabilitySetting = "Setting26";
        public const string CtrSkipRepeatabilitySetting = "Setting18";
        public const string CtrWorkInstructionNumberSetting = "Setting10";
        public const string CustomAnnexEnabledSetting = "Setting17.5";
        public const string CustomAnnexEnableRepStdDeviationCalculationSetting = "Setting41";
        public const string DateOfCalibrationDisabledSetting = "Setting42";
        public const string DisableFixedAndOpenRemarksSetting = "Setting28";
        public const string DisablePerformDecreasingMeasurementsSetting = "Setting32";
        public const string DisableSkipAsFoundRepeatabilityTestOptionSetting = "Setting31";
        public const string DisableUsageOfCustomWeightSetsSetting = "Setting33";
        public const string DisplayApprovedSignatureSetting = "Setting20";
        public const string DisablePreTestSetting = "Setting36";
        public const string DisableSubstitutionOptionSetting = "Setting37";
        public const string EnableCustomerSignatureSetting = "Setting39";
        public const string EnforceCalibrationDueDateofTestEquipmentSetting = "Setting34";
        public const string EnforceTheUsageOfCalibratedWeightsSetting = "Setting38";
        public const string FinerLinearizationUncertaintyEquationSetting = "Setting40";
        public const string GwpAnnexEnabledSetting = "Setting17.3";
        public const string Hb44AnnexEnabledSetting = "Setting17.4";
        public const string HumidityEnabledSetting = "Setting16";
        public const string IndividualWeightUncertaintyReadonlySetting = "Setting30";
        public const string KdFactorSetting = "Setting5";
        public const string ManufacturerAnnexEnabledSetting = "Setting17.2";
        public const string MinimumWeightAnnexEnabledSetting = "Setting17.6";
        public const string MoistureAnnexEnabledSetting = "Setting17.7";
        public const string NonAccreditedAccDefaultNumberRepeatabilityTestsSetting = "Setting2";
        public const string NonAccreditedAccSkipAsFoundRepeatabilitySetting = "Setting19";
        public const string NonAccreditedFormNumberSetting = "Setting12";
        public const string NonAccreditedWorkInstructionNumberSetting = "Setting9";
        public const string OimlAnnexEnabledSetting = "Setting17.1";
        public const string OimlAnnexEnableBothTolerancesSetting = "Setting29";
        public const string RoundErrorOfIndicationToExpandedUncertaintyPrecisionSetting = "Setting27";
        public const string SccAnnexEnabledSetting = "Setting17.8";
        public const string SecondZeroPointReadingSetting = "Setting7";
        public const string StartingEndingTemperatureWholeNumberReadabilitySetting = "Setting35";
        public const string TemperatureDifferenceInKelvinSetting = "Setting1";
        public const string ULRNumberFieldSetting = "Setting50";
        public const string ValidationOfTheApproximationBetaFactorSetting = "Setting6";
        public const string ManualAccreditedRevisionNumberSetting = "Setting43";
        public const string ManualAccreditedRevisionDateSetting = "Setting44";
        public const string DefaultFirstRepTestLoadAt50PercentSetting = "Setting45";
        public const string MeasurementCaptureMethodSetting = "Setting51";

        #endregion

        /// <summary>
        /// Builds a new instance on each call by reading every value afresh through
        /// SettingsCollector.Instance, and nothing is cached here. Two calls can therefore return
        /// objects that differ if the stored settings changed in between. Bool reads pass false as
        /// their last argument, and the numeric reads pass a literal such as 1, 3, 5 or 10.
        /// </summary>
        public static AccProjectSettings Initialize()
        {
            var s = new AccProjectSettings();

            s.TemperatureDifferenceInKelvin = SettingsCollector.Instance.GetIntNorreRoSetting(AccViewName, TemperatureDifferenceInKelvinSetting, 1);
            s.KdFactor = SettingsCollector.Instance.GetDoubleNorreRoSetting(AccViewName, KdFactorSetting, 1);
            s.ValidationOfTheApproximationBetaFactor = SettingsCollector.Instance.GetDoubleNorreRoSetting(AccViewName, ValidationOfTheApproximationBetaFactorSetting, 3);
            
            // The second zero point is stored as text and is turned into the enum below by exact
            // string match, not by parsing a number.
            var secondZeroPoint = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, SecondZeroPointReadingSetting);
            if (!string.IsNullOrEmpty(secondZeroPoint))
            {
                // Only "1", "2" and "3" are mapped. Any other text, such as "4" or " 1" with a
                // leading space, and an empty or null value match no case, so
                // SecondZeroPointReading keeps default(SecondZeroPoint), the enum's zero value.
                switch (secondZeroPoint)
                {
                    case "1":
                        s.SecondZeroPointReading = SecondZeroPoint.AfterLoad;
                        break;
                    case "2":
                        s.SecondZeroPointReading = SecondZeroPoint.AfterUnLoad;
                        break;
                    case "3":
                        s.SecondZeroPointReading = SecondZeroPoint.Both;
                        break;
                }
            }
            // Work instruction and form numbers for the accredited, non-accredited and Ctr
            // variants are kept as raw strings. Nothing here checks them, so an empty or missing
            // entry is passed on as whatever the read returns.
            s.AccreditedWorkInstructionNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, AccreditedWorkInstructionNumberSetting);
            s.NonAccreditedWorkInstructionNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, NonAccreditedWorkInstructionNumberSetting);
            s.CtrWorkInstructionNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, CtrWorkInstructionNumberSetting);
            s.AccreditedFormNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, AccreditedFormNumberSetting);
            s.NonAccreditedFormNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, NonAccreditedFormNumberSetting);
            s.CtrFormNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, CtrFormNumberSetting);
            s.CalibrationProcedure = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, CalibrationProcedureSetting);
            // Each bool flag is read independently with false as the last argument; no read
            // depends on another, so reordering these assignments changes nothing.
            s.AtmosphericPressureEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, AtmosphericPressureEnabledSetting, false);
            s.HumidityEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, HumidityEnabledSetting, false);
            s.IndividualWeightUncertaintyReadonly = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, IndividualWeightUncertaintyReadonlySetting, false);
            s.DisablePerformDecreasingMeasurements = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisablePerformDecreasingMeasurementsSetting, false);
            s.DisableSkipAsFoundRepeatabilityTestOption = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisableSkipAsFoundRepeatabilityTestOptionSetting, false);
            s.DisableUsageOfCustomWeightSets = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisableUsageOfCustomWeightSetsSetting, false);
            s.OimlAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, OimlAnnexEnabledSetting, false);
            s.OimlAnnexEnableBothTolerances = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, OimlAnnexEnableBothTolerancesSetting, false);
            s.ManufacturerAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, ManufacturerAnnexEnabledSetting, false);
            s.GwpAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, GwpAnnexEnabledSetting, false);
            s.Hb44AnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, Hb44AnnexEnabledSetting, false);
            s.CustomAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, CustomAnnexEnabledSetting, false);
            s.CustomAnnexEnableRepStdDeviationCalculation = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, CustomAnnexEnableRepStdDeviationCalculationSetting, false);
            s.DateOfCalibrationDisabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DateOfCalibrationDisabledSetting, false);
            s.MinimumWeightAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, MinimumWeightAnnexEnabledSetting, false);
            s.MoistureAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, MoistureAnnexEnabledSetting, false);
            s.SccAnnexEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, SccAnnexEnabledSetting, false);
            s.DisplayApprovedSignature = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisplayApprovedSignatureSetting, false);
            // The signatory image and name are read whatever the DisplayApprovedSignature flag
            // just above holds; nothing here clears them when that flag is false.
            s.ApprovedSignatoryImage = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, ApprovedSignatoryImageSetting);
            s.ApprovedSignatory = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, ApprovedSignatorySetting);
            // The two temperature deviations pass 5 and 10 as the last argument. Unlike most
            // properties they have public setters, so callers can overwrite them after loading.
            s.AllowedCelsiusTemperatureDeviation = SettingsCollector.Instance.GetDoubleNorreRoSetting(AccViewName, AllowedCelsiusTemperatureDeviationSetting, 5);
            s.AllowedFarenheitTemperatureDeviation = SettingsCollector.Instance.GetDoubleNorreRoSetting(AccViewName, AllowedFarenheitTemperatureDeviationSetting, 10);
            s.RoundErrorOfIndicationToExpandedUncertaintyPrecision = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, RoundErrorOfIndicationToExpandedUncertaintyPrecisionSetting, false);
            s.DisableFixedAndOpenRemarks = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisableFixedAndOpenRemarksSetting, false);
            s.EnforceCalibrationDueDateofTestEquipment = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, EnforceCalibrationDueDateofTestEquipmentSetting, false);
            s.EnforceTheUsageOfCalibratedWeights = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, EnforceTheUsageOfCalibratedWeightsSetting, false);
            s.DisablePreTest = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisablePreTestSetting, false);
            s.StartingEndingTemperatureWholeNumberReadability = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, StartingEndingTemperatureWholeNumberReadabilitySetting, false);
            s.DisableSubstitutionOption = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisableSubstitutionOptionSetting, false);
            s.EnableCustomerSignature = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, EnableCustomerSignatureSetting, false);
            s.FinerLinearizationUncertaintyEquation = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, FinerLinearizationUncertaintyEquationSetting, false);

            // The three repeatability entries are appended in this order: accredited Acc, Ctr,
            // non-accredited Acc. GetUsersRepeatabilitySettings takes the first match, so if two
            // entries share IsAccredited and CertCode, the one added earlier here wins. These adds
            // need the list created by the constructor.
            s.UsersRepeatabilitySettingses.Add(UsersRepeatabilitySettings.CreatAccreditedAccRepeatabilitySettings());
            s.UsersRepeatabilitySettingses.Add(UsersRepeatabilitySettings.CreatCtrRepeatabilitySettings());
            s.UsersRepeatabilitySettingses.Add(UsersRepeatabilitySettings.CreatNonAccreditedAccRepeatabilitySettings());

            // The manual revision number and date are both read as strings; the date is not parsed
            // here, so its format is whatever the stored entry holds.
            s.ManualAccreditedRevisionNumber = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, ManualAccreditedRevisionNumberSetting);
            s.ManualAccreditedRevisionDate = SettingsCollector.Instance.GetStringNorreRoSetting(AccViewName, ManualAccreditedRevisionDateSetting);

            // UlrNumberEnabled is filled from ULRNumberFieldSetting; the property and the constant
            // are named differently, so search for both when tracing this flag.
            s.UlrNumberEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, ULRNumberFieldSetting, false);

            s.DefaultFirstRepTestLoadAt50Percent = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DefaultFirstRepTestLoadAt50PercentSetting, false);
            s.DisableE2WithOtherClassWeights = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisableE2WithOtherClassWeightsSetting, false);
            s.DisplayDigitGroupSeparators = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, DisplayDigitGroupSeparatorsSetting, false);
            
            s.MeasurementCaptureMethodEnabled = SettingsCollector.Instance.GetBoolNorreRoSetting(AccViewName, MeasurementCaptureMethodSetting, false);

            // The returned object is fully populated. SecondZeroPointReading is the only property
            // whose assignment can be skipped, and then it keeps its type default.
            return s;
        }

        /// <summary>
        /// Protected, so instances come from Initialize or from a subclass. Any subclass
        /// constructor runs this first, so the list exists before Initialize adds to it and before
        /// GetUsersRepeatabilitySettings searches it.
        /// </summary>
        protected AccProjectSettings()
        {
            UsersRepeatabilitySettingses = new List<IUsersRepeatabilitySettings>();
        }

        #region IAccProjectSettings Members

        /// <summary>
        /// The properties are virtual with protected setters: a subclass can override or reassign
        /// them, while other callers only read the values Initialize loaded.
        /// </summary>
        public virtual string AccreditedFormNumber { get; protected set; }
        public virtual string AccreditedWorkInstructionNumber { get; protected set; }
        public virtual double AllowedCelsiusTemperatureDeviation { get; set; }
        public virtual double AllowedFarenheitTemperatureDeviation { get; set; }
        public virtual string ApprovedSignatory { get; protected set; }
        public virtual string ApprovedSignatoryImage { get; protected set; }
        public virtual bool AtmosphericPressureEnabled { get; protected set; }
        public virtual string CalibrationProcedure { get; protected set; }
        public virtual string CtrFormNumber { get; protected set; }
        public virtual string CtrWorkInstructionNumber { get; protected set; }
        public virtual bool CustomAnnexEnabled { get; protected set; }
        public virtual bool CustomAnnexEnableRepStdDeviationCalculation { get; protected set; }
        public virtual bool DateOfCalibrationDisabled { get; protected set; }
        public virtual bool DisableFixedAndOpenRemarks { get; protected set; }
        public virtual bool DisablePerformDecreasingMeasurements { get; protected set; }
        public virtual bool DisableSkipAsFoundRepeatabilityTestOption { get; protected set; }
        public virtual bool DisableUsageOfCustomWeightSets { get; protected set; }
        public virtual bool DisplayApprovedSignature { get; protected set; }
        public virtual bool DisablePreTest { get; protected set; }
        public virtual bool DisableSubstitutionOption { get; protected set; }
        public virtual bool EnableCustomerSignature { get; protected set; }
        public virtual bool EnforceCalibrationDueDateofTestEquipment { get; protected set; }
        public virtual bool EnforceTheUsageOfCalibratedWeights { get; protected set; }
        public virtual bool FinerLinearizationUncertaintyEquation { get; protected set; }
        public virtual bool GwpAnnexEnabled { get; protected set; }
        public virtual bool Hb44AnnexEnabled { get; protected set; }
        public virtual bool HumidityEnabled { get; protected set; }
        public virtual bool IndividualWeightUncertaintyReadonly { get; protected set; }
        public virtual double KdFactor { get; protected set; }
        public virtual bool ManufacturerAnnexEnabled { get; protected set; }
        public virtual bool MinimumWeightAnnexEnabled { get; protected set; }
        public virtual bool MoistureAnnexEnabled { get; protected set; }
        public virtual string NonAccreditedFormNumber { get; protected set; }
        public virtual string NonAccreditedWorkInstructionNumber { get; protected set; }
        public virtual bool OimlAnnexEnabled { get; protected set; }
        public virtual bool OimlAnnexEnableBothTolerances { get; protected set; }
        public virtual bool RoundErrorOfIndicationToExpandedUncertaintyPrecision { get; protected set; }
        public virtual bool SccAnnexEnabled { get; protected set; }
        public virtual SecondZeroPoint SecondZeroPointReading { get; protected set; }
        public virtual bool StartingEndingTemperatureWholeNumberReadability { get; protected set; }
        /// <summary>
        /// Held as an int here, whereas the AWICC settings keep their own
        /// TemperatureDifferenceInKelvin as a nullable decimal read from a different view.
        /// </summary>
        public virtual int TemperatureDifferenceInKelvin { get; protected set; }
        /// <summary>
        /// Public get and set and not virtual. Replacing the list after Initialize discards the
        /// three entries it added, and GetUsersRepeatabilitySettings then searches the replacement
        /// instead.
        /// </summary>
        public List<IUsersRepeatabilitySettings> UsersRepeatabilitySettingses { get; set; }
        public virtual double ValidationOfTheApproximationBetaFactor { get; protected set; }

        /// <summary>
        /// Maps isAcc true to CertCode "ACC" and false to "CTR", then returns the first entry whose
        /// IsAccredited equals isAccredited and whose CertCode matches. For example, (true, true)
        /// looks for an accredited "ACC" entry and (false, false) for a non-accredited "CTR" one.
        /// First throws InvalidOperationException when nothing matches. An entry with matching
        /// IsAccredited but a null CertCode throws NullReferenceException when the predicate
        /// reaches it.
        /// </summary>
        public IUsersRepeatabilitySettings GetUsersRepeatabilitySettings(bool isAccredited, bool isAcc)
        {
            return
                UsersRepeatabilitySettingses.First(
                    x => x.IsAccredited == isAccredited && x.CertCode.Equals(isAcc ? "ACC" : "CTR"));
        }

        public virtual string ManualAccreditedRevisionNumber { get; protected set; }
        public virtual string ManualAccreditedRevisionDate { get; protected set; }
        public virtual bool UlrNumberEnabled { get; protected set; }
        public virtual bool DefaultFirstRepTestLoadAt50Percent { get; protected set; }
        /// <summary>
        /// These three properties are not virtual, unlike the others, so a subclass cannot override
        /// them; it can still assign them through the protected setters.
        /// </summary>
        public bool DisableE2WithOtherClassWeights { get; protected set; }
        public bool DisplayDigitGroupSeparators { get; protected set; }
        public bool MeasurementCaptureMethodEnabled { get; protected set; }

        #endregion
    }
}
