/*
 * Answers test model lookups and reading previews for the certificate stage carried in each
 * request. Every call loads the whole test details model from the injected repository and picks
 * its As Found or As Left half. It then finds the point addressed by the reading id and asks that
 * point's reading to preview the entered value. Repeatability, linearity and sensitivity previews
 * pass the point's tare; eccentricity previews do not.
 */
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class TestsModelRepository : ITestsRepository
    {
        private readonly ITestDetailsRepository _testDetailsRepository;

        public TestsModelRepository(ITestDetailsRepository testDetailsRepository)
        {
            // A null dependency fails at construction instead of on the first lookup.
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
        }

        public async Task<TestsModel> GetTestsModel(CertificateStage stage, CancellationToken cancellationToken)
        {
            var data = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);
            // Any stage value other than AsFound selects the AsLeft model.
            return stage is CertificateStage.AsFound ? data.AsFound : data.AsLeft;
        }

        public async Task<RangedNumeric?> PreviewTestReading(RepeatabilityTestReadingCandidate reading, CancellationToken cancellationToken)
        {
            if (reading is null)
            {
                throw new ArgumentNullException(nameof(reading));
            }

            var testModel = await GetTestsModel(reading.ReadingId.PointId.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // The test id nested in the reading id selects both the stage model and the
            // repeatability test within it.
            var point = testModel.RepeatabilityTests[reading.ReadingId.PointId.TestId].Point;
            var pointReading = point.Readings[reading.ReadingId];

            // A null reading value previews as zero with no range id, because GetValueOrDefault
            // turns the null decimal into 0.
            return pointReading.PreviewValue(((decimal?)reading.Value).GetValueOrDefault(), reading.Value?.RangeId, point.Tare);
        }

        public async Task<RangedNumeric?> PreviewTestReading(EccentricityTestReadingCandidate reading, CancellationToken cancellationToken)
        {
            if (reading is null)
            {
                throw new ArgumentNullException(nameof(reading));
            }

            var testModel = await GetTestsModel(reading.ReadingId.PointId.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // The reading's test id only picks the stage; that stage's single eccentricity reading
            // collection answers the preview, with no tare argument.
            var pointReadingCollection = testModel.Eccentricity.Point.ReadingCollection;

            return pointReadingCollection.PreviewValue(((decimal?)reading.Value).GetValueOrDefault(), reading.Value?.RangeId);
        }

        public async Task<RangedNumeric?> PreviewTestReading(LinearityTestPointReadingCandidate reading, CancellationToken cancellationToken)
        {
            if (reading is null)
            {
                throw new ArgumentNullException(nameof(reading));
            }

            var testModel = await GetTestsModel(reading.ReadingId.PointId.TestId.Stage, cancellationToken).ConfigureAwait(false);

            // Linearity and sensitivity readings share this candidate type, so the test id decides
            // which test owns the point, and linearity is checked first.
            if (testModel.Linearity != null && testModel.Linearity.TestId == reading.ReadingId.PointId.TestId)
            {
                var point = testModel.Linearity.Points[reading.ReadingId.PointId];
                var pointReading = point.Reading;

                return pointReading.PreviewValue(((decimal?)reading.Value).GetValueOrDefault(), reading.Value?.RangeId, point.Tare);
            }

            // Sensitivity has a single point, so only the test id is matched here and the point id
            // is ignored.
            if (testModel.Sensitivity != null && testModel.Sensitivity.TestId == reading.ReadingId.PointId.TestId)
            {
                var point = testModel.Sensitivity.Point;
                var pointReading = point.Reading;

                return pointReading.PreviewValue(((decimal?)reading.Value).GetValueOrDefault(), reading.Value?.RangeId, point.Tare);
            }

            // Null comes back when neither test in the stage has the reading's test id, for
            // example when the stage has no linearity or sensitivity test.
            return null;
        }
    }
}
