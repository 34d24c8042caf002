/*
 * Turns a command that picks which tests to run on the loaded certificate, and how each is set up,
 * into domain setup models stored on that certificate. Handle collects the chosen test kinds as
 * flags and maps each setup DTO through the setup model resolver according to its source: manual
 * or spec, as-found, or imported. Only after that does it release the setup models of the stage
 * being replaced and hand the new ones to the certificate's tests. Imported setups first rebuild
 * their test load from weight sets through the test load factory. Every mapping is awaited in
 * turn, so factory calls run in order.
 */
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.EP.Domain.Setup.Impl;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.TestMethods.Commands.Handlers
{
    public class SetTestMethodsCommandHandler : AsyncRequestHandler<SetTestMethodsCommand>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IDomainSetupModelResolver _domainSetupModelResolver;
        private readonly ITestLoadFactory _testLoadFactory;

        public SetTestMethodsCommandHandler(ICertificateRepository certificateRepository, IDomainSetupModelResolver domainSetupModelResolver,
            ITestLoadFactory testLoadFactory)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _domainSetupModelResolver = domainSetupModelResolver ?? throw new ArgumentNullException(nameof(domainSetupModelResolver));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
        }

        /// <summary>
        /// A null request throws before any repository call. All four mappings finish before any
        /// existing setup is released. A mapping that throws, such as one with an unsupported
        /// source or a null repeatability entry, therefore leaves the certificate's current setups
        /// untouched.
        /// </summary>
        protected override async Task Handle(SetTestMethodsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Builds a flags value from the four booleans. For example, setting
            // ExecuteRepeatability and ExecuteLinearity gives Repeatability | Linearity, and
            // setting none leaves None. The value reaches only the first-stage call; the
            // second-stage path does not use it.
            var types = TestTypes.None;
            if (request.ExecuteRepeatability)
                types |= TestTypes.Repeatability;
            if (request.ExecuteEccentricity)
                types |= TestTypes.Eccentricity;
            if (request.ExecuteLinearity)
                types |= TestTypes.Linearity;
            if (request.ExecuteSensitivity)
                types |= TestTypes.Sensitivity;

            var certificate = await _certificateRepository.GetCertificateModel(cancellationToken)
                .ConfigureAwait(false);

            // Repeatability setups are mapped one at a time, and the list keeps the request's
            // order.
            var repTestSetupInfos = new List<IRepeatabilityTestSetupInfo>();
            foreach (var also in request.RepeatabilityTests)
                repTestSetupInfos.Add(await MapRepeatability(also, cancellationToken).ConfigureAwait(true));

            // Each of these returns null when its DTO is null, so a test kind left out of the
            // request is passed on as null.
            var eccentricity = await MapEccentricity(request.EccentricityTest, cancellationToken).ConfigureAwait(true);
            var linearity = await MapLinearity(request.LinearityTest, cancellationToken).ConfigureAwait(true);
            var sensitivity = await MapSensitivity(request.SensitivityTest, cancellationToken).ConfigureAwait(true);

            // The first stage is set when the request asks for AsFound, or when the certificate
            // has no AsFound stage, which makes the first stage its only one. Otherwise the
            // request targets AsLeft, the second stage of a certificate that has both.
            if (request.Stage == CertificateStage.AsFound || !certificate.CertificateStages.HasFlag(CertificateStages.AsFound))
            {
                // Releases whichever first-stage model exists: AsFound when present, otherwise
                // AsLeft. If both are null, nothing is released.
                ReleasePreviousTests(certificate.Tests.AsFound ?? certificate.Tests.AsLeft);
                certificate.Tests.SetFirstStageTestsToPerform(types, repTestSetupInfos, eccentricity, linearity, sensitivity);
            }
            else
            {
                ReleasePreviousTests(certificate.Tests.AsLeft);
                certificate.Tests.SetSecondStageTestsToPerform(repTestSetupInfos, eccentricity, linearity, sensitivity);
            }
        }

        /// <summary>
        /// Hands each setup model of the given tests back to the resolver. A null tests model is
        /// ignored and a null repeatability list is skipped, but the three single setups are passed
        /// on without a null check.
        /// </summary>
        private void ReleasePreviousTests(TestsModel testsModel)
        {
            if (testsModel == null)
                return;

            if (testsModel.RepeatabilityTestSetup != null)
            {
                foreach (var repeatabilityTest in testsModel.RepeatabilityTestSetup)
                    _domainSetupModelResolver.ReleaseModel(repeatabilityTest);
            }
            _domainSetupModelResolver.ReleaseModel(testsModel.EccentricityTestSetup);
            _domainSetupModelResolver.ReleaseModel(testsModel.LinearityTestSetup);
            _domainSetupModelResolver.ReleaseModel(testsModel.SensitivityTestSetup);
        }

        /// <summary>
        /// Builds one repeatability setup from its DTO. Unlike the other mappers, a null DTO throws
        /// instead of returning null, because each list entry must yield a setup. Any source other
        /// than Manual, Spec, AsFound or Import throws NotSupportedException.
        /// </summary>
        private async Task<IRepeatabilityTestSetupInfo> MapRepeatability(RepeatabilityTestSetupDto repTestSetupDto, CancellationToken cancellationToken)
        {
            if (repTestSetupDto == null)
                throw new ArgumentNullException(nameof(repTestSetupDto));

            // The tare vessel is optional. When the point has none, null is passed on; otherwise
            // its id and description are copied into a new setup info.
            TareVesselSetupInfo? tareVessel = repTestSetupDto.Point.TareVessel == null ? null : new TareVesselSetupInfo(repTestSetupDto.Point.TareVessel.Id, repTestSetupDto.Point.TareVessel.Description);

            switch (repTestSetupDto.Source)
            {
                // Manual and Spec share one path that keeps only the load, tare, smallest net
                // weight and vessel, with no weight ids.
                case TestSource.Manual:
                case TestSource.Spec:
                    {
                        var testSetupPointInfo = new RepeatabilityTestSetupPointInfo
                        {
                            SmallestNetWeight = repTestSetupDto.Point.SmallestNetWeight,
                            Load = repTestSetupDto.Point.TestLoad.TestLoad,
                            Tare = repTestSetupDto.Point.Tare,
                            TareVessel = tareVessel
                        };

                        return _domainSetupModelResolver.CreateRepeatabilitySetup(repTestSetupDto.Id, repTestSetupDto.Source, repTestSetupDto.Title, testSetupPointInfo);
                    }

                case TestSource.AsFound:
                    {
                        // As-found also keeps the ids of the used weights.
                        var testSetupPointInfo = new RepeatabilityTestSetupPointAsFoundInfo
                        {
                            SmallestNetWeight = repTestSetupDto.Point.SmallestNetWeight,
                            Load = repTestSetupDto.Point.TestLoad.TestLoad,
                            Tare = repTestSetupDto.Point.Tare,
                            TareVessel = tareVessel,
                            UsedWeightIds = repTestSetupDto.Point.TestLoad.UsedWeights
                        };

                        return _domainSetupModelResolver.CreateRepeatabilitySetup(repTestSetupDto.Id, repTestSetupDto.Source, repTestSetupDto.Title, testSetupPointInfo);
                    }

                case TestSource.Import:
                    {

                        // Imported tests rebuild the test load through the factory from the stated
                        // load, used weights and tare; the result's Value is used as it is.
                        var result = await _testLoadFactory
                            .CreateTestLoadFromWeightSets(repTestSetupDto.Point.TestLoad.TestLoad, repTestSetupDto.Point.TestLoad.UsedWeights, repTestSetupDto.Point.Tare, true, cancellationToken)
                            .ConfigureAwait(true);

                        // The imported point info also takes the imported readings, each copied
                        // with its value only.
                        var testSetupPointInfo = new RepeatabilityImportedTestSetupPointInfo(
                            result.Value,
                            repTestSetupDto.Point.Tare,
                            tareVessel,
                            repTestSetupDto.Point.SmallestNetWeight,
                            repTestSetupDto.Point.Readings.Select(x => new TestSetupReadingInfo { Value = x.Value })
                        );

                        // Imported setups go through their own resolver method, which takes the
                        // certificate id first and the title before the test id.
                        return _domainSetupModelResolver.CreateImportedRepeatabilitySetup(repTestSetupDto.CertificateId, repTestSetupDto.Title, repTestSetupDto.Id, testSetupPointInfo);
                    }
                default:
                    throw new NotSupportedException($"Not supported test source {repTestSetupDto.Source}");
            }
        }

        /// <summary>
        /// Returns null for a missing eccentricity DTO. The switch mirrors the repeatability one.
        /// Eccentricity points carry a UseTare flag instead of a tare value, and every path also
        /// passes the shape and load receptor.
        /// </summary>
        private async Task<IEccentricityTestSetupInfo?> MapEccentricity(EccentricityTestSetupDto? eccentricityTest, CancellationToken cancellationToken)
        {
            if (eccentricityTest == null)
                return null;

            switch (eccentricityTest.Source)
            {
                case TestSource.Manual:
                case TestSource.Spec:
                    {
                        var testSetupPointInfo = new EccentricityTestSetupPointInfo
                        {
                            Load = eccentricityTest.Point.TestLoad.TestLoad,
                            UseTare = eccentricityTest.Point.UseTare
                        };

                        return _domainSetupModelResolver.CreateEccentricitySetup(eccentricityTest.Id, eccentricityTest.Source, eccentricityTest.Shape, eccentricityTest.LoadReceptor, testSetupPointInfo);
                    }
                case TestSource.AsFound:
                    {
                        var testSetupPointInfo = new EccentricityTestSetupPointAsFoundInfo
                        {
                            Load = eccentricityTest.Point.TestLoad.TestLoad,
                            UseTare = eccentricityTest.Point.UseTare,
                            UsedWeightIds = eccentricityTest.Point.TestLoad.UsedWeights
                        };

                        return _domainSetupModelResolver.CreateEccentricitySetup(eccentricityTest.Id, eccentricityTest.Source, eccentricityTest.Shape, eccentricityTest.LoadReceptor, testSetupPointInfo);
                    }
                case TestSource.Import:
                    {
                        // An eccentricity point has no tare value, so the factory receives default
                        // for the tare argument.
                        var result = await _testLoadFactory
                            .CreateTestLoadFromWeightSets(eccentricityTest.Point.TestLoad.TestLoad, eccentricityTest.Point.TestLoad.UsedWeights, default, true, cancellationToken)
                            .ConfigureAwait(true);

                        // Each imported reading keeps its value and platter location.
                        var testSetupPointInfo = new EccentricityImportedTestSetupPointInfo(result.Value, eccentricityTest.Point.UseTare, eccentricityTest.Point.Readings.Select(x => new EccentricityTestSetupReadingInfo
                        {
                            Value = x.Value,
                            PlatterLoc = x.PlatterLoc
                        }));

                        return _domainSetupModelResolver.CreateImportedEccentricitySetup(eccentricityTest.CertificateId, eccentricityTest.Shape, eccentricityTest.LoadReceptor, eccentricityTest.Id, testSetupPointInfo);
                    }
                default:
                    throw new NotSupportedException($"Not supported test source {eccentricityTest.Source}");
            }
        }

        /// <summary>
        /// Linearity has several points. For Manual, Spec and AsFound, the points are passed as a
        /// lazy Select projection and are built when the resolver enumerates them.
        /// </summary>
        private async Task<ILinearityTestSetupInfo?> MapLinearity(LinearityTestSetupDto? linearityTest, CancellationToken cancellationToken)
        {
            if (linearityTest == null)
                return null;

            switch (linearityTest.Source)
            {
                case TestSource.Manual:
                case TestSource.Spec:
                    return _domainSetupModelResolver.CreateLinearitySetup(linearityTest.Id, linearityTest.Source, linearityTest.Points.Select(x => new LinearityTestSetupPointInfo
                    {
                        Load = x.TestLoad.TestLoad,
                        Tare = x.Tare
                    }));
                case TestSource.AsFound:
                    return _domainSetupModelResolver.CreateLinearitySetup(linearityTest.Id, linearityTest.Source, linearityTest.Points.Select(x => new LinearityTestSetupPointAsFoundInfo
                    {
                        Load = x.TestLoad.TestLoad,
                        Tare = x.Tare,
                        UsedWeightIds = x.TestLoad.UsedWeights
                    }));
                case TestSource.Import:
                    // Each imported point needs its own awaited factory call, so these points are
                    // built in a loop into a list. For example, three points make three factory
                    // calls in point order, and each point carries one reading.
                    var pointInfos = new List<LinearityImportedTestSetupPointInfo>();
                    foreach (var point in linearityTest.Points)
                    {
                        var testLoadRes = await _testLoadFactory
                            .CreateTestLoadFromWeightSets(point.TestLoad.TestLoad, point.TestLoad.UsedWeights, point.Tare, true, cancellationToken)
                            .ConfigureAwait(true);

                        pointInfos.Add(new LinearityImportedTestSetupPointInfo(testLoadRes.Value, point.Tare, new TestSetupReadingInfo { Value = point.Reading.Value }));
                    }

                    return _domainSetupModelResolver.CreateImportedLinearitySetup(linearityTest.CertificateId, linearityTest.Id, pointInfos);
                default:
                    throw new NotSupportedException($"Not supported test source {linearityTest.Source}");
            }
        }

        /// <summary>
        /// Sensitivity has a single point but reuses the linearity point info types for all three
        /// sources, with its own resolver methods.
        /// </summary>
        private async Task<ISensitivityTestSetupInfo?> MapSensitivity(SensitivityTestSetupDto? sensitivityTest, CancellationToken cancellationToken)
        {
            if (sensitivityTest == null)
                return null;

            switch (sensitivityTest.Source)
            {
                case TestSource.Manual:
                case TestSource.Spec:
                    {
                        var testSetupPointInfo = new LinearityTestSetupPointInfo
                        {
                            Load = sensitivityTest.Point.TestLoad.TestLoad,
                            Tare = sensitivityTest.Point.Tare
                        };

                        return _domainSetupModelResolver.CreateSensitivitySetup(sensitivityTest.Id, sensitivityTest.Source, testSetupPointInfo);
                    }
                case TestSource.AsFound:
                    {
                        var testSetupPointInfo = new LinearityTestSetupPointAsFoundInfo
                        {
                            Load = sensitivityTest.Point.TestLoad.TestLoad,
                            Tare = sensitivityTest.Point.Tare,
                            UsedWeightIds = sensitivityTest.Point.TestLoad.UsedWeights
                        };

                        return _domainSetupModelResolver.CreateSensitivitySetup(sensitivityTest.Id, sensitivityTest.Source, testSetupPointInfo);
                    }
                case TestSource.Import:
                    {
                        var result = await _testLoadFactory
                            .CreateTestLoadFromWeightSets(sensitivityTest.Point.TestLoad.TestLoad, sensitivityTest.Point.TestLoad.UsedWeights, sensitivityTest.Point.Tare, true, cancellationToken)
                            .ConfigureAwait(true);

                        // The imported sensitivity point carries its single reading value
                        // alongside the rebuilt load and tare.
                        var testSetupPointInfo = new LinearityImportedTestSetupPointInfo(result.Value, sensitivityTest.Point.Tare, new TestSetupReadingInfo { Value = sensitivityTest.Point.Reading.Value });

                        return _domainSetupModelResolver.CreateImportedSensitivitySetup(sensitivityTest.CertificateId, sensitivityTest.Id, testSetupPointInfo);
                    }
                default:
                    throw new NotSupportedException($"Not supported test source {sensitivityTest.Source}");
            }
        }
    }
}
