/*
 * Stores a complete eccentricity test from the event in the certificate. Missing Tests and the
 * TestExecution for the event's stage are created first, then that stage's Eccentricity is
 * replaced as a whole by a new test. The point is converted with the type mapper and the source,
 * shape and receptor with the enum mapper. Earlier confirmations or removals on that stage are
 * therefore overwritten by the event's point. The TestId stored here is the value the reading
 * handlers compare against.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.TypeMapping;
using PlatformShape = PRIRONOR.Certificates.EP.Storage.Models.Common.PlatformShape;
using Position = PRIRONOR.Certificates.EP.Storage.Models.Common.Position;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

using CertificateStage = PRIRONOR.Certificates.Shared.Enums.CertificateStage;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
    public class EccentricityTestSetNotificationHandler : UpdateStorageNotificationHandler<EccentricityTestSetEvent>
    {
        private readonly ITypeMapper _typeMapper;
        private readonly IEnumMapper _enumMapper;
        public EccentricityTestSetNotificationHandler(IStorageRegistry storageRegistration,
            ITypeMapper typeMapper, IEnumMapper enumMapper) : base(storageRegistration)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(EccentricityTestSetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Creates containers only when they are missing, and only the TestExecution for the
            // event's stage, so the other stage is left untouched.
            if(cert.Tests == null)
                cert.Tests = new TestsDetails();
            if (notification.Test.TestId.Stage == CertificateStage.AsFound && cert.Tests.AsFound == null)
                cert.Tests.AsFound = new TestExecution();
            if (notification.Test.TestId.Stage == CertificateStage.AsLeft && cert.Tests.AsLeft == null)
                cert.Tests.AsLeft = new TestExecution();

            // Builds a new test rather than merging into the stored one.
            var eccentricity = new EccentricityTest
            {
                Source = _enumMapper.Convert<PRIRONOR.Certificates.Shared.Enums.TestSource, PRIRONOR.Certificates.EP.Storage.Models.Common.TestSource>(notification.Test.TestSource),
                Point = _typeMapper.Map<Shared.Application.Eccentricity.Dto.EccentricityTestPointDto, EccentricityTestPoint>(notification.Test.Point),
                Shape = _enumMapper.Convert<PRIRONOR.Certificates.Shared.Enums.PlatformShape, PlatformShape>(notification.Test.Shape),
                LoadReceptor = _enumMapper.Convert<PRIRONOR.Certificates.Shared.Enums.Position, Position>(notification.Test.Receptor),
                TestId = notification.Test.TestId.Id,
            };

            // Uses the same stage split as the container creation above, so the target execution
            // exists at this point.
            if (notification.Test.TestId.Stage == CertificateStage.AsFound)
            {
                cert.Tests.AsFound.Eccentricity = eccentricity;
            }
            else
            {
                cert.Tests.AsLeft.Eccentricity = eccentricity;
            }

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
