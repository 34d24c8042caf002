/*
 * Drives the flow-meter calibration screen of a certificate for the 4000TOC case.
 * InitializeViewModel builds grouped calibration-info rows through TryResume, either from a
 * previously saved flow-meter temperature test or, for a fresh certificate, from the settings
 * lookup for the device model and maintenance type. Six nullable temperature values sit beside
 * those rows and pass to and from the model through the type mapper. Save writes the values and
 * the flattened rows into a new temperature test inside the certificate's full TOC calibration
 * data. Validity and messages are gathered from the child rows, so the rows must exist before
 * IsValid or GetChildMessages give meaningful answers.
 */
using FluentValidation;
using VALTEMEX.WPF.Core;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationFlowMeter_4000TOCVM : BaseVM<IPPMCertificate>
    {
        protected readonly IScreenChildFactory _screenChildFactory;
        protected readonly ITypeMapper _mapper;
        protected readonly ICertificateDataFactory _certificateDataFactory;
        private bool _showMarkNAFootnote;
        private decimal? _temperatureCalibrationMultT1Value;
        private decimal? _temperatureCalibrationAdderT1Value;
        private decimal? _temperatureVerificationMultT1Value;
        private decimal? _temperatureVerificationMultT2Value;
        private decimal? _temperatureVerificationAdderT1Value;
        private decimal? _temperatureVerificationAdderT2Value;

        /// <summary>
        /// Only stores the collaborators and builds header and footer; rows are created later by
        /// InitializeViewModel.
        /// </summary>
        public CalibrationFlowMeter_4000TOCVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
            // Runs on every move to the next screen, letting the specification check this view
            // model for changes.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);

            // The backing field starts false, so this assignment changes it and raises a
            // notification, making the footnote visible by default.
            ShowMarkNAFootnote = true;
        }

        /// <summary>
        /// Shows the screen only when the certificate is not minor maintenance and the settings
        /// yield at least one calibration test.
        /// </summary>
        public override bool ShouldDisplay()
        {
            // Not for minor maintenance
            if (CurrentCertificate.Customer.MaintenanceType != MaintenanceType.MinorMaintenance
                && PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType) is IEnumerable<CalibrationModelType> lstModels)
            {
                // Models whose CalibrationTests are all empty count as nothing; e.g. two models
                // with zero tests each give false.
                return lstModels.SelectMany(t => t.CalibrationTests).Any();
            }
            // Also reached when the settings lookup returns null, because the type pattern does
            // not match null.
            return false;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // On a fresh certificate each CalibrationTest is turned into a row created with its
            // model's Section and filled by the mapper, then rows are grouped by Section; e.g.
            // section A with two tests and section B with one give three rows in two groups.
            if (!TryResume())
            {
                // Create Calibration Info fields:
                CalibrationInfoData.AddRange(
                    (PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                    ?? Enumerable.Empty<CalibrationModelType>())
                    .SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
                    );
            }

            // Runs for both resumed and fresh rows, so each group is initialized exactly once per
            // call.
            foreach (var ci in CalibrationInfoData)
            {
                ci.InitializeViewModel();
            }
        }

        /// <summary>
        /// Succeeds only when the certificate is resumed and its calibration data is the full TOC
        /// type holding a 4000TOC temperature test; otherwise InitializeViewModel falls back to the
        /// settings.
        /// </summary>
        protected virtual bool TryResume()
        {
            // unbox to get the saved copy
            var fm = (CurrentCertificate.Calibration as CalibrationData_TOC_Full)?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_4000TOC;

            // The mapper first copies the six saved temperature values onto this view model; a
            // null saved row list then gives no groups.
            if (CurrentCertificate.IsResumed && fm != null)
            {
                _mapper.Map(fm, this);

                // Calibration Info: add for display
                CalibrationInfoData.AddRange(
                    (fm.FlowMeterCalibrationInfoData?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter))) ??
                    Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
                    );

                // True tells InitializeViewModel to skip building rows from settings, avoiding a
                // second set of groups.
                return true;
            }
            return false;
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages); // All the messages from the children
        }

        protected override void Save()
        {
            // Existing full TOC calibration data is reused so other tests stored in it are kept; a
            // null or differently typed value is replaced by a new instance.
            var calibrationData = CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calibrationData;

            // The temperature test is always a fresh object, so a previously saved one is replaced
            // rather than edited.
            var data = _mapper.Map(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_4000Toc());
            calibrationData.FlowMeterTemperatureTest = data;
            // Cleared first so anything the factory or mapper put in the list is not kept next to
            // the current rows.
            data.FlowMeterCalibrationInfoData.Clear();
            // Rows are flattened group by group, keeping group order, which is the order TryResume
            // regroups on resume.
            data.FlowMeterCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData).Select(si => si.ToModel()));

            // Set the precision on all these values ("F4")
            if (data.TemperatureCalibrationAdderT1Value != null) data.TemperatureCalibrationAdderT1Value.Format = "F4";
            // Each value is checked separately because any of them can be absent when the field
            // was left empty.
            if (data.TemperatureCalibrationMultT1Value != null) data.TemperatureCalibrationMultT1Value.Format = "F4";
            if (data.TemperatureVerificationAdderT1Value != null) data.TemperatureVerificationAdderT1Value.Format = "F4";
            if (data.TemperatureVerificationAdderT2Value != null) data.TemperatureVerificationAdderT2Value.Format = "F4";
            if (data.TemperatureVerificationMultT1Value != null) data.TemperatureVerificationMultT1Value.Format = "F4";
            if (data.TemperatureVerificationMultT2Value != null) data.TemperatureVerificationMultT2Value.Format = "F4";

            // Called after the model is fully populated so the base save sees the final data.
            base.Save();
        }

        /// <summary>
        /// Stops at the base result; with no child groups All returns true, leaving validity to the
        /// base alone.
        /// </summary>
        public override bool IsValid => base.IsValid &&
            CalibrationInfoData.All(i => i.IsValid);

        public bool ShowMarkNAFootnote
        {
            get => _showMarkNAFootnote;
            set
            {
                // Skipping equal values avoids needless change notifications, including when null
                // is set over null.
                if (_showMarkNAFootnote == value) return;

                _showMarkNAFootnote = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled only during InitializeViewModel and never replaced, so bindings to it stay valid.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        /// <summary>
        /// This and the following five values use the same pattern: a change notification is raised
        /// only when the value actually changes, and the mapper moves them to the model on Save.
        /// </summary>
        public decimal? TemperatureCalibrationMultT1Value
        {
            get => _temperatureCalibrationMultT1Value;
            set
            {
                if (_temperatureCalibrationMultT1Value == value)
                {
                    return;
                }

                _temperatureCalibrationMultT1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TemperatureCalibrationAdderT1Value
        {
            get => _temperatureCalibrationAdderT1Value;
            set
            {
                if (_temperatureCalibrationAdderT1Value == value) return;

                _temperatureCalibrationAdderT1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TemperatureVerificationMultT1Value
        {
            get => _temperatureVerificationMultT1Value;
            set
            {
                if (_temperatureVerificationMultT1Value == value)
                {
                    return;
                }

                _temperatureVerificationMultT1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TemperatureVerificationMultT2Value
        {
            get => _temperatureVerificationMultT2Value;
            set
            {
                if (_temperatureVerificationMultT2Value == value)
                {
                    return;
                }

                _temperatureVerificationMultT2Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TemperatureVerificationAdderT1Value
        {
            get => _temperatureVerificationAdderT1Value;
            set
            {
                if (_temperatureVerificationAdderT1Value == value)
                {
                    return;
                }

                _temperatureVerificationAdderT1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TemperatureVerificationAdderT2Value
        {
            get => _temperatureVerificationAdderT2Value;
            set
            {
                if (_temperatureVerificationAdderT2Value == value) return;

                _temperatureVerificationAdderT2Value = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Adds no rules of its own; any checks come from the base validator.
    /// </summary>
    public class CalibrationFlowMeter_4000TOCVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_4000TOCVM>
    {
        public CalibrationFlowMeter_4000TOCVMValidator() { }
    }
}
