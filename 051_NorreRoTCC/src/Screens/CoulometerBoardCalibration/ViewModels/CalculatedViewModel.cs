/*
 * Turns the calculations in a calibration DTO into display data keyed by electric current set.
 * RefreshData maps each current calculation to a CalculatedDataViewModel and raises a change
 * notification, ResetData clears the data, and Save does no work.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Castle.Core.Logging;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;

public class CalculatedViewModel : HubValidableModel, IInitializable
{
    public CalculatedViewModel(ILogger logger, CoulometerBoardCalibrationScreenTranslations translation)
        : base(logger, translation)
    {
    }

    /// <summary>
    /// Null until RefreshData finds calculations, and null again after ResetData.
    /// </summary>
    public Dictionary<ElectricCurrentSet, CalculatedDataViewModel>? CalculatedData { get; private set; }

    /// <inheritdoc />
    public Task<bool> Save(CancellationToken cancellationToken)
    {
        // Nothing is stored here; the task completes at once with true.
        return Task.FromResult(true);
    }

    public void RefreshData(CoulometerBoardCalibrationDto response)
    {
        Dictionary<ElectricCurrentSet, CalculatedDataViewModel>? MapResponse(CoulometerBoardCalibrationDto t)
        {
            var data = t.Data;
            // ToDictionary throws on a duplicate ElectricCurrentSet, so each set must appear once
            // in the calculations.
            return data == null
            ? null
            : data.Calculations.ElectricCurrentCalculations.ToDictionary(@as => @as.ElectricCurrentSet, v => new CalculatedDataViewModel()
            {
                Mean = new ViewModelProperty<decimal?>(v?.Mean),

                SystematicErrorValue = new ViewModelProperty<decimal?>(v?.SystematicError),
                SystematicErrorMPE = new ViewModelProperty<decimal?>(v?.SystematicErrorMPE),
                SystematicErrorStatus = v.SystematicErrorStatus,

                RandomErrorValue = new ViewModelProperty<decimal?>(v?.RandomError),
                RandomErrorMPE = new ViewModelProperty<decimal?>(v?.RandomErrorMPE),
                RandomErrorStatus = v.RandomErrorStatus,

                ExpandedUncertainity = new ViewModelProperty<decimal?>(v.ExpandedUncertainty)
            });
        }

        response.ThrowIfNull(nameof(response));

        // If Data is null or the list is empty, the previous CalculatedData stays and no
        // notification fires, so earlier results remain shown.
        if (response.Data?.Calculations.ElectricCurrentCalculations.Any() == true)
        {
            CalculatedData = MapResponse(response);
            // Assigning the property raises nothing by itself, so bindings need this to read the
            // new dictionary.
            RaisePropertyChanged(nameof(CalculatedData));
        }
    }

    public void ResetData()
    {
        CalculatedData = null;
        RaisePropertyChanged(nameof(CalculatedData));
    }
}
