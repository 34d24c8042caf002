/*
 * Holds one current set's calculated results for display: mean, random and systematic error with
 * their MPE and pass status, and expanded uncertainty.
 */
namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;

using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM.ModelProperty;

public class CalculatedDataViewModel
{
    public ViewModelProperty<decimal?> Mean { get; init; }

    public ViewModelProperty<decimal?> RandomErrorValue { get; init; }
    public ViewModelProperty<decimal?> RandomErrorMPE { get; init; }
    /// <summary>
    /// Statuses are plain values rather than view-model properties, so each is fixed when the
    /// object is built.
    /// </summary>
    public TestResult RandomErrorStatus { get; init; }

    public ViewModelProperty<decimal?> SystematicErrorValue { get; init; }
    public ViewModelProperty<decimal?> SystematicErrorMPE { get; init; }
    public TestResult SystematicErrorStatus { get; init; }

    public ViewModelProperty<decimal?> ExpandedUncertainity { get; init; }
}
