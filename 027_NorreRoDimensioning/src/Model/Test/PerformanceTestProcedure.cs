/*
 * Groups a minimum-object and a maximum-object assessment, each a MultiEquipmentTestProcedure
 * keyed by LocationOption, with flags saying whether each was performed. The dynamic and static
 * factories both build the two sub-procedures, numbered 1 and 2 with one reading per assessment,
 * and swap in an empty custom box when the specification asks for one. Both sub-procedures are
 * created every time, but the performed flags decide whether they count toward the overall status
 * and the custom-box properties. UpdateValues sets each flag and forwards the data to its
 * sub-procedure.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using NorreRo.Dimensioning.Model.Specification;

    [Serializable]
    public class PerformanceTestProcedure
    {
        /// <summary>
        /// Passed as numberOfTestPoints: the dynamic factory makes one point per location, and the
        /// static one makes a single point.
        /// </summary>
        private const int NumberOfReadingsPerAssessment = 1;

        private PerformanceTestProcedure()
        {
        }

        private PerformanceTestProcedure(
            bool performMinObjectAssessment,
            MultiEquipmentTestProcedure<LocationOption> minObjectTestProcedure,
            bool performMaxObjectAssessment,
            MultiEquipmentTestProcedure<LocationOption> maxObjectTestProcedure)
        {
            this.MaximumObjectTest = maxObjectTestProcedure;
            this.MinimumObjectTest = minObjectTestProcedure;
            this.MinimumObjectAssessmetPerformed = performMinObjectAssessment;
            this.MaximumObjectAssessmetPerformed = performMaxObjectAssessment;
        }

        public bool CustomBoxUsed
        {
            get
            {
                // True when either performed assessment used a custom box, and assignments are
                // ignored.
                return this.CustomBoxUsedForMinAssessment || this.CustomBoxUsedForMaxAssessment;
            }
            
            set
            {
            }
        }

        public bool CustomBoxUsedForMaxAssessment
        {
            get
            {
                // A null sub-procedure reads as false, and an assessment that was not performed
                // never reports a custom box.
                return MaximumObjectAssessmetPerformed && (this.MaximumObjectTest?.CustomBoxUsed ?? false);
            }
            
            set
            {
            }
        }

        public bool CustomBoxUsedForMinAssessment
        {
            get
            {
                return MinimumObjectAssessmetPerformed && (this.MinimumObjectTest?.CustomBoxUsed ?? false);
            }
            
            set
            {
            }
        }

        public bool MaximumObjectAssessmetPerformed { get; set; }

        public MultiEquipmentTestProcedure<LocationOption> MaximumObjectTest { get; set; }

        public bool MinimumObjectAssessmetPerformed { get; set; }

        public MultiEquipmentTestProcedure<LocationOption> MinimumObjectTest { get; set; }

        public IndicationResult TestProcedureStatus
        {
            get
            {
                // Seeding with NotTested gives NotTested when neither assessment was performed and
                // keeps the result from ranking below it. The highest integer value wins, so the
                // outcome depends on how IndicationResult numbers its members. A performed
                // assessment needs its sub-procedure set.
                List<IndicationResult> results = new List<IndicationResult>{ IndicationResult.NotTested };
                if (MinimumObjectAssessmetPerformed)
                {
                    results.Add(this.MinimumObjectTest.TestProcedureStatus);
                }
                if (MaximumObjectAssessmetPerformed)
                {
                    results.Add(this.MaximumObjectTest.TestProcedureStatus);
                }
                return (IndicationResult)results.Max(x => (int)x);
            }
            
            set
            {
            }
        }

        public static PerformanceTestProcedure InitializeDynamicPerformanceTestProcedure(string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, TestConfigurationSpecificationData specData)
        {
            // When the specification asks for a custom box, an empty one in the same unit replaces
            // selectedEquipment. The same flag also leaves every nominal axis value null.
            MultiEquipmentTestProcedure<LocationOption> minPerf = MultiEquipmentTestProcedure<LocationOption>.InitializeDynamicPerformanceTestProcedure(1, NumberOfReadingsPerAssessment, unitOfMeasure, specData.DimensionalPerformanceUseCustomBoxForMinAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMinAssessment);
            MultiEquipmentTestProcedure <LocationOption> maxPerf = MultiEquipmentTestProcedure<LocationOption>.InitializeDynamicPerformanceTestProcedure(2, NumberOfReadingsPerAssessment, unitOfMeasure, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment);

            // Both sub-procedures are created whatever the performed flags say.
            return new PerformanceTestProcedure(specData.DimensionalPerformancePerformMinAssessment, minPerf, specData.DimensionalPerformancePerformMaxAssessment, maxPerf);
        }

        public static PerformanceTestProcedure InitializeStaticPerformanceTestProcedure(string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, TestConfigurationSpecificationData specData)
        {
            // Same shape as the dynamic factory, but each sub-procedure holds one point of plain
            // readings with no location key.
            MultiEquipmentTestProcedure<LocationOption> minPerf = MultiEquipmentTestProcedure<LocationOption>.InitializeStaticPerformanceTestProcedure(1, NumberOfReadingsPerAssessment, unitOfMeasure, specData.DimensionalPerformanceUseCustomBoxForMinAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMinAssessment);
            MultiEquipmentTestProcedure<LocationOption> maxPerf = MultiEquipmentTestProcedure<LocationOption>.InitializeStaticPerformanceTestProcedure(2, NumberOfReadingsPerAssessment, unitOfMeasure, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment);
            
            return new PerformanceTestProcedure(specData.DimensionalPerformancePerformMinAssessment, minPerf, specData.DimensionalPerformancePerformMaxAssessment, maxPerf);
        }

        public void UpdateValues(bool asFound, bool minObjectAssessmentCollected, IEnumerable<TestPoint<LocationOption>> minObjectTestPoints, DimensioningBoxEquipment selectedBoxEquipmentForMinAssessment, bool maxObjectAssessmentCollected, IEnumerable<TestPoint<LocationOption>> maxObjectTestPoints, DimensioningBoxEquipment selectedBoxEquipmentForMaxAssessment)
        {
            // Each flag is set before its sub-procedure is updated. Both sub-procedures are
            // updated even when their flag is false, so their data and as-left box change
            // regardless.
            this.MinimumObjectAssessmetPerformed = minObjectAssessmentCollected;
            this.MinimumObjectTest.UpdateValues(selectedBoxEquipmentForMinAssessment, minObjectTestPoints, asFound);

            this.MaximumObjectAssessmetPerformed = maxObjectAssessmentCollected;
            this.MaximumObjectTest.UpdateValues(selectedBoxEquipmentForMaxAssessment, maxObjectTestPoints, asFound);
        }
    }
}
