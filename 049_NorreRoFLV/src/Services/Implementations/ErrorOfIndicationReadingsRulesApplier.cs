using System;
using System.Collections.Generic;
using NorreRo.FLV.Installers.Services.ReadingRules;
using NorreRo.FLV.ViewModels.Tests;

namespace NorreRo.FLV.Services.Implementations
{
    /// <summary>
    /// Applies the error-of-indication readings rules to a reading: each rule that holds for the
    /// reading and is not applied yet is applied. The default rule set is the quickly-method 1 kg rule.
    /// </summary>
    public class ErrorOfIndicationReadingsRulesApplier : IReadingsRulesApplier<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>
    {
        private readonly IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> _quickly1kgReadingRule;

        public ErrorOfIndicationReadingsRulesApplier(IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> quickly1kgReadingRule)
        {
            _quickly1kgReadingRule = quickly1kgReadingRule ?? throw new ArgumentNullException(nameof(quickly1kgReadingRule));
        }

        public Dictionary<string, IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>> Rules { get; } =
            new Dictionary<string, IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>>();

        public IReadingsRulesApplier<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> UseDefaultRules()
        {
            Rules[ReadingsRules.Quickly1kgReadingRule] = _quickly1kgReadingRule;
            return this;
        }

        public void Apply(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel reading)
        {
            foreach (var rule in Rules.Values)
            {
                if (rule.IsRuleApplicable(reading) && !rule.IsRuleApplied(reading)) rule.Apply(reading);
            }
        }

        public void ClearRules() => Rules.Clear();
    }
}
