/*
 * Read-only queries that rounding code uses to learn about a weighing device. They cover its
 * ranges ordered by readability or capacity, lookups of a range from a value, readability,
 * precision or range identifier, neighbouring ranges, the mass unit, the instrument type and the
 * display mode with an optional numeric setting.
 */
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding {
	public interface IRoundingCertificateInfoProvider {
		WeighingDeviceRangeModel FinestRangeByReadability { get; }
		WeighingDeviceRangeModel CoarsestRangeByReadability { get; }
		WeighingDeviceRangeModel FinestRangeByCapacity { get; }
		WeighingDeviceRangeModel CoarsestRangeByCapacity { get; }

		Numeric GetMaxCapacity();

		WeighingDeviceRangeModel GetRangeForValueIfExists(decimal value);

		WeighingDeviceRangeModel GetRangeByReadabilityValueIfExists(decimal readabiilty);

		/// <summary>
		/// Precision lookup may match several ranges, so it returns a sequence rather than one
		/// range.
		/// </summary>
		IEnumerable<WeighingDeviceRangeModel> GetRangesForPrecisionValue(int precision);

		/// <summary>
		/// Neighbour lookups come in pairs, taking either a range identifier or a range model.
		/// </summary>
		WeighingDeviceRangeModel GetNextRangeIfExists(WeighingRangeId range);
		WeighingDeviceRangeModel GetNextRangeIfExists(WeighingDeviceRangeModel range);

		WeighingDeviceRangeModel GetPreviousRangeIfExists(WeighingRangeId range);
		WeighingDeviceRangeModel GetPreviousRangeIfExists(WeighingDeviceRangeModel range);

		WeighingDeviceRangeModel GetRangeIfExists(WeighingRangeId range);

		MassUnitOfMeasure GetDeviceUnitOfMeasure();

		InstrumentType GetInstrumentType();

		(DeviceDisplayMode, Numeric?) GetDisplayMode();

		/// <summary>
		/// The readability in high-resolution mode can be asked for a range given by model or by
		/// identifier.
		/// </summary>
		Numeric GetHighResolutionedRangeReadability(WeighingDeviceRangeModel range);
		Numeric GetHighResolutionedRangeReadability(WeighingRangeId range);
	}
}
