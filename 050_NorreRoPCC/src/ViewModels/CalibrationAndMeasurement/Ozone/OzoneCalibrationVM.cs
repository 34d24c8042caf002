/*
 * Presents ozone calibration data as two sensor-data entries, slope/multiplier and offset/adder,
 * plus an optional verification section. Each child view model gets this object as its parent.
 * Validity and messages combine across the children. GetCalibration saves the entries into a
 * PCCCalibration_Ozone, and Resume reads one back, matching each entry by its NameKey.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using System;
using NorreRo.Core.Processes;

// ReSharper disable once CheckNamespace

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone
{
    public class OzoneCalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
    {
        public OzoneCalibrationVM(IPCCCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            CalibrationVM parentVm, Options displayOptions)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            // Both sensor entries are always created here. GetChildMessages and GetCalibration
            // rely on that, because they use these entries without null checks.
            MultiplierSlope = new MultiplierSlopeSensorDataEntryVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm: this);
            AdderOffset = new AdderOffsetSensorDataEntryVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm: this);

            // The verification section exists only for the AsLeft option. In every other case
            // Verification stays null, and each member that uses it guards against that.
            if (displayOptions == Options.AsLeft)
            {
                Verification = new OzoneCalibrationVerificationVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm: this);
            }
        }

        public string SensorDataSectionName
        {
            get
            {
                // Any stored option other than AsFound, including values other than AsLeft, gets
                // the as-left label.
                if (StoredOption != Options.AsFound)
                {
                    return Translations["Label_AsLeftSensorData"];
                }
                else
                {
                    return Translations["Label_AsFoundSensorData"];
                }
            }
        }

        public MultiplierSlopeSensorDataEntryVM MultiplierSlope { get; set; }
        public AdderOffsetSensorDataEntryVM AdderOffset { get; set; }

        public OzoneCalibrationVerificationVM Verification { get; set; }

        #region Overrides of BaseViewModel

        public override bool IsValid
        {
            get
            {
                // The non-short-circuit & evaluates every child's IsValid even after one returns
                // false, so each child still runs its own validation.
                return base.IsValid
                    & (MultiplierSlope == null || MultiplierSlope.IsValid)
                    & (AdderOffset == null || AdderOffset.IsValid)
                    & (Verification == null || Verification.IsValid);
                    
            }
        }

        #endregion

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            // The section name is built from Translations, so the UI must be told to reread it
            // after a language change.
            RaisePropertyChanged(() => SensorDataSectionName);
        }

        public void OnEnter()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Concat is lazy: the messages are read only when the caller enumerates the result,
            // not when this method runs.
            var messages = MultiplierSlope.Messages.Concat(AdderOffset.Messages);
            if (Verification != null)
            {
                messages = messages.Concat(Verification.Messages);
            }

            return messages;

        }

        public PCCCalibration GetCalibration()
        {
            // The entries are stored in the order slope then offset, but Resume looks them up by
            // NameKey, so the order does not affect reloading.
            var calibration = (new PCCCalibration_Ozone
            {
                SensorData = new[]
                {
                    MultiplierSlope.GetSensorDataEntry(), 
                    AdderOffset.GetSensorDataEntry(),
                }
            });

            // With no verification section, the calibration holds only the sensor data.
            Verification?.FillCalibration(calibration);

            return calibration;
        }

        public void Resume(PCCCalibration calibration)
        {
            // Any other calibration type, or null, makes the cast return null, which leads to the
            // ArgumentException below.
            var ozCalibration = calibration as PCCCalibration_Ozone;
            if (ozCalibration == null)
            {
                throw new System.ArgumentException("calibration is of incorrect type");
            }

            // The NameKey match ignores case, so "adderoffset" also matches. If no entry matches,
            // FirstOrDefault gives null, and ReadSensorData then leaves the current value
            // unchanged.
            AdderOffset?.ReadSensorData(ozCalibration.SensorData.FirstOrDefault((sd) => string.Equals(sd.NameKey, AdderOffset.NameKey, StringComparison.InvariantCultureIgnoreCase)));
            MultiplierSlope?.ReadSensorData(ozCalibration.SensorData.FirstOrDefault((sd) => string.Equals(sd.NameKey, MultiplierSlope.NameKey, StringComparison.InvariantCultureIgnoreCase)));
            Verification?.ReadCalibration(ozCalibration);
        }

        /// <summary>
        /// Explicit interface implementation that exposes the inherited Messages collection through
        /// ICalibrationDisplayModel.
        /// </summary>
        ObservableCollection<Message> ICalibrationDisplayModel.Messages => Messages;
    }

}
