/*
 * Holds a dimensioner's limits: tolerance, object size range, readability, units, conveyor speed
 * and dimensioner type. CreateConfiguration copies them from a service configuration, while
 * CreateEmptyConfiguration fills empty dimensions, empty strings and no speed, and sets IsEmpty.
 * The static/dynamic kind and the translation key are computed from the type text on each read.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
    [Serializable]
    public class DimensioningConfiguration
    {
        public static DimensioningConfiguration CreateConfiguration(DeviceDimensioningConfiguration configuration)
        {
            return new DimensioningConfiguration(configuration.Tolerance, 
                                                 configuration.MinObjectSize, 
                                                 configuration.MaxObjectSize, 
                                                 configuration.Readability,
                                                 configuration.UnitOfMeasure,
                                                 configuration.MaxConveyorSpeed,
                                                 configuration.ConveyorSpeedUnitOfMeasure,
                                                 configuration.Type,
                                                 false);
        }

        public static DimensioningConfiguration CreateEmptyConfiguration()
        {
            return new DimensioningConfiguration(Dimension.CreateEmptyDimension(),
                                                 Dimension.CreateEmptyDimension(),
                                                 Dimension.CreateEmptyDimension(),
                                                 Dimension.CreateEmptyDimension(),
                                                 string.Empty,
                                                 null,
                                                 null,
                                                 string.Empty,
                                                 true);
        }

        /// <summary>
        /// Sets only the dimensioner type; every other value is left at its default.
        /// </summary>
        protected DimensioningConfiguration(string dimensionerType)
        {
            DimensionerType = dimensionerType;
        }
        private DimensioningConfiguration()
        {
        }

        private DimensioningConfiguration(Dimension tolerance, 
            Dimension minObjectSize, 
                                            Dimension maxObjectSize,
                                            Dimension readability, 
            string unitOfMeasure, 
            double? maxConveyorSpeed, 
            string conveyorSpeedUnitOfMeasure, 
            string dimensionerType,
            bool isEmpty)
        {
            Tolerance = tolerance;
            MinObjectSize = minObjectSize;
            MaxObjectSize = maxObjectSize;
            Readability = readability;
            UnitOfMeasure = unitOfMeasure;
            // A null speed stays null; otherwise it is rounded to the decimal count
            // GetFullDecimalCount reports for that same value.
            MaxConveyorSpeed = maxConveyorSpeed?.RoundTo(maxConveyorSpeed.Value.GetFullDecimalCount());
            ConveyorSpeedUnitOfMeasure = conveyorSpeedUnitOfMeasure;
            DimensionerType = dimensionerType;
            IsEmpty = isEmpty;
        }


        public string ConveyorSpeedUnitOfMeasure { get; set; }

        public string DimensionerType { get; set; }
        public GenericTranslatableItem<string> DimensionerTypeTranslation
        {
            get
            {
                // The key is the type with every space removed, so "Static Dimensioner" becomes
                // "StaticDimensioner"; a null type would throw here, and the setter discards any
                // value.
                return GenericTranslatableItem<string>.Create(DimensionerType.Replace(" ",""));
            }
            set { }
        }

        public bool IsEmpty { get; set; }

        public bool IsStaticDimensioner
        {
            get
            {
                // Case-insensitive substring check against the enum name "Static": "static
                // dimensioner" gives true, "Dynamic" gives false, and any type containing "static"
                // anywhere counts as static.
                return DimensionerType.ToUpperInvariant().Contains(StaticDynamicOption.Static.ToString().ToUpperInvariant());
            }
            set
            {

            }
        }

        public double? MaxConveyorSpeed { get; set; }

        public Dimension MaxObjectSize { get; set; }

        public Dimension MinObjectSize { get; set; }

        public Dimension Readability { get; set; }

        public Dimension Tolerance { get; set; }

        public string UnitOfMeasure { get; set; }
    }
}
