using System.Collections.Generic;
using System.Diagnostics;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData.Impl
{
    /// <summary>
    ///     Test load
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TestLoadObject : ValueObject, ITestLoad
    {
        /// <summary>
        /// Cmv is left out of the debugger text when it has no value.
        /// </summary>
        private string DebuggerDisplay => Cmv.HasValue
            ? $"Load = {TestLoadValue}, Cmv = {Cmv}, Filled = {Filled}"
            : $"Load = {TestLoadValue}, Filled = {Filled}";

        /// <summary>
        ///     Constructs TestLoadObject
        /// </summary>
        /// <param name="other">ITestLoad</param>
        protected TestLoadObject(ITestLoad other)
        {
            // A null source leaves every property at its default, so UsedWeightIds stays null and
            // Filled stays false.
            if (other == null)
            {
                return;
            }

            TestLoadValue = other.TestLoadValue;
            Cmv = other.Cmv;
            Filled = other.Filled;
            // The collection instance is shared with the source, not copied.
            UsedWeightIds = other.UsedWeightIds;
        }

        /// <summary>
        ///     Constructs TestLoadObject
        /// </summary>
        /// <param name="testLoadValue">The test load value in grams</param>
        /// <param name="usedWeightIds">The test weight ids that were used to create this test load value</param>
        /// <param name="cmv">the cmv associated with the total load in grams</param>
        /// <param name="filled">true if the value had to be filled, e.g. no weight on the scale will have the result filled in</param>
        internal TestLoadObject(RangedNumeric testLoadValue,
            IReadOnlyCollection<WeightId> usedWeightIds,
            Numeric? cmv,
            bool filled)
        {
            UsedWeightIds = usedWeightIds;
            Cmv = cmv;
            TestLoadValue = testLoadValue;
            Filled = filled;
        }

        /// <summary>
        ///     TestLoad value and it's uncertainty unit the TestLoad value in grams
        /// </summary>
        public RangedNumeric TestLoadValue { get; }
        /// <summary>
        ///     Cmv value and it's uncertainty unit the Cmv value in grams
        /// </summary>
        public Numeric? Cmv { get; }

        /// <summary>
        ///     True if the value had to be filled, e.g. no weight on the scale will have the result filled in
        /// </summary>
        public bool Filled { get; }

        /// <summary>
        ///     The test weight ids that were used to create this test load value
        /// </summary>
        public IReadOnlyCollection<WeightId> UsedWeightIds { get; }

        /// <summary>
        ///     Create the test load
        /// </summary>
        /// <returns>the test load if it's valid, otherwise the validation errors</returns>
        internal static Result<ITestLoad, IValidationState>
            Create(RangedNumeric testLoadValue,
                IReadOnlyCollection<WeightId> usedWeightIds,
                Numeric? cmv,
                bool filled) =>
            Validate(testLoadValue, usedWeightIds, cmv, filled).Map(() =>
                (ITestLoad) new TestLoadObject(testLoadValue, usedWeightIds, cmv, filled));

        /// <summary>
        ///     Validate the creation of the test load
        ///     by passing the same values to the Create method.
        /// </summary>
        /// <returns>success if it's valid, otherwise the validation errors</returns>
        public static Result<Unit, IValidationState> Validate( RangedNumeric testLoadValue,
            IReadOnlyCollection<WeightId> usedWeightIds,
            Numeric? cmv,
            bool filled) =>
            ValidationStateBuilder
                .Pure()
                .AppendErrors(usedWeightIds.AutoRequireArgument(nameof(usedWeightIds)).NotNull().Errors)
                ;
        /// <summary>
        /// Hashing and equality go through ComparisonExtensions, so this object can equal any
        /// ITestLoad implementation, not only another TestLoadObject. Keep both methods in step or
        /// hashed lookups will break.
        /// </summary>
        public override int GetHashCode() => ComparisonExtensions.TestLoadGetHashCode(this);

        public override bool Equals(object obj) => 
            obj is ITestLoad load && ComparisonExtensions.TestLoadEquals(this, load);

        /// <summary>
        /// Equals and GetHashCode above are overridden and do not read these components. Keep this
        /// list in line with ComparisonExtensions so that any base-class use of it agrees.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestLoadValue;
            yield return Cmv;
            yield return Filled;
            // The collection itself is yielded, not its items.
            yield return UsedWeightIds;
        }
    }
}
