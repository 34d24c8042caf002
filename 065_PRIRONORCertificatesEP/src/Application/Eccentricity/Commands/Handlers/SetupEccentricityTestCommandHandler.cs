/*
 * Creates the eccentricity test for one certificate stage when eccentricity is among the selected
 * tests. Handle reads the shared test details, checks the selected-tests flags and passes the
 * stage's tests model to SetEccentricity. SetEccentricity leaves an existing test untouched;
 * otherwise it builds one through the factory and attaches it to the model. Running the command
 * again has no effect once a test exists. The other eccentricity handlers depend on this command
 * having run for their stage.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands.Handlers
{
    public class SetupEccentricityTestCommandHandler : AsyncRequestHandler<SetupEccentricityTestCommand>
    {
        private readonly ITestDetailsRepository _detailsRepository;
        private readonly IEccentricityTestFactory _eccentricityTestFactory;

        public SetupEccentricityTestCommandHandler(ITestDetailsRepository detailsRepository,
                                                   IEccentricityTestFactory eccentricityTestFactory)
        {
            _detailsRepository = detailsRepository ?? throw new ArgumentNullException(nameof(detailsRepository));
            _eccentricityTestFactory = eccentricityTestFactory ?? throw new ArgumentNullException(nameof(eccentricityTestFactory));
        }

        protected override async Task Handle(SetupEccentricityTestCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var detailsModel = await _detailsRepository.GetTestsDetailsModel(cancellationToken)
                                                        .ConfigureAwait(false);

            // SelectedTests is a flags value, so Eccentricity may be set together with other test
            // types. Without that flag no test is created and the command does nothing.
            if (detailsModel.SelectedTests.HasFlag(TestTypes.Eccentricity))
            {
                await SetEccentricity(detailsModel[request.Stage], request.Stage, cancellationToken).ConfigureAwait(false);
            }
        }

        private async Task SetEccentricity(Domain.TestsModel testsModel, CertificateStage stage, System.Threading.CancellationToken cancellationToken)
        {
            // A stage without a tests model, or one that already has an eccentricity test, is left
            // as it is, so setup never replaces a test in progress.
            if (testsModel == null || testsModel.Eccentricity != null)
            {
                return;
            }

            var setup = testsModel.EccentricityTestSetup;
            // A stored setup is reused unless it is manual (no setup of its own); a manual source or no
            // setup at all builds a fresh default test.
            var eccentricityTest = setup != null && setup.Source != TestSource.Manual
                ? await _eccentricityTestFactory.CreateTestFromSetup(setup, stage, cancellationToken).ConfigureAwait(false)
                : await _eccentricityTestFactory.CreateTest(stage, cancellationToken).ConfigureAwait(false);

            await testsModel.SetEccentricity(eccentricityTest, cancellationToken).ConfigureAwait(false);
        }
    }
}
