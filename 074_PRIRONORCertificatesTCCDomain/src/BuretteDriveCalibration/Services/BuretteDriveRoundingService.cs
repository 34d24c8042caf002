/*
 * Maps each burette drive quantity to a named rounding rule and passes the value to the injected
 * rounding service, which looks up the rule by that name. The methods differ only in the rule name
 * string they pass.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

using System;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services
{
    public class BuretteDriveRoundingService : IBuretteDriveRoundingService
	{
		private readonly IRoundingService _roundingService;

		public BuretteDriveRoundingService(IRoundingService roundingService)
		{
			// A null service is rejected here, so the rounding methods need no null check of their
			// own.
			_roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
		}

		public RangedNumeric RoundMeasurement(decimal value)
		{
			return _roundingService.RoundValue(value: value, ruleName: "BuretteDrive-Measurement");
		}

		public RangedNumeric RoundNominalValue(decimal value)
		{
			return _roundingService.RoundValue(value: value, ruleName: "BuretteDrive-NominalValue");
		}

		public RangedNumeric RoundTestResult(decimal value)
		{
			// Test results use the rule named "BuretteDrive-Calculations", a name that does not
			// follow the method name.
			return _roundingService.RoundValue(value: value, ruleName: "BuretteDrive-Calculations");
		}

		public RangedNumeric RoundUncertainty(decimal value)
		{
			// Uncertainty is rounded with the coulometer board expanded uncertainty rule, not with
			// a burette drive rule.
			return _roundingService.RoundValue(value: value, ruleName: "CoulometerBoard-Calibration-Expanded-Uncertainty");
		}
	}
}
