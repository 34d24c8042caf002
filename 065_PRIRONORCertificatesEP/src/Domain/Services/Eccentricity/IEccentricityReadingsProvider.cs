/*
 * Produces eccentricity readings. It can report how many readings a platform shape needs, generate
 * the readings for a test point and load, rebuild readings from setup reading info, and create a
 * new reading from raw values.
 */
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity
{
	public interface IEccentricityReadingsProvider
	{
		int ProvideEccentricityReadingsCount(PlatformShape shape);
		/// <summary>
		/// The shape passed here is the same input that ProvideEccentricityReadingsCount uses to
		/// determine the reading count.
		/// </summary>
		IEnumerable<EccentricityTestReadingValue> CreateReadings(TestPointId testPoint, ITestLoad load, bool useTare, PlatformShape shape, int centerReadingNo);

		/// <summary>
		/// Non-center readings receive the center reading value, while the center variant takes
		/// none. When both are rebuilt from setup, the center reading must therefore be built
		/// first.
		/// </summary>
		EccentricityTestReadingValue CreateReadingFromInfo(IEccentricityTestSetupReadingInfo info, decimal? tare, Numeric centerReading, TestPointId pointId, DateTimeOffset time);
		EccentricityTestReadingValue CreateCenterReadingFromInfo(IEccentricityTestSetupReadingInfo info, decimal? tare, TestPointId pointId, DateTimeOffset time);
		/// <summary>
		/// Unlike the info-based variants, both the center reading and the time are optional here.
		/// </summary>
		EccentricityTestReadingValue CreateNewReading(TestReadingId readingId, decimal indication, WeighingRangeId rangeId, decimal? tare, Numeric? centerReading, DateTimeOffset? time);
	}
}
