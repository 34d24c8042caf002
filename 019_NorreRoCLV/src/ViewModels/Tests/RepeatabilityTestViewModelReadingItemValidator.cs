using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels.Tests
{
  /// <summary>
  /// Class that represents the repeatability reading item data validator.
  /// </summary>
  public class RepeatabilityTestViewModelReadingItemValidator : CLVReadingValidator<RepeatabilityTestViewModel.RepeatabilityReadingItem, RepeatabilityTestViewModel>
  {
  }
}
