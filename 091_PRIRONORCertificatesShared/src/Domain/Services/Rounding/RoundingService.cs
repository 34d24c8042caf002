using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    /// <summary>
    /// A composite rounding service that allows multiple rounding rules to be obtained and used
    /// </summary>
    public class RoundingService : IRoundingService
    {
        /// <summary>
        /// Enumeration order sets precedence, and the sequence is enumerated again on every call.
        /// </summary>
        private readonly IEnumerable<IRoundingRuleSet> _ruleSets;

        /// <exception cref="ArgumentNullException"></exception>
        public RoundingService(IEnumerable<IRoundingRuleSet> ruleSets) =>
            _ruleSets = ruleSets ?? throw new ArgumentNullException(nameof(ruleSets));

        /// <summary>
        /// Perform a rounding operation with the given rule
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public RangedNumeric RoundValue(decimal value, string ruleName)
        {
            // An empty name is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(ruleName))
            {
                throw new ArgumentNullException(nameof(ruleName));
            }

            // The first rule set that knows the name wins, so later sets with the same name are
            // shadowed.
            var rule = _ruleSets.Select(rs => rs.TryGetRule(ruleName)).FirstOrDefault(r => r != null);
            if (rule == null)
            {
                throw new ArgumentOutOfRangeException(nameof(ruleName), "No rounding rule named " + ruleName + " found");
            }

            return rule.RoundValue(value);
        }

        /// <summary>
        /// Perform a rounding operation with the given rule
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public RangedNumeric RoundValue<T>(decimal value, T ctxParam, string ruleName)
        {
            if (string.IsNullOrEmpty(ruleName))
            {
                throw new ArgumentNullException(nameof(ruleName));
            }

            // A set whose rule under this name takes a different T returns null and is skipped. A
            // later set with a matching T can still be found.
            var rule = _ruleSets.Select(rs => rs.TryGetRule<T>(ruleName)).FirstOrDefault(r => r != null);
            if (rule == null)
            {
                throw new ArgumentOutOfRangeException(nameof(ruleName),
                    $"No rounding rule named {ruleName} found with param of {typeof(T)}");
            }

            return rule.RoundValue(value, ctxParam);
        }
    }
}
