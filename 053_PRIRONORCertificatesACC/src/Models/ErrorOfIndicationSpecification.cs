/*
 * Holds test specification settings. Four specification classes each extend a settings model and
 * have two constructors: a parameterless one for serialization, and one that copies fields from an
 * existing model. Plain classes with nullable values describe single points and customer
 * tolerances by test load, tare, test point and tolerance.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class
        ErrorOfIndicationPointSpecification
    {
        public bool?            IsSubstitutionStep   { get; set; }
        public double?          Tare                 { get; set; }
        public double?          TestLoad             { get; set; }
        public bool?            IsPreTestLoad        { get; set; }
    }

    [Serializable]
    public class ErrorOfIndicationSpecification : ErrorOfIndicationSettings
    {
        public ErrorOfIndicationSpecification() { }

        /// <summary>
        /// Copies seven settings from the model and takes the two second-zero flags from the
        /// arguments. Any base member not assigned here keeps its default in the new object.
        /// </summary>
        public ErrorOfIndicationSpecification(ErrorOfIndicationSettings model, bool enableSecondZero,
            bool preTestSecondZero)
        {
            AddCustomTestPoints = model.AddCustomTestPoints;
            PerformDecreasingMeasurements = model.PerformDecreasingMeasurements;
            SelectedNumberOfAdditionalErrorOfIndicationPoints = model.SelectedNumberOfAdditionalErrorOfIndicationPoints;
            TestAtOIMLMPESwitchingPoints = model.TestAtOIMLMPESwitchingPoints;
            TestOIMLAtMinPoint = model.TestOIMLAtMinPoint;
            TestPointAt10OfMaxCapacity = model.TestPointAt10OfMaxCapacity;
            TestOIMLMaxPoints = model.TestOIMLMaxPoints;

            EnableSecondZero = enableSecondZero;
            PreTestSecondZero = preTestSecondZero;
        }
        
        // not actually part of the model
        public bool? EnableSecondZero { get; set; }
        public bool? PreTestSecondZero { get; set; }
    }

    [Serializable]
    public class
        RepeatabilitySpecification : AccRepeatabilitySettings
    {
        public RepeatabilitySpecification() { }

        /// <summary>
        /// AdditionalTestLoads becomes a new list of BinaryClone results in the same order, so this
        /// list is separate from the model's; a null model list makes the query throw
        /// ArgumentNullException.
        /// </summary>
        public RepeatabilitySpecification(AccRepeatabilitySettings model)
        {
            AddRepeatabilityOptions = model.AddRepeatabilityOptions;
            AdditionalTestLoads =
                 new System.Collections.Generic.List<RepeatabilityReadingPoint>(from x in model.AdditionalTestLoads
                    select x.BinaryClone());
            // A null MandatoryTestLoad stays null rather than being cloned.
            MandatoryTestLoad = model.MandatoryTestLoad != null ? model.MandatoryTestLoad.BinaryClone() : null;
            NumberOfAdditionalRepeatabilityPoints = model.NumberOfAdditionalRepeatabilityPoints;
            SkipAsFoundRepeatabilityTest = model.SkipAsFoundRepeatabilityTest;
            SkipRepeatabilityTests = model.SkipRepeatabilityTests;
            FixRepeatabilityTestPoints = model.FixRepeatabilityTestPoints;
        }
    }

    [Serializable]
    public class
        CustomerToleranceEccentricityPointSpecification
    {
        public double? Tolerance { get; set; }
    }

    [Serializable]
    public class
        CustomerToleranceErrorOfIndicationPointSpecification
    {
        public double? Tare { get; set; }
        public double? TestLoad { get; set; }
        /// <summary>
        /// TestPoint is not nullable, so an unset value reads as 0.
        /// </summary>
        public int     TestPoint { get; set; }
        public double? Tolerance { get; set; }
    }

    [Serializable]
    public class
        CustomerToleranceTemperaturePointSpecification
    {
        public double? TestLoad { get; set; }

        public double? Tolerance { get; set; }
    }

    [Serializable]
    public class
        CustomerToleranceRepeatabilityPointSpecification
    {
        public double? TestLoad { get; set; }
        public double? Tolerance { get; set; }
    }

    [Serializable]
    public class
        PartialCalibrationSpecfication : PartialCalibration
    {
        public PartialCalibrationSpecfication() { }

        public PartialCalibrationSpecfication(PartialCalibration model)
        {
            PartialCalibrationSelected = model.PartialCalibrationSelected;
            // Builds a new NumberDisplay from the model's Actual and Format, so the specification
            // does not hold the model's own instance; a null value stays null.
            PartialCalibrationValue    = model.PartialCalibrationValue == null ? null : new PRIRONOR.Certificates.Common.Models.NumberDisplay(model.PartialCalibrationValue.Actual, model.PartialCalibrationValue.Format);
        }
    }

    [Serializable]
    public class
        PreTestSpecification : PreTest
    {
        public PreTestSpecification() { }

        public PreTestSpecification(PreTest model)
        {
            // Only PerformPreTest and NumberOfPreTestPoints are copied from the model.
            PerformPreTest         = model.PerformPreTest;
            NumberOfPreTestPoints = model.NumberOfPreTestPoints;
        }
    }
}
