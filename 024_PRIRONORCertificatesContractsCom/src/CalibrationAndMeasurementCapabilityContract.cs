/*
 * Serializable data contract holding one calibration and measurement capability record:
 * interpolation points, linear slope and intercept, step size, test-load bounds, substitution and
 * weight-set details, each numeric value paired with a unit string. It is marked for both
 * DataContractSerializer and XmlSerializer, so one type serves both formats.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Contracts.Common
{
    [Serializable]
    [DataContract]
    public class CalibrationAndMeasurementCapabilityContract
    {
        [DataMember]
        public virtual string InterpolationUnitOfMeasure1 { get; set; }

        [DataMember]
        public virtual string InterpolationUnitOfMeasure2 { get; set; }

        [DataMember]
        public virtual decimal? InterpolationValue1 { get; set; }

        [DataMember]
        public virtual decimal? InterpolationValue2 { get; set; }

        [DataMember]
        public virtual string LinearInterceptUnitOfMeasure { get; set; }

        [DataMember]
        public virtual decimal? LinearInterceptValue { get; set; }

        [DataMember]
        public virtual decimal? LinearSlopeValue { get; set; }

        /// <summary>
        /// XmlIgnore drops this id from XmlSerializer output, while DataContractSerializer still
        /// carries it.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public virtual int ServerCmcId { get; set; }

        [DataMember]
        public virtual string ServiceProviderNumber { get; set; }

        [DataMember]
        public virtual string StepUnitOfMeasure { get; set; }

        [DataMember]
        public virtual decimal? StepValue { get; set; }

        [DataMember]
        public virtual bool Substitution { get; set; }

        [DataMember]
        public virtual decimal? TestLoadLessThanOrEqualValue { get; set; }

        /// <summary>
        /// Unlike the nullable upper bound, this lower bound is a plain decimal, so an unset value
        /// serializes as 0, not absent.
        /// </summary>
        [DataMember]
        public virtual decimal TestLoadMoreThanValue { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureLessThanOrEqual { get; set; }

        [DataMember]
        public virtual string UnitOfMeasureMoreThan { get; set; }

        /// <summary>
        /// Nullable, so null (not stated) stays distinct from false.
        /// </summary>
        [DataMember]
        public virtual bool? Deleted { get; set; }

        [DataMember]
        public virtual string WeightSetType { get; set; }

        [DataMember]
        public virtual string WeightSetClass { get; set; }
    }
}
