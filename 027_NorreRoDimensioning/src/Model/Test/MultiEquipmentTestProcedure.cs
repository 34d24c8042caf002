/*
 * Builds and updates a test procedure whose equipment can differ between as-found and as-left
 * runs, and records the as-left box separately. Two factories produce procedures keyed by
 * LocationOption: the dynamic one makes test points for every non-default location, and the static
 * one makes points with the default key only. Both take display formats from the device
 * readability and seed every axis with the equipment's nominal dimension, or with no value when a
 * custom box is used. Both also pass the readability as tolerance. UpdateValues defers to the base
 * class, then decides whether to replace the as-left equipment.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;

    [Serializable]
    public class MultiEquipmentTestProcedure<T> : TestProcedure<T> where T : struct, IComparable, IConvertible, IFormattable
    {
        private MultiEquipmentTestProcedure(int procedureOrderNumber, IEnumerable<TestPoint<T>> testPoints, DimensioningBoxEquipment selectedEquipment, FormatableDimension tolerance)
            : base(procedureOrderNumber, testPoints, selectedEquipment, tolerance)
        {
        }

        private MultiEquipmentTestProcedure()
        {
        }

        public DimensioningBoxEquipment AsLeftEquipment { get; set; }

        /// <summary>
        /// Follows the runtime type of SelectedEquipment, and assignments are ignored.
        /// </summary>
        public bool CustomBoxUsed
        {
            get
            {
                return this.SelectedEquipment is CustomDimensioningBoxEquipment;
            }

            set { }
        }

        public override void UpdateValues(DimensioningBoxEquipment selectedBox, IEnumerable<TestPoint<T>> testPoints, bool asFound)
        {
            base.UpdateValues(selectedBox, testPoints, asFound);
            // The as-left box is replaced on every as-left update. On an as-found update it is
            // replaced only while none is recorded, so a later as-found update keeps the existing
            // as-left box.
            if (this.AsLeftEquipment == null || !asFound)
            {
                AsLeftEquipment = selectedBox;
                // A null selectedBox leaves AsLeftEquipment null and skips rounding.
                AsLeftEquipment?.RoundDimensionsToRemoveFloatingPoint();
            }
        }

        public static MultiEquipmentTestProcedure<LocationOption> InitializeDynamicPerformanceTestProcedure(
            int procedureOrderNumber,
            int numberOfTestPoints,
            string unitOfMeasure,
            DimensioningBoxEquipment selectedEquipment,
            Dimension deviceReadability,
            bool useCustomBox)
        {
            // The default enum value is excluded, and each other LocationOption gets its own test
            // points.
            IEnumerable<LocationOption> locations =
                Enum.GetValues(typeof(LocationOption)).Cast<LocationOption>().Where(x => x != default(LocationOption));
            string heightFormat = deviceReadability.Height.GetFullFormatString();
            string widthFormat = deviceReadability.Width.GetFullFormatString();
            string lengthFormat = deviceReadability.Length.GetFullFormatString();

            List<TestPoint<LocationOption>> testPoints = new List<TestPoint<LocationOption>>();
            foreach (LocationOption location in locations)
            {
                // A custom box gets a null nominal value; otherwise the equipment's dimension in
                // unitOfMeasure is used. Deviation starts at 0 and status at Pass.
                OptionalReading defaultWidth =
                    OptionalReading.InitializeDefaultOptionalReadingForCustomBox(
                        widthFormat,
                        useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Width);

                OptionalReading defaultHeight =
                    OptionalReading.InitializeDefaultOptionalReadingForCustomBox(
                        heightFormat,
                        useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Height);

                OptionalReading defaultLength =
                    OptionalReading.InitializeDefaultOptionalReadingForCustomBox(
                        lengthFormat,
                        useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Length);

                // Every point clones the defaults, so no two points share axis objects. With N
                // non-default locations and numberOfTestPoints 2, the list holds 2N points,
                // numbered 1 and 2 within each location.
                testPoints.AddRange(Enumerable.Range(1, numberOfTestPoints).Select(x => TestPoint<LocationOption>.InitializeDefaultTestPoint(x, location, unitOfMeasure, (ReadingStatus)(defaultWidth.Clone() as OptionalReading), (ReadingStatus)(defaultHeight.Clone() as OptionalReading), (ReadingStatus)(defaultLength.Clone() as OptionalReading))));
            }

            return new MultiEquipmentTestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, FormatableDimension.CreateDimension(heightFormat, deviceReadability.Height, widthFormat, deviceReadability.Width, lengthFormat, deviceReadability.Length));
        }

        public static MultiEquipmentTestProcedure<LocationOption> InitializeStaticPerformanceTestProcedure(
            int procedureOrderNumber,
            int numberOfTestPoints,
            string unitOfMeasure,
            DimensioningBoxEquipment selectedEquipment,
            Dimension deviceReadability,
            bool useCustomBox)
        {
            string heightFormat = deviceReadability.Height.GetFullFormatString();
            string widthFormat = deviceReadability.Width.GetFullFormatString();
            string lengthFormat = deviceReadability.Length.GetFullFormatString();

            // Static points use plain Reading, so their axes carry no ReadingCollected flag.
            var defaultWidth =
                Reading.InitializeDefaultReadingForCustomBox(
                    widthFormat,
                    useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Width);
            var defaultHeight =
                Reading.InitializeDefaultReadingForCustomBox(
                    heightFormat,
                    useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Height);
            var defaultLength =
                Reading.InitializeDefaultReadingForCustomBox(
                    lengthFormat,
                    useCustomBox ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Length);

            // This overload uses default(LocationOption) as every point's name key. Select is
            // deferred, so the clones are made each time the sequence is enumerated.
            IEnumerable<TestPoint<LocationOption>> testPoints =
                Enumerable.Range(1, numberOfTestPoints).Select(x => TestPoint<LocationOption>.InitializeDefaultTestPoint(x, unitOfMeasure, (ReadingStatus)(defaultWidth.Clone() as Reading), (ReadingStatus)(defaultHeight.Clone() as Reading), (ReadingStatus)(defaultLength.Clone() as Reading)));

            return new MultiEquipmentTestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, FormatableDimension.CreateDimension(heightFormat, deviceReadability.Height, widthFormat, deviceReadability.Width, lengthFormat, deviceReadability.Length));
        }
        /// <summary>
        /// Built by the parameterless constructor, and no test points, equipment or tolerance are
        /// set here.
        /// </summary>
        public static MultiEquipmentTestProcedure<T> InitializeEmpty()
        {
            return new MultiEquipmentTestProcedure<T>();
        }
    }
}
