using System;
using System.Collections.Generic;
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels;

/// <summary>This ViewModel represents a view that shows the tests summary of all titrator's devices.</summary>
public class TestsSummaryViewModel : HubValidableModel
{
    /// <inheritdoc />
    public TestsSummaryViewModel(ILogger logger, FinalScreenTranslations translation)
        : base(logger, translation)
    {
    }

    /// <summary>Tests of all titrator's devices.</summary>
    public IReadOnlyCollection<DeviceTestSummaryDto> Tests { get; private set; } = null!;

    /// <summary>Loads data to this ViewModel.</summary>
    public void LoadData(IReadOnlyCollection<DeviceTestSummaryDto> tests)
    {
        // A null collection throws, while an empty one is accepted and shows no tests.
        Tests = tests ?? throw new ArgumentNullException(nameof(tests));

        // Tests stays null until LoadData runs; bindings read it only after this notification.
        RaisePropertyChanged(nameof(Tests));
    }
}
