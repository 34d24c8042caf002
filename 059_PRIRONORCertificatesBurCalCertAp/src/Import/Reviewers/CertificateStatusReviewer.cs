/*
 * Raises a not-finished opinion for an import summary whose Finished flag is false and returns
 * null otherwise, synchronously and without reading other data.
 */
using System;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      public class CertificateStatusReviewer : Reviewer<CertificateImportSummary<CertificateDataModel>>
      {
             public override Opinion ExpressOpinion(CertificateImportSummary<CertificateDataModel> context)
             {
                    // A null summary throws rather than yielding an opinion.
                    if (context is null)
                           throw new ArgumentNullException(nameof(context));

                    return context.Finished
                        ? null
                        : new CertificateStatusIsNotFinishedOpinion();
             }
      }
}
