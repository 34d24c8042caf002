using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// The readability side of a weighing reading: the range of the last reading (moved by the
    /// range offset) gives the readability, verification interval and step of the reading.
    /// </summary>
    public abstract partial class BaseWeighingReadingViewModel<T, TC>
    {
        /// <summary>The readability of the range that the last load lies on when it sits on a range boundary.</summary>
        public double BoundaryReadability =>
            CurrentCertificate.Device.GetReadability(CurrentCertificate.Device.GetBoundaryRangeByLoad(LastLoad));

        public double BoundaryVerification =>
            CurrentCertificate.Device.GetVerification(CurrentCertificate.Device.GetBoundaryRangeByLoad(LastLoad));

        /// <summary>
        /// Verification interval and readability of the current range; a step up or down is one
        /// readability. The interval comes first: a reading may round its readability to it (CLV).
        /// </summary>
        public virtual void ResetReadability()
        {
            Verification = CurrentCertificate.Device.GetVerification(CurrentRange);
            Readability = CurrentCertificate.Device.GetReadability(CurrentRange);
            ReadabilityFormatString = Readability.GetFormatString();
            Increment = Readability;
            Decrement = Readability;
            IncreaseRangeCommand.RaiseCanExecuteChanged();
            DecreaseRangeCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => BoundaryReadabilityFormatString);
            RaisePropertyChanged(() => BoundaryVerificationFormatString);
        }

        /// <summary>
        /// Takes a new reading: it is stored with its tare, its range becomes the reading range
        /// (the range offset is kept) and the readability follows that range.
        /// </summary>
        protected virtual void ReadingUpdated(double load, double tare = 0)
        {
            LastLoad = load;
            LastTare = tare;
            ReadingRange = CurrentCertificate.Device.GetRange(load, tare);
            ResetReadability();
            _reading = load;
            RaisePropertyChanged(() => Reading);
        }
    }
}
