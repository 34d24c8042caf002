using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    using Specification;

    /// <summary>
    /// A class that defines the performance attributes for the Dimensional Measuring Instrument Performance Test.
    /// </summary>
    [Serializable]
    public class PerformanceTestProcedure
    {
        /// <summary>
        /// Each minimum and maximum assessment gets this many test points per location.
        /// </summary>
        private const int NumberOfReadingsPerAssessment = 1;

        /// <summary>
        /// A constructor for the <see cref="PerformanceTestProcedure"/> class that uses the default property values.
        /// </summary>
        public PerformanceTestProcedure() { }

        /// <summary>
        /// A constructor for the <see cref="PerformanceTestProcedure"/> class that assigns the <see cref="MinimumObjectAssessmentPerformed"/>, <see cref="MinimumObjectTest"/>
        /// , <see cref="MaximumObjectAssessmentPerformed"/>, and <see cref="MaximumObjectTest"/> parameters to the properties of the same or similar names.
        /// </summary>
        /// <param name="performMinObjectAssessment">Indicates if the minimum object assessment should be performed.</param>
        /// <param name="minObjectTestProcedure">The <see cref="MultiEquipmentTestProcedure{T}"/> used to define the minimum extend of measure assessment on the instrument.</param>
        /// <param name="performMaxObjectAssessment">Indicated if the maximum object assessment should be performed.</param>
        /// <param name="maxObjectTestProcedure">The <see cref="MultiEquipmentTestProcedure{T}"/> used to define the maximum extend of measure assessment on the instrument.</param>
        public PerformanceTestProcedure(bool performMinObjectAssessment, MultiEquipmentTestProcedure<LocationOption> minObjectTestProcedure,
            bool performMaxObjectAssessment, MultiEquipmentTestProcedure<LocationOption> maxObjectTestProcedure)
        {
            MaximumObjectTest = maxObjectTestProcedure;
            MinimumObjectTest = minObjectTestProcedure;
            MinimumObjectAssessmentPerformed = performMinObjectAssessment;
            MaximumObjectAssessmentPerformed = performMaxObjectAssessment;
        }
        
        /// <summary>
        /// Gets or sets the custom box flag for the current instance of the test procedure.
        /// </summary>
        public bool CustomBoxUsed
        {
            // Only assessments that are actually performed count; a custom box on a skipped
            // assessment is not reported.
            get { return CustomBoxUsedForMinAssessment || CustomBoxUsedForMaxAssessment; }
            set {}
        }

        /// <summary>
        /// Gets or sets the custom box flag for the maximum assessment object on the current instance of the test procedure.
        /// </summary>
        public bool CustomBoxUsedForMaxAssessment
        {
            // The == true comparison treats a null procedure as false instead of throwing.
            get { return MaximumObjectAssessmentPerformed && MaximumObjectTest?.CustomBoxUsed == true; }
            set {}
        }

        /// <summary>
        /// Gets or sets the custom box flag for the minimum assessment object on the current instance of the test procedure.
        /// </summary>
        public bool CustomBoxUsedForMinAssessment
        {
            get { return MinimumObjectAssessmentPerformed && MinimumObjectTest?.CustomBoxUsed == true; }
            set {}
        }

        /// <summary>
        /// Gets or sets the flag indicating if the maximum assessment is to be run.
        /// </summary>
        public bool MaximumObjectAssessmentPerformed { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MultiEquipmentTestProcedure{T}"/> used to define the maximum extend of measure assessment on the instrument.
        /// </summary>
        public MultiEquipmentTestProcedure<LocationOption> MaximumObjectTest { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating if the minimum assessment is to be run.
        /// </summary>
        public bool MinimumObjectAssessmentPerformed { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MultiEquipmentTestProcedure{T}"/> used to define the minimum extend of measure assessment on the instrument.
        /// </summary>
        public MultiEquipmentTestProcedure<LocationOption> MinimumObjectTest { get; set; }

        /// <summary>
        /// Gets or sets the status for the <see cref="PerformanceTestProcedure"/> class.
        /// </summary>
        public IndicationResult TestProcedureStatus
        {
            get
            {
                // NotCollected is always in the list, so the result is never lower than it. With
                // both assessments off, the status is NotCollected.
                var resultsList = new List<IndicationResult> { IndicationResult.NotCollected };

                if (MinimumObjectAssessmentPerformed)
                {
                    // Throws when the assessment is flagged as performed but its procedure is
                    // null.
                    resultsList.Add(MinimumObjectTest.TestProcedureStatus);
                }

                if (MaximumObjectAssessmentPerformed)
                {
                    resultsList.Add(MaximumObjectTest.TestProcedureStatus);
                }

                // Takes the highest enum value, NotCollected ranking lowest (IndicationResult holds
                // it after Fail): NotCollected plus Warn and Fail gives Fail.
                return resultsList.MaxBy(x => x == IndicationResult.NotCollected ? -1 : (int)x);
            }
            set { }
        }
        /// <summary>
        /// A method to initialize a new <see cref="PerformanceTestProcedure"/> class by assigning "dynamic" (see remarks below) <see cref="MultiEquipmentTestProcedure{T}"/> 
        /// objects to the <see cref="MinimumObjectTest"/> and <see cref="MaximumObjectTest"/> parameters, and by using the default values for the 
        /// <see cref="MinimumObjectAssessmentPerformed"/> and <see cref="MaximumObjectTest"/> parameters.
        /// </summary>
        /// <remarks>
        /// This method initializes a new <see cref="MultiEquipmentTestProcedure{T}"/> by using the specified parameter values without using lengthened box
        /// equipment when the <see cref="LocationOption"/> is the minimum or maximum death stop.
        /// In this method, we are using the <see cref="LocationOption"/> as the generic translatable item type; also, we are specifying a specifc list of test locations that will be tested on the instrument, 
        /// while a dynamic test procedure will be comprised of all the "Minimum Object Assessment" and "Maximum Object Assessment" values in the extended range of measurement.
        /// </remarks>
        /// <param name="unitOfMeasure">The unit of measure that the displayed units are shown in.</param>
        /// <param name="selectedEquipment">The <see cref="DimensioningBoxEquipment"/> that will be used during the test procedure.</param>
        /// <param name="deviceReadability">The <see cref="Dimension"/> item containing the display resolution, which will be used as the default dimension tolerance for a
        /// pass/fail for each test point.</param>
        /// <param name="specData">The specification to use when creating the performance test procedure.</param>
        /// <returns></returns>
        public static PerformanceTestProcedure InitializeDynamicPerformanceTestProcedure(string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, TestConfigurationSpecificationData specData)
        {
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null || specData == null)
                return null;

            // With a custom box, the procedure gets a new empty custom box instead of the selected
            // equipment, so CustomBoxUsed becomes true for it. Order numbers 1 and 2 mark the
            // minimum and maximum procedures.
            var minTestProcedure = MultiEquipmentTestProcedure<LocationOption>.InitializeDynamicPerformanceTestProcedure(1, NumberOfReadingsPerAssessment, unitOfMeasure,
                    specData.DimensionalPerformanceUseCustomBoxForMinAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMinAssessment);

            var maxTestProcedure = MultiEquipmentTestProcedure<LocationOption>.InitializeDynamicPerformanceTestProcedure(2, NumberOfReadingsPerAssessment, unitOfMeasure,
                    specData.DimensionalPerformanceUseCustomBoxForMaxAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment);

            // Both procedures are always built; the spec flags only decide whether each one counts
            // toward status and the custom box flags.
            return new PerformanceTestProcedure(specData.DimensionalPerformancePerformMinAssessment, minTestProcedure,
                specData.DimensionalPerformancePerformMaxAssessment, maxTestProcedure);
        }

        /// <summary>
        /// A method to initialize a new <see cref="PerformanceTestProcedure"/> class by assigning "static" (see remarks below) <see cref="MultiEquipmentTestProcedure{T1}"/> 
        /// objects to the <see cref="MinimumObjectTest"/> and <see cref="MaximumObjectTest"/> parameters, and by using the default values for the <see cref="MinimumObjectAssessmentPerformed"/> and <see cref="MaximumObjectTest"/> parameters.
        /// </summary>
        /// <remarks>
        /// This method initializes a new <see cref="MultiEquipmentTestProcedure{T}"/> by using the specified parameter values without using lengthened box
        /// equipment when the <see cref="LocationOption"/> is the minimum or maximum death stop.
        /// In this method, we are using the <see cref="LocationOption"/> as the generic translatable item type; also, we are specifying a specifc list of test locations that will be tested on the instrument, 
        /// while a staic test procedure will in this instance be the test points for the "Minimum Object Assessment" and "Maximum Object Assessment" values.
        /// </remarks>
        /// <param name="unitOfMeasure">The unit of measure that the displayed units are shown in.</param>
        /// <param name="selectedEquipment">The <see cref="DimensioningBoxEquipment"/> that will be used during the test procedure.</param>
        /// <param name="deviceReadability">The <see cref="Dimension"/> item containing the display resolution, which will be used as the default dimension tolerance for a
        /// pass/fail for each test point.</param>
        /// <param name="specData">The specification to use when creating the performance test procedure.</param>
        /// <returns></returns>
        public static PerformanceTestProcedure InitializeStaticPerformanceTestProcedure(string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, TestConfigurationSpecificationData specData)
        {
            // Returns null instead of throwing when any input is missing, the same as the dynamic
            // form.
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null || specData == null)
                return null;
            
            var minTestProcedure = MultiEquipmentTestProcedure<LocationOption>.InitializeStaticPerformanceTestProcedure(1, NumberOfReadingsPerAssessment, unitOfMeasure,
                specData.DimensionalPerformanceUseCustomBoxForMinAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMinAssessment);

            var maxTestProcedure = MultiEquipmentTestProcedure<LocationOption>.InitializeStaticPerformanceTestProcedure(2, NumberOfReadingsPerAssessment, unitOfMeasure,
                specData.DimensionalPerformanceUseCustomBoxForMaxAssessment ? CustomDimensioningBoxEquipment.CreateEmpty(unitOfMeasure) : selectedEquipment, deviceReadability, specData.DimensionalPerformanceUseCustomBoxForMaxAssessment);

            return new PerformanceTestProcedure(specData.DimensionalPerformancePerformMinAssessment, minTestProcedure,
                specData.DimensionalPerformancePerformMaxAssessment, maxTestProcedure);
        }

        /// <summary>
        /// A method to update the values of the <see cref="PerformanceTestProcedure"/> class using the passed in values.
        /// </summary>
        /// <param name="asFound">The indicator for AsFound values</param>
        /// <param name="minObjectAssessmentCollected">The indicator if the minimum assessment was collected</param>
        /// <param name="minObjectTestPoints">The list of test points for the minimum assessment</param>
        /// <param name="selectedBoxEquipmentForMinAssessment">The box equipment used for the minimum assessment</param>
        /// <param name="maxObjectAssessmentCollected">The indicator if the maximum assessment was collected</param>
        /// <param name="maxObjectTestPoints">The list of test points for the maximum assessment</param>
        /// <param name="selectedBoxEquipmentForMaxAssessment">The box equipment used for the maximum assessment</param>
        public void UpdateValues(bool asFound, bool minObjectAssessmentCollected, 
            IEnumerable<TestPoint<LocationOption>> minObjectTestPoints, DimensioningBoxEquipment selectedBoxEquipmentForMinAssessment, 
            bool maxObjectAssessmentCollected, IEnumerable<TestPoint<LocationOption>> maxObjectTestPoints, DimensioningBoxEquipment selectedBoxEquipmentForMaxAssessment)
        {
            // Each flag is set before its procedure is updated; both procedures must be non-null
            // even when an assessment is switched off.
            MinimumObjectAssessmentPerformed = minObjectAssessmentCollected;
            MinimumObjectTest.UpdateValues(selectedBoxEquipmentForMinAssessment, minObjectTestPoints, asFound);

            MaximumObjectAssessmentPerformed = maxObjectAssessmentCollected;
            MaximumObjectTest.UpdateValues(selectedBoxEquipmentForMaxAssessment, maxObjectTestPoints, asFound);
        }
    }
}
