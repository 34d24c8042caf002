/*
 * Records the start of the first calibration stage in the stored certificate. The handler loads
 * the certificate through the resolver and creates the tests details and stage execution objects
 * when they are missing. It writes the stage calibration date to the as-left or the as-found
 * execution, depending on whether as-found is skipped, then stores the converted set of tests to
 * perform and writes the certificate back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events.Handlers
{
    public class FirstStageTestsToPerformSetNotificationHandler : UpdateStorageNotificationHandler<
        FirstStageTestsToPerformSetEvent>
    {
        /// <summary>
        /// Converts the shared test type flags into the storage model's own enum.
        /// </summary>
        private readonly IEnumMapper _enumMapper;

        public FirstStageTestsToPerformSetNotificationHandler(IStorageRegistry storageRegistry,
            IEnumMapper enumMapper) : base(
            storageRegistry)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(FirstStageTestsToPerformSetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            certificate.Tests ??= new TestsDetails();

            // When as-found is skipped, the first stage performed is as-left, so the date belongs
            // there. The ??= operator keeps an existing execution and its data.
            if (notification.SkipAsFound)
            {
                (certificate.Tests.AsLeft ??= new TestExecution()).CalibDate
                    = notification.StageCalibrationDate;
            }
            else
            {
                (certificate.Tests.AsFound ??= new TestExecution()).CalibDate
                    = notification.StageCalibrationDate;
            }

            certificate.Tests.TestsPerformed
                = _enumMapper.Convert<Shared.Enums.TestTypes, TestTypes>(notification.TestsToPerform);
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
