/*
 * Stores the setup of a sensitivity test in the EP certificate. The certificate is read from the
 * storage resolver, and the tests container and the stage's test execution are created when
 * missing. A new LinearityTest holding the mapped source, result, test id and the notification's
 * point then replaces the stage's Sensitivity entry, and the certificate is written back.
 */
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events.Handlers
{
    public class SensitivityTestSetNotificationHandler : UpdateStorageNotificationHandler<SensitivityTestSetEvent>
    {
        private readonly ITypeMapper _typeMapper;
        private readonly IEnumMapper _enumMapper;

        public SensitivityTestSetNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper, IEnumMapper enumMapper) : base(storageRegistry)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(SensitivityTestSetEvent notification, IModelStorageResolver<PRIRONOR.Certificates.EP.Storage.Models.EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) { throw new ArgumentNullException(nameof(notification)); }

            if (storageResolver == null) { throw new ArgumentNullException(nameof(storageResolver)); }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Creating the container only when it is null keeps any tests already stored for
            // either stage.
            if (certificate.Tests == null)
            {
                certificate.Tests = new PRIRONOR.Certificates.EP.Storage.Models.TestsDetails();
            }

            // Each stage gets a new TestExecution only when it has none, so results already stored
            // under that stage survive.
            if (notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
            {
                if (certificate.Tests.AsFound == null)
                {
                    certificate.Tests.AsFound = new PRIRONOR.Certificates.EP.Storage.Models.TestExecution();
                }
            }

            if (notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsLeft)
            {
                if (certificate.Tests.AsLeft == null)
                {
                    certificate.Tests.AsLeft = new PRIRONOR.Certificates.EP.Storage.Models.TestExecution();
                }
            }

            // The enum mapper converts the shared source and result enums into the storage model's
            // enums. The type mapper handles the point below.
            var linearityTest = new PRIRONOR.Certificates.EP.Storage.Models.LinearityTest 
            { 
                Source = _enumMapper.Convert<Shared.Enums.TestSource, TestSource>(notification.Test.TestSource),
                Result = _enumMapper.Convert<Shared.Enums.TestResult, TestResult>(notification.Test.Result),
                TestId = notification.Test.TestId.Id
            };
            // The notification's single point is mapped from a linearity point DTO and appended to
            // the new test's Points.
            linearityTest.Points.Add(_typeMapper.Map<Shared.Application.Linearity.Dto.LinearityTestPointDto, PRIRONOR.Certificates.EP.Storage.Models.LinearityTestPoint>(notification.Test.Point));
            // Assigning a new object replaces the stage's whole Sensitivity entry, so points
            // stored by an earlier setup are not merged but dropped.
            if (notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
            {
                certificate.Tests.AsFound.Sensitivity = linearityTest;
            }
            else
            {
                certificate.Tests.AsLeft.Sensitivity = linearityTest;
            }

            // Set receives the same certificate instance that was read and changed above.
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
