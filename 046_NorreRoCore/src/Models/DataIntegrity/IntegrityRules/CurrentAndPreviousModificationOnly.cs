/*
 * Integrity rule base that, given a reading from the derived class's list, applies EnforceOn to
 * each listed reading whose test point is at least two below it. The reading itself and its
 * immediate predecessor stay open. GetReadings is called twice per enforcement: once to check
 * membership and once to iterate. The base EnforceOn only reports whether a reading is confirmed,
 * counting readings that are not IDiReading as passing. EnforceFrom does not use that result, so
 * any effect comes from overrides.
 */
using ISFS.WPF.Core;

using NorreRo.Core.ViewModels;
using System;
using System.Linq;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.IntegrityRules
{
    public abstract class CurrentAndPreviousModificationOnly<T, TCertificate> : IReadingsIntegrity
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : PRIRONOR.Certificates.Common.Models.IWeighingCertificate<PRIRONOR.Certificates.Common.Models.ICertificateCustomer, PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice, PRIRONOR.Certificates.Common.Models.IWeighingSpecificationData>
    {
        protected readonly T _testVm;
        protected abstract System.Collections.Generic.IEnumerable<PointReading> GetReadings();
        public ICommand EnforceCommand { get; }

        protected CurrentAndPreviousModificationOnly(T testVm)
        {
            _testVm = testVm ?? throw new ArgumentNullException(nameof(testVm));

            EnforceCommand = new DelegateCommand(p =>
            {
                if (!(p is IDiReading diReading))
                {
                    return;
                }

                EnforceFrom(diReading);
            });
        }

        private void EnforceFrom(IDiReading diReading)
        {
            // Reference comparison: a reading that is not in the list triggers nothing.
            if (!GetReadings().ToList().Any(x => x.Reading == diReading))
            {
                return;
            }

            var currentReadingTestPoint = diReading.TestPoint;
            foreach (var (point, readingTestPoint) in GetReadings())
            {
                // Example: with a current test point of 5, only points below 4 (0 to 3) are
                // enforced, while 4 and 5 are skipped.
                if (readingTestPoint<currentReadingTestPoint-1)
                {
                    EnforceOn(point);
                }
            }
        }

        protected virtual bool EnforceOn(BaseWeighingReadingViewModel<T, TCertificate> reading)
        {
            if (!(reading is IDiReading diReading))
            {
                return true;
            }
            if (!diReading.IsConfirmed)
            {
                return false;
            }
            return true;
        }

        protected readonly record struct PointReading(BaseWeighingReadingViewModel<T, TCertificate> Reading, int TestPoint)
        {
            /// <summary>
            /// A null reading at test point 0; if it is reached, EnforceOn returns true because the
            /// IDiReading check fails.
            /// </summary>
            public static PointReading None => new PointReading(default, 0);
        }
    }
}
