/*
 * Adapts a caller-supplied delegate to IReadabilitySelector. GetReadabilityIndex hands the
 * collection and load straight to the delegate and returns its index unchanged.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Implementation of <see cref="IReadabilitySelector"/> that uses given function to determine selected index.
    /// </summary>
    public class ReadabilityByFunctionSelector : IReadabilitySelector
    {
        private Func<IEnumerable<(decimal Capacity, decimal D)>, decimal, int> _selectorFunc;

        public ReadabilityByFunctionSelector(Func<IEnumerable<(decimal Capacity, decimal D)>, decimal, int> func)
        {
            _selectorFunc = func ?? throw new ArgumentNullException(nameof(func));
        }

        public int GetReadabilityIndex(IEnumerable<(decimal Capacity, decimal D)> collection, decimal load)
        {
            // No bounds check is done here. ReadabilityCollection.InitializeWithLoad caps the
            // returned index at Count - 1.
            return _selectorFunc.Invoke(collection, load);
        }

        /// <summary>
        /// Shorthand for the constructor, so a null func still throws ArgumentNullException.
        /// </summary>
        public static IReadabilitySelector Create(Func<IEnumerable<(decimal Capacity, decimal D)>, decimal, int> func) => new ReadabilityByFunctionSelector(func);
    }
}
