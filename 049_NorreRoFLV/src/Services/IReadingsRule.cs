using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// A rule that may be defined for a <see cref="ITestReadingViewModelData"/> inheritor.
    /// </summary>
    public interface IReadingsRule<T> where T : ITestReadingViewModelData
    {
        /// <summary>
        /// Determines whether the <see cref="IReadingsRule{T}"/> should be processed for the given <see cref="reading"/> instance
        /// with given settings.
        /// </summary>
        /// <param name="reading">A <see cref="MT.Certificates.FLV.Models.TestReading"/> instance.</param>
        bool IsRuleApplicable(T reading);

        /// <summary>
        /// Indicates whether the rule with the given settings is already applied to the <see cref="reading"/> instance.
        /// </summary>
        /// <param name="reading">A <see cref="MT.Certificates.FLV.Models.TestReading"/> instance.</param>
        bool IsRuleApplied(T reading);

        /// <summary>
        /// Performs the apply logic for a given <see cref="reading"/> instance with given settings.
        /// </summary>
        /// <param name="reading">A <see cref="MT.Certificates.FLV.Models.TestReading"/> instance with given settings.</param>
        void Apply(T reading);

        /// <summary>
        /// Removes the applied logic from given <see cref="reading"/> instance.
        /// </summary>
        /// <param name="reading">A <see cref="MT.Certificates.FLV.Models.TestReading"/> instance with given settings.</param>
        void Remove(T reading);
    }
}
