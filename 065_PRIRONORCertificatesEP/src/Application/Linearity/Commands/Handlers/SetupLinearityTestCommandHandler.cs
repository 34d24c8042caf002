/*
 * Creates the linearity and sensitivity tests for one certificate stage when the test details
 * select them. The handler loads the details model once. For each selected test type, it takes the
 * stage's tests model from that details model and fills in the missing test through the linearity
 * test factory. Each step leaves an existing test in place, so sending the command again does not
 * replace tests that were already created.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class SetupLinearityTestCommandHandler:AsyncRequestHandler<SetupLinearityTestCommand>
    {
        private readonly ITestDetailsRepository _detailsRepository;
        private readonly ILinearityTestFactory _linearityTestFactory;

        public SetupLinearityTestCommandHandler(ITestDetailsRepository detailsRepository,ILinearityTestFactory linearityTestFactory)
        {
            _detailsRepository = detailsRepository ?? throw new ArgumentNullException(nameof(detailsRepository));
            _linearityTestFactory = linearityTestFactory ?? throw new ArgumentNullException(nameof(linearityTestFactory));
        }
        protected override async Task Handle(SetupLinearityTestCommand request, CancellationToken cancellationToken)
        {
            _=request ?? throw new ArgumentNullException(nameof(request));
            var testDetails = await _detailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);
            // SelectedTests is a flag set, so both tests can be selected in one call. Linearity is
            // set first, then sensitivity, each on the tests model that the indexer returns for
            // the requested stage.
            if (testDetails.SelectedTests.HasFlag(TestTypes.Linearity))
                await SetLinearity(testDetails[request.Stage], request.Stage, cancellationToken).ConfigureAwait(false);
            if (testDetails.SelectedTests.HasFlag(TestTypes.Sensitivity))
                await SetSensitivity(testDetails[request.Stage],request.Stage, cancellationToken).ConfigureAwait(false);
        }

        private async Task SetLinearity(TestsModel testsModel,CertificateStage stage,CancellationToken cancellationToken)
        {
            // A missing stage model, or a linearity test that already exists, ends this step
            // silently without touching the existing test.
            if (testsModel == null||testsModel.Linearity!=null)return;
            var setup = testsModel.LinearityTestSetup;
            // A missing setup or a manual one (no setup of its own) falls back to the factory's default
            // test; any other source builds from the stored setup.
            var linearityTest = setup == null||setup.Source==TestSource.Manual
                ? await _linearityTestFactory.CreateLinearityTest(stage, cancellationToken).ConfigureAwait(false)
                : await _linearityTestFactory.CreateLinearityTestFromSetup(setup, stage, cancellationToken).ConfigureAwait(false);
            await testsModel.SetLinearity(linearityTest,cancellationToken).ConfigureAwait(false);
        }

        private async Task SetSensitivity(TestsModel testsModel,CertificateStage stage,CancellationToken cancellationToken)
        {
            // Sensitivity uses the same guard as linearity: no stage model or an existing
            // sensitivity test means nothing is created.
            if (testsModel == null||testsModel.Sensitivity!=null)return;
            var setup = testsModel.SensitivityTestSetup;
            // The choice mirrors the linearity step. No setup, or a manual one, gives the
            // factory's default sensitivity test; otherwise the test is built from the stored
            // setup. One factory serves both test kinds.
            var sensitivityTest = setup == null||setup.Source==TestSource.Manual
                ? await _linearityTestFactory.CreateSensitivityTest(stage, cancellationToken).ConfigureAwait(false)
                : await _linearityTestFactory.CreateSensitivityTestFromSetup(setup, stage, cancellationToken).ConfigureAwait(false);
            // The new test is attached through the model's own async setter rather than by
            // assigning a property.
            await testsModel.SetSensitivity(sensitivityTest,cancellationToken).ConfigureAwait(false);
        }
    }
}
