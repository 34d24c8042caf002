/*
 * Holds the measured values for each electric current set so the coulometer board screen can
 * display them. RefreshData rebuilds the whole dictionary from a calibration DTO, and ResetData
 * sets it to null. Each change raises a property-changed notification for MeasuredData so bindings
 * reload.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;

/// <summary>
/// The values measured for one current set, each wrapped as a nullable decimal property.
/// </summary>
public class MeasuredDataViewModel
{
    public ReadOnlyCollection<ViewModelProperty<decimal?>> Measurements { get; init; }
}

public class MeasuredViewModel :
    HubValidableModel
{
    public Dictionary<ElectricCurrentSet, MeasuredDataViewModel> MeasuredData { get; private set; }

    public MeasuredViewModel(ILogger logger,
                             CoulometerBoardCalibrationScreenTranslations translation)
        : base(logger, translation)
    {
    }

    public void RefreshData(CoulometerBoardCalibrationDto response)
    {
        // Builds a new dictionary keyed by ElectricCurrent; ToDictionary throws if two measurement
        // entries share the same current.
        Dictionary<ElectricCurrentSet, MeasuredDataViewModel> MapResponse(
            CoulometerBoardCalibrationDto r)
            => r.Data.Measurements.ToDictionary(
                t => t.ElectricCurrent,
                v => new MeasuredDataViewModel
                {
                    Measurements = v.Values.Select(x => new ViewModelProperty<decimal?>(x.Value)).ToReadOnlyCollection()
                });

        response.ThrowIfNull(nameof(response));

        // A response with null or empty measurements leaves the previous MeasuredData in place and
        // raises no notification.
        if (response.Data?.Measurements?.Any() is true)
        {
            MeasuredData = MapResponse(response);
            RaisePropertyChanged(nameof(MeasuredData));
        }
    }

    public void ResetData()
    {
        MeasuredData = null;
        RaisePropertyChanged(nameof(MeasuredData));
    }

    /// <summary>
    /// Reports success without storing anything.
    /// </summary>
    public Task<bool> Save(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }
}
