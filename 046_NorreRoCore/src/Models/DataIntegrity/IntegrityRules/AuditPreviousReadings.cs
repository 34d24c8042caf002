/*
 * Integrity rule that, given a reading, reruns the audit of every reading with a lower test point.
 * It passes PreserveConfirmTimeWhenExists so that audits such as ConfirmReading keep confirm times
 * that are already set. Any parameter that is not an IDiReading is ignored.
 */
using ISFS.WPF.Core;

using NorreRo.Core.Models.DataIntegrity.Options;

using System;
using System.Linq;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.IntegrityRules
{
    public class AuditPreviousReadings : IReadingsIntegrity
    {
        private readonly IDiReadings _readings;
        public ICommand EnforceCommand { get; }

        public AuditPreviousReadings(IDiReadings readings)
        {
            _readings = readings ?? throw new ArgumentNullException(nameof(readings));

            EnforceCommand = new DelegateCommand(p =>
            {
                if (!(p is IDiReading diReading))
                {
                    return;
                }

                AuditPreviousPoints(diReading);
            });
        }

        void AuditPreviousPoints(IDiReading diReading)
        {
            // The loop runs over a list copied before any audit executes.
            foreach (var reading in _readings.GetReadings().ToList())
            {
                if (reading.TestPoint < diReading.TestPoint)
                {
                    reading.Audit?.AuditCommand?.Execute(new PreserveConfirmTimeWhenExists());
                }
            }
        }
    }
}
