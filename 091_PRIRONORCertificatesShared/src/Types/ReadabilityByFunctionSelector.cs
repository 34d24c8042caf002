/*
 * Adapts a caller-supplied delegate to IReadabilitySelector. The collection and load are passed
 * through unchanged, and the delegate's result is returned as is, with no range checks here.
 */
using JetBrains.Annotations;
using PRIRONOR.TD.Contracts.Devices;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class ReadabilityByFunctionSelector : IReadabilitySelector
    {
        private Func<System.Collections.Generic.IEnumerable<(decimal Capacity, decimal D)>, decimal, int> _selectorFunc;

        /// <summary>
        /// A null delegate is rejected here, so GetReadabilityIndex never has to check for it.
        /// </summary>
        public ReadabilityByFunctionSelector([NotNull] Func<System.Collections.Generic.IEnumerable<(decimal Capacity, decimal D)>, decimal, int> func)
        {
            _selectorFunc = func ?? throw new ArgumentNullException(nameof(func));
        }

        public int GetReadabilityIndex(IEnumerable<System.ValueTuple<decimal, decimal>> collection, decimal load)
        {
            return _selectorFunc(collection, load);
        }

        public static IReadabilitySelector Create(
            [NotNull] Func<System.Collections.Generic.IEnumerable<(decimal Capacity, decimal D)>, decimal, int> func)
        {
            return new ReadabilityByFunctionSelector(func);
        }
    }
}
