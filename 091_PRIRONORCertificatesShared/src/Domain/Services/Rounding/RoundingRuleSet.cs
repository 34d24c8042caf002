using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    /// <summary>
    /// Base class for an object that contain a named set of rounding rules
    /// </summary>
    public abstract class RoundingRuleSet : IRoundingRuleSet
    {
        /// <summary>
        /// The object that provides access to devices and other components necessary to perform rounding operations
        /// </summary>
        protected IDependencyProvider DependencyProvider { get; }

        /// <summary>
        /// Plain rules and parameterised rules are kept apart, so one name can be registered in
        /// both without a conflict.
        /// </summary>
        private readonly Dictionary<string, IRoundingRule> _rules = new();
        /// <summary>
        /// Values are stored as object because IRoundingRule&lt;T&gt; differs per T. The type is
        /// only checked on lookup.
        /// </summary>
        private readonly Dictionary<string, object> _paramRules = new();

        /// <exception cref="ArgumentNullException"></exception>
        protected RoundingRuleSet(IDependencyProvider dependencyProvider) =>
            DependencyProvider = dependencyProvider ?? throw new ArgumentNullException(nameof(dependencyProvider));

        /// <summary>
        /// Get a sub rule with the given name
        /// </summary>
        public IRoundingRule TryGetRule(string name)
        {
            // A null name throws ArgumentNullException from the dictionary instead of returning
            // null.
            if (_rules.ContainsKey(name))
            {
                return _rules[name];
            }

            return null;
        }

        /// <summary>
        /// Register a sub rule with this rounding rule set under multiple names
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        protected void RegisterRule(IRoundingRule rule, params string[] names)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            if (names.Length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(names), "At least one name required");
            }

            // Names are added one at a time. If a later name is a duplicate, the names before it
            // in the same call stay registered. Repeating a name within one call also throws.
            foreach (var name in names)
            {
                try
                {
                    _rules.Add(name, rule);
                }
                catch (ArgumentException)
                {
                    // The rethrown exception carries no inner exception and no parameter name.
                    throw new ArgumentException("There is already rule named " + name);
                }
            }
        }

        /// <summary>
        /// Return the rounding rule with the given name
        /// </summary>
        public IRoundingRule<T> TryGetRule<T>(string name)
        {
            if (_paramRules.ContainsKey(name))
            {
                // A rule registered under this name for a different T yields null, the same result
                // as an unknown name.
                return _paramRules[name] as IRoundingRule<T>;
            }

            return null;
        }

        /// <summary>
        /// Register a sub rule with this rounding rule set under multiple names
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        protected void RegisterRule<T>(IRoundingRule<T> rule, params string[] names)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            if (names.Length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(names), "At least one name required");
            }

            foreach (var name in names)
            {
                try
                {
                    _paramRules.Add(name, rule);
                }
                catch (ArgumentException)
                {
                    throw new ArgumentException("There is already rule named " + name);
                }
            }
        }
    }
}
