/*
 * Decides whether an imported eccentricity test setup is usable. Setups from non-manual sources
 * are accepted unchecked. Manual setups need a load receptor other than None and exactly as many
 * readings as the provider expects for the platform shape.
 */
using System;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using Serilog;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
	public class EccentricityTestSetupValidator : ITestSetupValidator<EccentricityTestSetupDto>
	{
		private readonly IEccentricityReadingsProvider _readingsProvider;

		public EccentricityTestSetupValidator(IEccentricityReadingsProvider readingsProvider)
		{
			_readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));
		}

		public bool TestIsValid(EccentricityTestSetupDto testSetup)
		{
			if (testSetup == null)
			{
				throw new ArgumentNullException(nameof(testSetup));
			}

			if (testSetup.Source != TestSource.Manual) return true;

			try
			{
				return testSetup.LoadReceptor != Position.None &&
				       testSetup.Point.Readings.Count == _readingsProvider.ProvideEccentricityReadingsCount(testSetup.Shape);
			}
			catch (Exception e)
			{
				// Any exception from the receptor or count check is logged as a warning and turned
				// into an invalid result instead of propagating.
				Log.Warning("Could not map shape of imported certificate", e);
				return false;
			}

		}
	}
}
