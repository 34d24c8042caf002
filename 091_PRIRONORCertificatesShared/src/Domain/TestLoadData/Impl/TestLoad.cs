/*
 * Holds a test load that cannot change after construction: a ranged load value, an optional
 * conventional mass value, a filled flag and the ids of the weights used. Hashing and typed
 * equality are passed to the TestLoadGetHashCode and TestLoadEquals extension methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData.Impl
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TestLoad : ITestLoad, IEquatable<ITestLoad>
    {
        private string DebuggerDisplay
        {
            get
            {
                // The debugger text shows Cmv only when one is set; otherwise the Cmv part is left
                // out.
                if (Cmv.HasValue)
                {
                    return string.Format("Load = {0}, Cmv = {1}, Filled = {2}", TestLoadValue, Cmv, Filled);
                }

                return string.Format("Load = {0}, Filled = {1}", TestLoadValue, Filled);
            }
        }

        /// <summary>
        /// Gets the test load value.
        /// </summary>
        /// <value>
        /// The test load value.
        /// </value>
        public RangedNumeric TestLoadValue { get; }

        /// <summary>
        /// Gets the CMV.
        /// </summary>
        /// <value>
        /// The CMV is the Conventional Mass Value.
        /// </value>
        /// <seealso cref="Cmv" />
        public Numeric? Cmv { get; }

        public bool Filled { get; }

        public IReadOnlyCollection<WeightId> UsedWeightIds { get; }

        internal TestLoad(RangedNumeric testLoadValue, IReadOnlyCollection<WeightId> usedWeightIds, Numeric? cmv, bool filled)
        {
            // A null weight id collection throws; the other arguments are stored as given.
            this.UsedWeightIds = usedWeightIds ?? throw new ArgumentNullException(nameof(usedWeightIds));
            this.Cmv = cmv;
            this.TestLoadValue = testLoadValue;
            this.Filled = filled;
        }

        public override int GetHashCode()
        {
            return this.TestLoadGetHashCode();
        }

        public bool Equals(ITestLoad other)
        {
            return this.TestLoadEquals(other);
        }

        public override bool Equals(object obj)
        {
            // Only TestLoad objects or subclasses get past this check, so any other ITestLoad
            // implementation is unequal through this overload.
            return obj is TestLoad && this.Equals((ITestLoad)obj);
        }

        /// <summary>
        /// object.Equals handles null and same-reference operands before calling the overridden
        /// Equals.
        /// </summary>
        public static bool operator ==(TestLoad left, TestLoad right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(TestLoad left, TestLoad right)
        {
            return !object.Equals(left, right);
        }
    }
}
