/*
 * Checks that an import summary points at a data file that exists: a null summary throws, an
 * existing file gives no opinion (null), and a blank or missing path gives a
 * CertificateDataMissingOpinion.
 */
using System;
using System.IO;

using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.AccImport;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Reviewers
{
	public class CertificateDataAvailabilityReviewer : Reviewer<CertificateImportSummary>
	{
		public override Opinion ExpressOpinion(CertificateImportSummary context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			if (!string.IsNullOrWhiteSpace(context.DataFilePath) && File.Exists(context.DataFilePath))
			{
				return null;
			}

			return new CertificateDataMissingOpinion();
		}
	}
}
