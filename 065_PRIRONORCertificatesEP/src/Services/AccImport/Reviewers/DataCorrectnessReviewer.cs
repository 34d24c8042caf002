/*
 * Validates a certificate's imported test data by asking the import service to check its test
 * setups, first for the AsFound stage and then for the AsLeft stage. Any failure becomes an
 * IncorrectDataOpinion, and success returns no opinion (null).
 */
using System;
using System.Threading;

using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.AccImport;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using Serilog;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Reviewers
{
	public class DataCorrectnessReviewer : Reviewer<CertificateImportSummary>
	{
		private readonly IAccImportService _accImportService;

		public DataCorrectnessReviewer(IAccImportService accImportService)
		{
			_accImportService = accImportService ?? throw new ArgumentNullException(nameof(accImportService));
		}

		public override Opinion ExpressOpinion(CertificateImportSummary context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			// A blank path or an absent file gives no opinion here rather than an error.
			if (string.IsNullOrWhiteSpace(context.DataFilePath) || !System.IO.File.Exists(context.DataFilePath))
			{
				return null;
			}

			try
			{
				// Each async check is blocked on; GetResult rethrows the original exception, and a
				// failure in AsFound means AsLeft is never checked.
				_accImportService.CheckTestSetups(context.CertificateId, CertificateStage.AsFound, CancellationToken.None).GetAwaiter().GetResult();
				_accImportService.CheckTestSetups(context.CertificateId, CertificateStage.AsLeft, CancellationToken.None).GetAwaiter().GetResult();

				return null;
			}
			catch (Exception e)
			{
				// Every exception type is caught, logged as a warning with the certificate id, and
				// reported as an opinion instead of propagating.
				Log.Logger.Warning(e, "Problem loading data from {CertificateId}", context.CertificateId);

				return new IncorrectDataOpinion();
			}
		}
	}
}
