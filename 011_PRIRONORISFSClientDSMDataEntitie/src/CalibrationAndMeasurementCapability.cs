/*
 * Holds one calibration and measurement capability: interpolation, linear and step values with
 * their units, two test-load bounds, a substitution flag and weight set details, tied to a service
 * provider number and a server-side id. Every setter is protected, so outside code builds
 * instances only through the static factory and changes them only through Update, which copies
 * values from a contract. Neither method sets CmcId. ServerCmcId is set only at creation, so
 * Update leaves both ids as they were. All members are virtual so a subclass can override them.
 */
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.ISFS.Client.DSM.Data.Entities
{
    public class CalibrationAndMeasurementCapability
    {
        #region Properties
        /// <summary>
        /// Neither the factory nor Update assigns this id, so a new instance holds 0 until
        /// something outside these two methods sets it.
        /// </summary>
        public virtual int CmcId { get; protected set; }
        public virtual string InterpolationUnitOfMeasure1 { get; protected set; }
        public virtual string InterpolationUnitOfMeasure2 { get; protected set; }
        /// <summary>
        /// Nullable values let an interpolation, linear or step term be absent rather than forced
        /// to zero.
        /// </summary>
        public virtual decimal? InterpolationValue1 { get; protected set; }
        public virtual decimal? InterpolationValue2 { get; protected set; }
        public virtual string LinearInterceptUnitOfMeasure { get; protected set; }
        public virtual decimal? LinearInterceptValue { get; protected set; }
        public virtual decimal? LinearSlopeValue { get; protected set; }
        public virtual int ServerCmcId { get; protected set; }
        public virtual string ServiceProviderNumber { get; protected set; }
        public virtual string StepUnitOfMeasure { get; protected set; }
        public virtual decimal? StepValue { get; protected set; }
        public virtual bool Substitution { get; protected set; }
        public virtual decimal? TestLoadLessThanOrEqualValue { get; protected set; }
        /// <summary>
        /// Unlike the other numeric values, this bound is a plain decimal and always holds a
        /// number, while the less-than-or-equal bound above may be null.
        /// </summary>
        public virtual decimal TestLoadMoreThanValue { get; protected set; }
        public virtual string UnitOfMeasureLessThanOrEqual { get; protected set; }
        public virtual string UnitOfMeasureMoreThan { get; protected set; }
        public virtual string WeightSetType { get; protected set; }
        public virtual string WeightSetClass { get; protected set; }
        #endregion Properties

        #region Methods & Private Methods
        /// <summary>
        /// The parameter order differs from the property order: serviceProviderNumber comes second.
        /// Many neighbouring parameters share the types string or decimal?, so two swapped
        /// positional arguments still compile and land in the wrong properties.
        /// </summary>
        public static CalibrationAndMeasurementCapability CreateNewCmc(
            int cmcServerId,
            string serviceProviderNumber,
            string interpolationUnitOfMeasure1,
            string interpolationUnitOfMeasure2,
            decimal? interpolationValue1,
            decimal? interpolationValue2,
            string linearInterceptUnitOfMeasure,
            decimal? linearInterceptValue,
            decimal? linearSlopeValue,
            string stepUnitOfMeasure,
            decimal? stepValue,
            bool substitution,
            decimal? testLoadLessThanOrEqualValue,
            decimal testLoadMoreThanValue,
            string unitOfMeasureLessThanOrEqual,
            string unitOfMeasureMoreThan,
            string weightSetType,
            string weightSetClass)

        {
            // The initializer runs inside the class, where the protected setters are reachable,
            // and it leaves CmcId at its default.
            return new CalibrationAndMeasurementCapability()
            {
                ServerCmcId = cmcServerId,
                InterpolationUnitOfMeasure1 = interpolationUnitOfMeasure1,
                InterpolationUnitOfMeasure2 = interpolationUnitOfMeasure2,
                InterpolationValue1 = interpolationValue1,
                InterpolationValue2 = interpolationValue2,
                LinearInterceptUnitOfMeasure = linearInterceptUnitOfMeasure,
                LinearInterceptValue = linearInterceptValue,
                LinearSlopeValue = linearSlopeValue,
                ServiceProviderNumber = serviceProviderNumber,
                StepUnitOfMeasure = stepUnitOfMeasure,
                StepValue = stepValue,
                Substitution = substitution,
                TestLoadLessThanOrEqualValue = testLoadLessThanOrEqualValue,
                TestLoadMoreThanValue = testLoadMoreThanValue,
                UnitOfMeasureLessThanOrEqual = unitOfMeasureLessThanOrEqual,
                UnitOfMeasureMoreThan = unitOfMeasureMoreThan,
                WeightSetType = weightSetType,
                WeightSetClass = weightSetClass
            };
        }

        /// <summary>
        /// Overwrites every value except CmcId and ServerCmcId, so the record keeps its identity. A
        /// null contract throws on the first read, before any property has changed.
        /// </summary>
        public virtual void Update(CalibrationAndMeasurementCapabilityContract contract)
        {
            InterpolationUnitOfMeasure1 = contract.InterpolationUnitOfMeasure1;
            InterpolationUnitOfMeasure2 = contract.InterpolationUnitOfMeasure2;
            InterpolationValue1 = contract.InterpolationValue1;
            InterpolationValue2 = contract.InterpolationValue2;
            LinearInterceptUnitOfMeasure = contract.LinearInterceptUnitOfMeasure;
            LinearInterceptValue = contract.LinearInterceptValue;
            LinearSlopeValue = contract.LinearSlopeValue;
            // The service provider number can change through Update, whereas the server id stays
            // fixed after creation.
            ServiceProviderNumber = contract.ServiceProviderNumber;
            StepUnitOfMeasure = contract.StepUnitOfMeasure;
            StepValue = contract.StepValue;
            Substitution = contract.Substitution;
            TestLoadLessThanOrEqualValue = contract.TestLoadLessThanOrEqualValue;
            TestLoadMoreThanValue = contract.TestLoadMoreThanValue;
            UnitOfMeasureLessThanOrEqual = contract.UnitOfMeasureLessThanOrEqual;
            UnitOfMeasureMoreThan = contract.UnitOfMeasureMoreThan;
            WeightSetType = contract.WeightSetType;
            WeightSetClass = contract.WeightSetClass;
        }
        #endregion Methods & Private Methods
    }
}
