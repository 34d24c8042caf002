/*
 * Checks that an import summary carries certificate data with a reference burette whose id is
 * positive, returning an opinion for the first problem found or null when both are present.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      public class CertificateDataAvailabilityReviewer : AsyncReviewer<CertificateImportSummary<CertificateDataModel>>
      {
             public async override Task<Opinion> ExpressOpinion(CertificateImportSummary<CertificateDataModel> context, CancellationToken cancellationToken)
             {
                    if (context is null)
                           throw new ArgumentNullException(nameof(context));

                    // CertificateData is awaitable and is awaited before any check.
                    var certData = await context.CertificateData
                           .ConfigureAwait(false);

                    // Missing data is checked first, so a summary with no data gets only this
                    // opinion.
                    if (certData is null)
                           return new CertificateDataMissingOpinion();

                    // The null-conditional chain yields null when the equipment set or burette is
                    // absent, and null > 0 is false, so those cases and an id of 0 or below all
                    // give the missing-burette opinion; an id of 5 passes.
                    if (!(certData.EquipmentSet?.ReferenceBurette?.Id > 0))
                           return new CertificateReferenceBuretteIsMissingOpinion();

                    return null;
             }
      }
}
