/*
 * Builds the import screen data by loading the import read model from the query repository and
 * then, only if that succeeds, the cached certificate summaries, and combining both into one
 * ImportDataDto. Bind runs the two reads in sequence. A repository failure is returned unchanged
 * and the cache is never queried. A cache failure is likewise returned as the handler's result.
 * The private Map step runs only when both reads succeed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Queries
{
      /// <summary>
      /// Handler that reads all data for import
      /// </summary>
      public class GetImportDataHandler : IRequestHandler<GetImportDataQuery, Result<ImportDataDto, IValidationState>>
      {
             /// <summary>
             /// Source of the read model that supplies the balance-connection flag, the import
             /// permission flag and the import certificate id.
             /// </summary>
             private readonly IImportQueryRepository _queryRepository;
             /// <summary>
             /// Supplies the certificate summaries listed in the result.
             /// </summary>
             private readonly IImportCertificatesCache _certsCache;

             /// <summary>
             /// ctor
             /// </summary>
             /// <param name="queryRepository"></param>
             /// <param name="certsCache"></param>
             public GetImportDataHandler(IImportQueryRepository queryRepository, IImportCertificatesCache certsCache)
             {
                    _queryRepository = queryRepository ?? throw new ArgumentNullException(nameof(queryRepository));
                    _certsCache = certsCache ?? throw new ArgumentNullException(nameof(certsCache));
             }

             /// <summary>
             /// Handles the query
             /// </summary>
             /// <param name="request"></param>
             /// <param name="cancellationToken"></param>
             /// <returns></returns>
             public async Task<Result<ImportDataDto, IValidationState>> Handle(GetImportDataQuery request, CancellationToken cancellationToken)
             {
                    // Bind runs the cache lookup only on a successful read model, and Map builds
                    // the DTO only on a successful cache result, so at most one failure reaches
                    // the caller and it is the first one met.
                    return await _queryRepository.GetImportData(cancellationToken)
                         .Bind(readModel =>
                             _certsCache.GetCertificates(cancellationToken)
                                  .Map(certs => Map(certs, readModel)))
                                  .ConfigureAwait(false);
             }

             private static ImportDataDto Map(IReadOnlyCollection<CertificateImportSummary<CertificateDataModel>> certs, ImportReadModel readModel)
             {
                    certs.ThrowIfNull(nameof(certs));
                    readModel.ThrowIfNull(nameof(readModel));

                    // The first two DTO arguments come straight from the read model; the
                    // certificate summaries and the import certificate id, wrapped in a Lockable,
                    // are grouped into an ImportCertificatesDto.
                    return new ImportDataDto(readModel.IsBalanceConnected,
                                                readModel.CanImportCertificateValues,
                                                new ImportCertificatesDto(certs.ToReadOnlyCollection(),
                                                new Lockable<string>(readModel.ImportCertificateId)));
             }

      }
}
