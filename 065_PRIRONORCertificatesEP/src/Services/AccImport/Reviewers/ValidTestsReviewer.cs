/*
 * Returns NoValidTestsOpinion when an import would yield no usable tests, and null otherwise. It
 * runs the check-mode load for AsFound and then AsLeft, blocking on each, and reads the
 * certificate model to see whether the AsFound stage is present. These check loads fill the
 * per-certificate cache, so later loads for the same stages reuse their results.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.AccImport;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Reviewers
{
    public class ValidTestsReviewer : Reviewer<CertificateImportSummary>
    {
        private readonly IAccImportService _accImportService;
        private readonly ICertificateRepository _certificateRepository;

        public ValidTestsReviewer(IAccImportService accImportService, ICertificateRepository certificateRepository)
        {
            _accImportService = accImportService ?? throw new ArgumentNullException(nameof(accImportService));
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public override Opinion ExpressOpinion(CertificateImportSummary context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Without an existing data file, the reviewer gives no opinion rather than reporting
            // missing tests.
            if (string.IsNullOrWhiteSpace(context.DataFilePath) || !File.Exists(context.DataFilePath))
            {
                return null;
            }

            try
            {
                var t = _accImportService
                    .CheckTestSetups(context.CertificateId, CertificateStage.AsFound, CancellationToken.None)
                    .GetAwaiter().GetResult();

                // Any non-empty test kind counts, and the null-conditional checks make a null
                // setup or list count as empty.
                var anyFcrTest = t?.EccentricityTests?.Any() == true ||
                                 t?.LinearityTests?.Any() == true ||
                                 t?.RepeatabilityTests?.Any() == true ||
                                 t?.SensitivityTests?.Any() == true;

                t = _accImportService
                    .CheckTestSetups(context.CertificateId, CertificateStage.AsLeft, CancellationToken.None)
                    .GetAwaiter().GetResult();

                var anyMicroTest = t?.EccentricityTests?.Any() == true ||
                                   t?.LinearityTests?.Any() == true ||
                                   t?.RepeatabilityTests?.Any() == true ||
                                   t?.SensitivityTests?.Any() == true;

                var model = _certificateRepository
                    .GetCertificateModel(CancellationToken.None)
                    .GetAwaiter().GetResult();

                var fcrIsNotPresent = !model.CertificateStages.HasFlag(CertificateStages.AsFound);

                // AsFound tests always suffice, while AsLeft tests count only when the certificate
                // has no AsFound stage. For example, empty AsFound tests, AsLeft linearity tests
                // and an AsFound stage present give hasTest false and the opinion.
                var hasTest = anyFcrTest || (anyMicroTest && fcrIsNotPresent);

                return hasTest ? null : new NoValidTestsOpinion();
            }
            catch
            {
                // Any failure while loading tests or the model also yields no opinion.
                return null;
            }
        }
    }
}
