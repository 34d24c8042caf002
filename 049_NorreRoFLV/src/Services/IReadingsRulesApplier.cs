using NorreRo.FLV.ViewModels;
using System.Collections.Generic;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// A mechanism that allows to iterate over a set of ITestReading and set <see cref="IReadingsRule{T}"/> to each of ITestReading.
    /// </summary>
    public interface IReadingsRulesApplier<T> where T : ITestReadingViewModelData
    {
        /// <summary>
        /// A collection of rules with their names
        /// </summary>
        Dictionary<string, IReadingsRule<T>> Rules { get; }

        /// <summary>
        /// Uses the default set of <see cref="IReadingsRule{T}" /> instances.
        /// </summary>
        IReadingsRulesApplier<T> UseDefaultRules();

        /// <summary>
        /// Applies the <see cref="IReadingsRule{T}" /> instances to the given ITestReadingViewModelData.
        /// </summary>
        void Apply(T reading);

        /// <summary>
        /// Removes <see cref="Rules"/>.
        /// </summary>
        void ClearRules();
    }
}
