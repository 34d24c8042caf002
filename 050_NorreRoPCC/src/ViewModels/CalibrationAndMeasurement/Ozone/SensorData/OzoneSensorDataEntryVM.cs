/*
 * Base class for one named ozone sensor reading. It stores an optional decimal value and works out
 * a range result through the subclass's CheckRange. It also converts the value to and from the
 * saved OzoneSensorDataEntry model. Setting the value notifies bindings of both the value and its
 * range result.
 */
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData
{
    public abstract class OzoneSensorDataEntryVM : BaseChildVM<IPCCCertificate, OzoneCalibrationVM>
    {
        public abstract string NameKey { get; }
        public abstract string Name { get; }

        private decimal? _value;
        public decimal? Value
        {
            get { return _value; }
            set
            {
                // Setting the same value again returns early, so no change notifications are
                // raised.
                if (_value == value)
                {
                    return;
                }

                _value = value;
                RaisePropertyChanged(()=>Value);
                // WithinRange is calculated from Value, so any binding to it has to be told to
                // refresh too.
                RaisePropertyChanged(()=>WithinRange);
            }
        }

        /// <summary>
        /// An empty value always gives NotApplicable, so subclasses' CheckRange may assume Value
        /// has a value.
        /// </summary>
        public IndicationResult WithinRange => Value == null ? IndicationResult.NotApplicable : CheckRange();

        protected OzoneSensorDataEntryVM(IPCCCertificate certificate,
            IProxy proxy, 
            ICertificateNavigation navigation, 
            ILanguageInstance language, 
            string screenName, 
            IDateTimeFormatProvider dateTimeFormatProvider,
            OzoneCalibrationVM parentVm) : 
            base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {

        }

        /// <summary>
        /// The snapshot stores WithinRange as it is calculated now, so the saved result reflects
        /// the range limits in force when the snapshot is taken.
        /// </summary>
        public OzoneSensorDataEntry GetSensorDataEntry()
        {
            return new OzoneSensorDataEntry()
            {
                Value = Value,
                NameKey = NameKey,
                WithinRange = WithinRange,
            };
        }

        /// <summary>
        /// A null entry, for example one not found when resuming, leaves the current value as it
        /// is.
        /// </summary>
        public void ReadSensorData(OzoneSensorDataEntry sensorData)
        {
            if (sensorData == null)
            {
                return;
            }
            // Assigning through the property raises the Value and WithinRange notifications when
            // the value changes.
            Value = sensorData.Value;
        }
        protected abstract IndicationResult CheckRange();
    }
}
