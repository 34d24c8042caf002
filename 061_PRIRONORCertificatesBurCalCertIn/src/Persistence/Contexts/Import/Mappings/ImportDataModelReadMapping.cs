/*
 * Maps the stored import data model back to an import aggregate when it is loaded. The constructor
 * receives the certificate id validator that the aggregate's factory needs. Read chains three
 * CSharpFunctionalExtensions results: a creation candidate, the factory call and a configuration
 * update. Two static helpers build the candidates straight from the data model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Import.Mappings
{
    public class ImportDataModelReadMapping : DataModelReader<ImportDataModel, ImportAggregate>
    {
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly ILogger _logger;

        public ImportDataModelReadMapping(ICertificateIdValidator certificateIdValidator, ILogger logger)
        {
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Creates the import context from the stored secondary devices and then applies the stored
        /// configuration; a record the rules reject surfaces as an exception.
        /// </summary>
        public override ImportAggregate Read(ImportDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // Bind calls the factory only if the creation candidate succeeded. Check runs
            // UpdateConfiguration and, if that returns a failure, the whole chain becomes that
            // failure; otherwise the aggregate passes through. Reading Value on a failed result
            // throws.
            return GetCreateImportCandidate(source)
                .Bind(candidate => ImportAggregate.Create(candidate, _certificateIdValidator))
                .Check(import => import.UpdateConfiguration(GetUpdateImportCandidate(source)))
                .Value;
        }

        private static Result<CreateImportCandidate, IValidationState> GetCreateImportCandidate(ImportDataModel source)
        {
            // Each stored id goes through DeviceSerialNumber.Create, and the per-id results are
            // combined before Map builds the candidate. A null stored list is replaced by an empty
            // array of results rather than passed on as null.
            return ValidationStateBuilder
                .Aggregate(source.SecondaryDeviceIds?.AsEnumerable().Select(DeviceSerialNumber.Create) ?? Array.Empty<Result<DeviceSerialNumber, IValidationState>>())
                .Map((IEnumerable<DeviceSerialNumber> serialNumbers) => new CreateImportCandidate
                {
                    SecondaryDeviceIdsCandidate = new SecondaryDevicesCandidate
                    {
                        Ids = serialNumbers.ToReadOnlyCollection(),
                    }
                });
        }

        /// <summary>
        /// Configuration values are copied exactly as stored; this helper does no checking of its
        /// own and leaves that to UpdateConfiguration.
        /// </summary>
        private static UpdateImportConfigurationCandidate GetUpdateImportCandidate(ImportDataModel source)
        {
            return new UpdateImportConfigurationCandidate
            {
                IsBalanceConnected = source.IsBalanceConnected,
                CanImportCertificateValues = source.CanImportCertificateValues,
                ImportCertificateId = source.ImportCertificateId
            };
        }
    }
}
