/*
 * Serves as the TOC variant of the calibration display model inside CalibrationVM. It holds the
 * lamp hours remaining plus two observable collections, one of measurement calibration entries and
 * one of slope/offset factors. It is valid only when it and every entry in both collections are
 * valid. GetCalibration turns the current state into a PCCCalibration_TOC, Resume loads such a
 * calibration back into the children already in the collections, and child messages from both
 * collections are reported together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Models.TocCalibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
    {
        public string MeasurementSectionHeaderKey { get; set; }

        /// <summary>
        /// The key is looked up on every read, so the header follows language changes once
        /// TranslationsUpdated raises the change.
        /// </summary>
        public string MeasurementSectionHeader => Translations[MeasurementSectionHeaderKey];

        public TocCalibrationProperties AvailableProperties { get; set; }

        private decimal? _lampHoursRemaining;

        public decimal? LampHoursRemaining
        {
            get { return _lampHoursRemaining; }
            set
            {
                if (value == _lampHoursRemaining) return;

                _lampHoursRemaining = value;
                RaisePropertyChanged(() => LampHoursRemaining);
            }
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(() => MeasurementSectionHeader);
        }

        public ObservableCollection<TocMeasurementCalibrationEntryVM> TocMeasurementCalibrations { get; set; } = new ObservableCollection<TocMeasurementCalibrationEntryVM>();
        public ObservableCollection<TocCalibrationFactorVM> CalibrationFactors { get; set; } =
            new ObservableCollection<TocCalibrationFactorVM>();


        #region Constructor

        public TocCalibrationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CalibrationVM parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        #endregion Constructor

        /// <summary>
        /// A null collection counts as valid, and an empty one passes All trivially.
        /// </summary>
        public override bool IsValid => base.IsValid && (TocMeasurementCalibrations?.All(x => x.IsValid) ?? true) && (CalibrationFactors?.All(x => x.IsValid) ?? true);

        #region ICalibrationDisplayModel implementation

        public PCCCalibration GetCalibration()
        {
            // Each call builds a new object from the current values, with factors kept in
            // collection order.
            var calibration = new PCCCalibration_TOC
            {
                LampHoursRemaining = LampHoursRemaining,
                CalibrationData = TocMeasurementCalibrations.Select(x => x.GetCalibrationData()).ToList(),
                Factors = CalibrationFactors.Select(x => x.GetFactor()).ToList(),
            };

            return calibration;
        }

        public void Resume(PCCCalibration calibration)
        {
            // Only the TOC calibration type can be resumed; any other type, including null, throws
            // ArgumentException.
            if (!(calibration is PCCCalibration_TOC tocCalibration))
            {
                throw new ArgumentException("Incorrect calibration type");
            }

            LampHoursRemaining = tocCalibration.LampHoursRemaining;
            // Factors are matched by position. Stored factors beyond the view model's count are
            // ignored, and view-model factors beyond the stored count keep their values; for
            // example, 3 view-model factors and 2 stored ones update only the first two.
            for (var i = 0; i < CalibrationFactors.Count; i++)
            {
                if (i < tocCalibration.Factors.Count)
                {
                    CalibrationFactors[i].ReadFactor(tocCalibration.Factors[i]);
                }
            }

            foreach (var measurementCalibrationVm in TocMeasurementCalibrations)
            {
                // Entries are matched by Nominal, taking the first stored entry with that value;
                // entries with no match keep their current values.
                TocCalibrationDataEntry calibrationData = tocCalibration.CalibrationData.FirstOrDefault(
                    x => x.Nominal == measurementCalibrationVm.Nominal);
                if (calibrationData != null)
                {
                    measurementCalibrationVm.ReadMeasurement(calibrationData);
                }

            }
        }

        public void OnEnter()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return TocMeasurementCalibrations?
                .SelectMany(x => x.Messages)
                .Concat(
                    CalibrationFactors.SelectMany(x => x.Messages)) ?? null;
        }

        ObservableCollection<Message> ICalibrationDisplayModel.Messages => Messages;

        #endregion ICalibrationDisplayModel implementation
    }
}
