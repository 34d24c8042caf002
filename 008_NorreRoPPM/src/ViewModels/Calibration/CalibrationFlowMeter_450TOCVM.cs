/*
 * View model for a flow meter and temperature calibration screen of a certificate. It holds ten
 * nullable decimal coefficients and a list of calibration rows grouped by section.
 * InitializeViewModel fills these either from calibration data already stored on a resumed
 * certificate or from the calibration tests in the settings for the device model and maintenance
 * type. Save maps the coefficients and the rows back into a new worksheet on the certificate's
 * calibration data. After that it hands off to the base save. The type mapper and the screen child
 * factory carry values and create child view models in both directions.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model bound to an IPPMCertificate; its coefficient properties are read and
    /// written by the type mapper on load and save.
    /// </summary>
    public class CalibrationFlowMeter_450TOCVM : BaseVM<IPPMCertificate>
    {
        #region Fields
        /// <summary>
        /// Creates the per-row and per-group child view models for CalibrationInfoData.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Copies values between the stored worksheet and this view model, in both directions.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies fresh calibration data and worksheet objects when Save needs them.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Backing fields for the ten coefficient properties; null means no value has been entered
        /// or restored.
        /// </summary>
        private decimal? _flowMultValue;
        private decimal? _flowAdderFValue;
        private decimal? _flowVerificationMultFValue;
        private decimal? _flowVerificationAdderFValue;
        private decimal? _temperatureCalibrationMultT1Value;
        private decimal? _temperatureCalibrationAdderT1Value;
        private decimal? _temperatureVerificationMultT1Value;
        private decimal? _temperatureVerificationMultT2Value;
        private decimal? _temperatureVerificationAdderT1Value;
        private decimal? _temperatureVerificationAdderT2Value;
        #endregion

        #region Props
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        /// <summary>
        /// Like the other coefficient setters, it skips the change notification when the value is
        /// equal. Decimal equality ignores scale, so changing 1.0 to 1.00 raises nothing, and null
        /// to null is also a no-op.
        /// </summary>
        public decimal? FlowMultValue
        {
            get => this._flowMultValue;
            set
            {
                if (this._flowMultValue == value)
                {
                    return;
                }

                this._flowMultValue = value;
                RaisePropertyChanged("FlowMultValue");
            }
        }

        public decimal? FlowAdderFValue
        {
            get => this._flowAdderFValue;
            set
            {
                if (this._flowAdderFValue == value)
                {
                    return;
                }

                this._flowAdderFValue = value;
                RaisePropertyChanged("FlowAdderFValue");
            }
        }

        public decimal? FlowVerificationMultFValue
        {
            get => this._flowVerificationMultFValue;
            set
            {
                if (this._flowVerificationMultFValue == value)
                {
                    return;
                }

                this._flowVerificationMultFValue = value;
                RaisePropertyChanged("FlowVerificationMultFValue");
            }
        }

        public decimal? FlowVerificationAdderFValue
        {
            get => this._flowVerificationAdderFValue;
            set
            {
                if (this._flowVerificationAdderFValue == value)
                {
                    return;
                }

                this._flowVerificationAdderFValue = value;
                RaisePropertyChanged("FlowVerificationAdderFValue");
            }
        }

        public decimal? TemperatureCalibrationMultT1Value
        {
            get => this._temperatureCalibrationMultT1Value;
            set
            {
                if (this._temperatureCalibrationMultT1Value == value)
                {
                    return;
                }

                this._temperatureCalibrationMultT1Value = value;
                RaisePropertyChanged("TemperatureCalibrationMultT1Value");
            }
        }

        public decimal? TemperatureCalibrationAdderT1Value
        {
            get => this._temperatureCalibrationAdderT1Value;
            set
            {
                if (this._temperatureCalibrationAdderT1Value == value)
                {
                    return;
                }

                this._temperatureCalibrationAdderT1Value = value;
                RaisePropertyChanged("TemperatureCalibrationAdderT1Value");
            }
        }

        public decimal? TemperatureVerificationMultT1Value
        {
            get => this._temperatureVerificationMultT1Value;
            set
            {
                if (this._temperatureVerificationMultT1Value == value)
                {
                    return;
                }

                this._temperatureVerificationMultT1Value = value;
                RaisePropertyChanged("TemperatureVerificationMultT1Value");
            }
        }

        public decimal? TemperatureVerificationMultT2Value
        {
            get => this._temperatureVerificationMultT2Value;
            set
            {
                if (this._temperatureVerificationMultT2Value == value) return;
                this._temperatureVerificationMultT2Value = value;
                RaisePropertyChanged("TemperatureVerificationMultT2Value");
            }
        }

        public decimal? TemperatureVerificationAdderT1Value
        {
            get => this._temperatureVerificationAdderT1Value;
            set
            {
                if (this._temperatureVerificationAdderT1Value == value) return;
                this._temperatureVerificationAdderT1Value = value;
                RaisePropertyChanged("TemperatureVerificationAdderT1Value");
            }
        }

        public decimal? TemperatureVerificationAdderT2Value
        {
            get => this._temperatureVerificationAdderT2Value;
            set
            {
                if (this._temperatureVerificationAdderT2Value == value)
                {
                    return;
                }
                this._temperatureVerificationAdderT2Value = value;
                RaisePropertyChanged("TemperatureVerificationAdderT2Value");
            }
        }

        /// <summary>
        /// Valid only when the base checks pass and every group is valid. With no groups, All
        /// returns true, so only the base result counts.
        /// </summary>
        public override bool IsValid => base.IsValid && this.CalibrationInfoData.All(i => i.IsValid);
        #endregion

        #region Cstr & overridden methods
        /// <summary>
        /// Starts with an empty group list; rows are added later by InitializeViewModel, not here.
        /// </summary>
        public CalibrationFlowMeter_450TOCVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();

            this._mapper = mapper;
            this._certificateDataFactory = certificateDataFactory;
            this._screenChildFactory = screenChildFactory;

            // Each time the user moves to the next screen, the certificate specification is asked
            // to verify changes made on this view model.
            this.OnMovingNext += () => this.CurrentCertificate.Specification.VerifyChanges(this);

            this.Header = new HeaderVM(this, this.ScreenName);
            this.Footer = new FooterVM(this);
        }

        /// <summary>
        /// Hidden for the CoefTest maintenance type. Otherwise it is shown only when the settings
        /// yield at least one calibration test. A null settings result falls through the ?? to
        /// false.
        /// </summary>
        public override bool ShouldDisplay() => this.CurrentCertificate.Customer.MaintenanceType != MaintenanceType.CoefTest ? (PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, this.CurrentCertificate.Device.Model, this.CurrentCertificate.Customer.MaintenanceType)?.SelectMany(t => t.CalibrationTests).Any() ?? false) : false;

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Both as-casts give null when the stored data is of another type, which sends control
            // to the settings branch below instead of the restore branch.
            var calibration = CurrentCertificate.Calibration as CalibrationData_TOC_Full;
            var calibData = calibration?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_450TOC;

            // Move children to ViewModel except lists
            if (this.CurrentCertificate.IsResumed && calibData != null)
            {
                // Copies the stored coefficient values onto this view model's properties before
                // the rows are rebuilt.
                _mapper.Map(calibData, this);

                // Each stored row is mapped into a child created by the factory with
                // SettingName.CalibrationFlowMeter, then grouped by Section. A null stored list
                // becomes empty, so no groups are added.
                this.CalibrationInfoData.AddRange((calibData.FlowMeterCalibrationInfoData
                    ?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, this._screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter)))
                        ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                 .GroupBy(grp => grp.Section)
                 .Select(grp => this._screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // This condition is the exact negation of the one above, so exactly one of the two
            // branches runs on each call.
            if (!this.CurrentCertificate.IsResumed || calibData == null)
            {
                // Flattens the tests of every settings model, creating each child with its model's
                // Section, then groups by Section. For example, tests in sections A, A and B give
                // two groups, one holding two rows. Null settings give no groups.
                this.CalibrationInfoData.AddRange((PPMSettings
                    .GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, this.CurrentCertificate.Device.Model, this.CurrentCertificate.Customer.MaintenanceType)
                        ?? Enumerable.Empty<CalibrationModelType>())
                    .SelectMany(m => m.CalibrationTests, (m, t) =>
                        _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, this._screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => this._screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Groups are initialised only after the list is complete, whichever branch filled it.
            foreach (var sp in this.CalibrationInfoData) sp.InitializeViewModel();
        }

        /// <summary>
        /// Collects the messages of all groups into one flat sequence for the base view model.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() => this.CalibrationInfoData.SelectMany(sp => sp.Messages);

        protected override void Save()
        {
            // Reuses existing TOC_Full calibration data, or creates it when the certificate holds
            // none or holds another type. It is then assigned back so the certificate always
            // carries it.
            var calibration = this.CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? this._certificateDataFactory.CreateCalibrationDataFor_TocFull();
            this.CurrentCertificate.Calibration = calibration;
            
            // A new worksheet is created on every save and filled from this view model, replacing
            // any earlier worksheet on the calibration data.
            var calibWorksheet =
                _mapper.Map<CalibrationFlowMeter_450TOCVM, FlowMeterTemperatureTest_450TOC>(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_450Toc());
            calibration.FlowMeterTemperatureTest = calibWorksheet;

            // Clearing first leaves the list holding only rows converted from the current groups,
            // whatever the mapping put there.
            calibWorksheet.FlowMeterCalibrationInfoData.Clear();
            // Group structure is dropped on save; every row's model goes into one flat list, and
            // the sections are rebuilt from each row on the next restore.
            calibWorksheet.FlowMeterCalibrationInfoData
                .AddRange(this.CalibrationInfoData
                    .SelectMany(grp => grp.CalibrationInfoData)
                    .Select(si => si.ToModel()));

            // formatting
            if (calibWorksheet.TemperatureCalibrationAdderT1Value != null)
                calibWorksheet.TemperatureCalibrationAdderT1Value.Format = "F4";
            if (calibWorksheet.TemperatureCalibrationMultT1Value != null)
                calibWorksheet.TemperatureCalibrationMultT1Value.Format = "F4";
            if (calibWorksheet.TemperatureVerificationAdderT1Value != null)
                calibWorksheet.TemperatureVerificationAdderT1Value.Format = "F4";
            if (calibWorksheet.TemperatureVerificationAdderT2Value != null)
                calibWorksheet.TemperatureVerificationAdderT2Value.Format = "F4";
            if (calibWorksheet.TemperatureVerificationMultT1Value != null)
                calibWorksheet.TemperatureVerificationMultT1Value.Format = "F4";
            if (calibWorksheet.TemperatureVerificationMultT2Value != null)
                calibWorksheet.TemperatureVerificationMultT2Value.Format = "F4";
            if (calibWorksheet.FlowAdderFValue != null)
                calibWorksheet.FlowAdderFValue.Format = "F4";
            if (calibWorksheet.FlowMultValue != null)
                calibWorksheet.FlowMultValue.Format = "F4";
            if (calibWorksheet.FlowVerificationAdderFValue != null)
                calibWorksheet.FlowVerificationAdderFValue.Format = "F4";
            if (calibWorksheet.FlowVerificationMultFValue != null)
                calibWorksheet.FlowVerificationMultFValue.Format = "F4";

            // Runs after the worksheet is fully built, so the base save sees the final calibration
            // data.
            base.Save();
        }
        #endregion
    }

    /// <summary>
    /// Adds no rules of its own; validation of this view model comes entirely from the base
    /// validator type.
    /// </summary>
    public class CalibrationFlowMeter_450TOCVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_450TOCVM>
    {
    }
}
