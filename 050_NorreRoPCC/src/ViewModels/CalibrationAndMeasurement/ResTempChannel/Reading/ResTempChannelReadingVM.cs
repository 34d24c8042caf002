/*
 * Base class for one entered reading tied to a named measurement part. Subclasses supply the error
 * calculation, the limit, the error used for pass/fail and the output models. Setting Reading
 * re-announces the error and pass/fail result, since both are computed from it on read. Pass/fail
 * is NotSet while there is no error, Pass when the absolute error is strictly below the limit, and
 * Fail otherwise. Reference values come from the certificate part matched by name.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.Reading
{
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Models.Calibration;
    using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
    using NorreRo.Core;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;
    using System;
    using System.Linq;

    public abstract class ResTempChannelReadingVM : BaseChildVM<IPCCCertificate, ResTempChannelEntryVM>
    {
        /// <summary>
        /// Key used to find this reading's reference part in the certificate.
        /// </summary>
        private readonly string _partName;
       
        private decimal? _reading;
      
        public abstract decimal? ReadingError { get; }
        public abstract decimal ReadingLimit { get; }

        /// <summary>
        /// Lets a subclass round the error before the limit check without changing the displayed
        /// ReadingError.
        /// </summary>
        protected abstract decimal? GetReadingErrorForPassFailed();

        /// <summary>
        /// No screen name is passed to the base; the reading lives inside a row rather than on its
        /// own screen.
        /// </summary>
        protected ResTempChannelReadingVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, string partName, ResTempChannelEntryVM parentVm) : base(certificate, proxy, navigation, language, null, dateTimeFormatProvider, parentVm)
        {
            _partName = partName;
        }

        public decimal? Reading
        {
            get => _reading;
            set
            {
                if (value == _reading)
                    return;

                _reading = value;

                this.RaisePropertyChanged(() => this.Reading);
                // ReadingError and ReadingPassFail have no backing fields, so they must be
                // notified whenever the reading changes.
                this.RaisePropertyChanged(() => this.ReadingError);
                this.RaisePropertyChanged(() => this.ReadingPassFail);
            }
        }

        public IndicationResult ReadingPassFail
        {
            get
            {
                decimal? error = this.GetReadingErrorForPassFailed();
                if (error == null)
                {
                    return IndicationResult.NotSet;
                }

                // The comparison is strict: an error exactly equal to the limit fails. Example:
                // with limit 0.002, an error of -0.002 gives an absolute value of 0.002, so the
                // result is Fail.
                bool pass = Math.Abs((decimal)error) < this.ReadingLimit;
                return pass ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }

        /// <summary>
        /// Only the reading value is loaded. The limit, error and pass/fail are recomputed rather
        /// than taken from the stored model.
        /// </summary>
        public void ReadResReading(PCCResReading resReading)
        {
            this.Reading = resReading.ResReadingValue;
        }

        /// <summary>
        /// Goes through the Reading setter, so notifications fire just as they do when the user
        /// types a value.
        /// </summary>
        public void ReadTempReading(PCCTempReading resReading)
        {
            this.Reading = resReading.TempReadingValue;
        }

        protected MeasurementReadingPartModel GetReadingModel()
        {
            // OfType skips parts of other model types. If several parts share the name, the first
            // one wins.
            var part = this.CurrentCertificate.MeasurementUnits.Parts.OfType<MeasurementReadingPartModel>().FirstOrDefault(x => x.Name == _partName);
            if (part == null)
            {
                throw new ArgumentException("Could not find model for part '" + _partName + "' to read its MeasurementReadingPartModel");
            }

            return part;
        }

        public abstract PCCResReading GetResReading();

        public abstract PCCTempReading GetTempReading();

    }
}
