/*
 * Builds a device weight-set candidate from BTR spec data. It resolves the device id and loads all
 * available weight sets. It keeps those whose number matches an equipment number selected in the
 * spec data. It then asks the request courier for the device's CMV configuration for that
 * selection and copies its UseCmv flag into the result.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Shared.Services.WeightSets;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;

namespace PRIRONOR.Certificates.BTR.Application.SpecData.Mapping
{
public class SpecDataAsyncWeightSetsTypeMapper : IAsyncTypeMapper<BtrSpecData, DeviceWeightSetsCandidate>
{
    private readonly ITypeMapper _typeMapper;
    private readonly IRequestCourier _courier;
    private readonly IAvailableWeightSetsService _weightSetsService;

    public SpecDataAsyncWeightSetsTypeMapper(
        ITypeMapper typeMapper,
        IRequestCourier courier,
        IAvailableWeightSetsService weightSetsService)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        _weightSetsService = weightSetsService ?? throw new ArgumentNullException(nameof(weightSetsService));
    }

    public async Task<DeviceWeightSetsCandidate> MapAsync(BtrSpecData source, CancellationToken cancellationToken)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }
         var deviceId = DeviceId.Create(source.DeviceId).Value;
        var allWs = await _weightSetsService.GetAllWeightSets(cancellationToken).ConfigureAwait(false);

        // The result follows the order of SelectedWeightSets. A selected equipment number with no
        // matching weight set yields null, and the Where drops it. If several weight sets share a
        // number, only the first is taken. For example, selections 3, 7 and 9 against available
        // sets 3 and 9 give [3, 9].
        var weightSets = source.SelectedWeightSets
                     .Select(sw => allWs.FirstOrDefault(w => sw.EquipNo == w.WeightSetNumber))
                     .Where(w => w != null);
        // The array is materialised once, so the CMV query and the candidate receive the same
        // array and the lookup is not re-run on each enumeration.
        var w = weightSets.ToArray();

        // The CMV configuration is requested after filtering, so it is computed for exactly the
        // weight sets placed on the candidate.
        var cmvConfiguration = await _courier.Send(new GetDeviceCmvConfigurationQuery { DeviceId = deviceId, WeightSets = w }, cancellationToken).ConfigureAwait(false);


        return new DeviceWeightSetsCandidate
        {
            DeviceId = deviceId,
            WeightSets = w,
            UseCmv = cmvConfiguration.Value.UseCmv.Value
        };
    }

    /// <summary>
    /// Mapping onto an existing candidate is not supported, so callers must use the overload
    /// without an initial value.
    /// </summary>
    public Task<DeviceWeightSetsCandidate> MapAsync(BtrSpecData source, DeviceWeightSetsCandidate initial, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }
}

}
