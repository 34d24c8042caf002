/*
 * Decides whether CMV should be used for a pharma certificate, and whether that choice comes with
 * the second Lockable flag set. Handle loads the device model and the certificate's current weight
 * sets, then checks a fixed sequence of cases and returns at the first match. Imported weight sets
 * (unless ImportCheck is set) come first, then the finest readability, then the requested weight
 * set classes. Because the order decides the outcome, moving a check changes results. For example,
 * a fine-readability device with imported sets and no ImportCheck keeps the stored UseCmv value
 * instead of forcing true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using IWeighingDeviceRepository = PRIRONOR.Certificates.EP.Repositories.IWeighingDeviceRepository;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Queries.Handlers;

public class GetCmvConfigurationQueryHandler : IRequestHandler<GetPharmaCmvConfigurationQuery, Result<CmvConfigurationResponse, IValidationState>>
{
    /// <summary>
    /// Used only for GetDeviceModel, which supplies the readability that can force CMV on.
    /// </summary>
    private readonly IWeighingDeviceRepository _deviceRepository;
    /// <summary>
    /// Supplies the certificate's stored weight sets, used for the imported-set check and its
    /// stored UseCmv value.
    /// </summary>
    private readonly ICertificateWeightSetsRepository _weightSetsRepository;
    /// <summary>
    /// These groups depend on the enum order: ASTM classes up to Astm5 and OIML classes up to
    /// M2 are kept.
    /// </summary>
    private readonly IReadOnlyCollection<WeightSetClass> mostAccurateAtsmClasses = WeightSetClasses.Astm
        .Where(x => x <= WeightSetClass.Astm5)
        .ToList().AsReadOnly();
    private readonly IReadOnlyCollection<WeightSetClass> mostAccurateOimlClasses = WeightSetClasses.Oiml
        .Where(x => x <= WeightSetClass.M2)
        .ToList().AsReadOnly();

    /// <summary>
    /// Both repositories are required; a null one throws here rather than at the first query.
    /// </summary>
    public GetCmvConfigurationQueryHandler(IWeighingDeviceRepository deviceRepository, ICertificateWeightSetsRepository weightSetsRepository)
    {
        _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        _weightSetsRepository = weightSetsRepository ?? throw new ArgumentNullException(nameof(weightSetsRepository));
    }

    public async Task<Result<CmvConfigurationResponse, IValidationState>> Handle(GetPharmaCmvConfigurationQuery request, CancellationToken cancellationToken)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));

        // The device and the stored weight sets are both loaded before any case is checked, even
        // when the request alone would decide the result.
        var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
        var finestRangeReadability = (decimal)device.GetDeviceFinestRangeByReadability().Readability;
        var curWeightSet = await _weightSetsRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(false);
        // When any stored weight set is imported and the request is not an import check, the
        // stored UseCmv value is returned unchanged with the flag set, and the request's weight
        // sets are ignored.
        if (curWeightSet.Value.WeightSets.Any(w => w.WeightSet.IsImported) && !request.ImportCheck)
        {
            return new CmvConfigurationResponse
            {
                UseCmv = new Lockable<bool>(curWeightSet.Value.UseCmv, true)
            };
        }
        // A finest readability with six or more decimals, for example 0.000001, forces UseCmv to
        // true whatever weight sets are requested.
        if (finestRangeReadability.GetFullDecimalCount() >= 6)
        {
            return new CmvConfigurationResponse
            {
                UseCmv = new Lockable<bool>(true, true)
            };
        }

        // An empty request gives false with the flag clear, unlike the later all-NotSpecified
        // case, which leaves UseCmv unset.
        if (!request.WeightSets.Any())
        {
            return new CmvConfigurationResponse
            {
                UseCmv = new Lockable<bool>(false, false)
            };
        }
        var incomingWeightSetClasses = request.WeightSets.Select(x => x.Class).ToList().AsReadOnly();
        // This check precedes the NotSpecified check, so a request of NotSpecified plus one
        // most-accurate class still yields true.
        if (incomingWeightSetClasses.Any(x => mostAccurateAtsmClasses.Contains(x) || mostAccurateOimlClasses.Contains(x)))
        {
            return new CmvConfigurationResponse
            {
                UseCmv = new Lockable<bool>(true, true)
            };
        }
        // When every class is NotSpecified, the response leaves UseCmv unset rather than giving it
        // a value.
        if (incomingWeightSetClasses.All(x => x.Equals(WeightSetClass.NotSpecified)))
        {
            return new CmvConfigurationResponse
            {
            };
        }
        // Reached when at least one class is specified and none is in either most-accurate group.
        return new CmvConfigurationResponse
        {
            UseCmv = new Lockable<bool>(false, false)
        };
    }
}
