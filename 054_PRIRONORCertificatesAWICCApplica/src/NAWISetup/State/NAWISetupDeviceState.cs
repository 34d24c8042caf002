/*
 * Keeps one flag for the device section of a NAWI control instrument setup. The flag is true only
 * when the setup is not calibrated, and it is decided at construction. Validation evaluation
 * defers to the base state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using NorreRo.Common.Domain.StateManager;

using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
	public class NAWISetupDeviceState : ValidatableAbstractState<NAWIControlInstrumentSetupDto>
    {
        public NAWISetupDeviceState(NAWIControlInstrumentSetupDto obj) : base(obj)
        {
            if (obj == null) { throw new ArgumentNullException(nameof(obj)); }
            // This is set once here, and EvaluateValidState does not recompute it from the current
            // setup.
            IsEnabled = !obj.IsCalibrated;
        }

        public bool IsEnabled { get; set; }
        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            return base.EvaluateValidState(cancellationToken);
        }
    }
}
