/*
 * Describes the measuring limits of a dimensioner (tolerance, object size range, readability,
 * units and conveyor speed) together with its type name. Instances come either from a device's
 * stored configuration or as an empty placeholder flagged IsEmpty, so callers can tell the two
 * apart without checking each dimension. A translation key and a static flag are computed from the
 * type name. Both keep empty setters, so a serializer that needs a setter still writes them while
 * incoming values change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using Dimension = PRIRONOR.Certificates.Common.Models.Dimension;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DimensioningConfiguration
    {
        public DimensioningConfiguration(string dimensionerType)
        {
            this.DimensionerType = dimensionerType;
        }

        public DimensioningConfiguration()
        {
        }

        public DimensioningConfiguration(Dimension tolerance,
                                         Dimension minObjectSize,
                                         Dimension maxObjectSize,
                                         Dimension readability,
                                         string unitOfMeasure,
                                         double? maxConveyorSpeed,
                                         string conveyorSpeedUnitOfMeasure,
                                         string dimensionerType,
                                         bool isEmpty)
        {
            this.Tolerance = tolerance;
            this.MinObjectSize = minObjectSize;
            this.MaxObjectSize = maxObjectSize;
            this.Readability = readability;
            this.UnitOfMeasure = unitOfMeasure;
            // A null speed stays null. Any other value is rounded to the number of decimals that
            // GetFullDecimalCount reports for that same value.
            this.MaxConveyorSpeed = maxConveyorSpeed == null ? maxConveyorSpeed : maxConveyorSpeed.GetValueOrDefault().RoundTo(maxConveyorSpeed.Value.GetFullDecimalCount());
            this.ConveyorSpeedUnitOfMeasure = conveyorSpeedUnitOfMeasure;
            this.DimensionerType = dimensionerType;
            this.IsEmpty = isEmpty;
        }

        public string ConveyorSpeedUnitOfMeasure { get; set; }
        public string DimensionerType { get; set; }
        public GenericTranslatableItem<string> DimensionerTypeTranslation
        {
            get
            {
                // Strips spaces to form the key, so "Static Dimensioner" becomes
                // "StaticDimensioner".
                return GenericTranslatableItem<string>.Create(this.DimensionerType.Replace(" ", string.Empty));
            }
            set
            {
            }

        }

        public bool IsEmpty { get; set; }

        public bool IsStaticDimensioner
        {
            get
            {
                // A case-insensitive substring check for the enum name Static: "static
                // dimensioner" gives true, "Dynamic" gives false and a null type gives false.
                return this.DimensionerType?.ToUpperInvariant().Contains(StaticDynamicOption.Static.ToString().ToUpperInvariant()) ?? false;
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

        public static DimensioningConfiguration CreateConfiguration(DeviceDimensioningConfiguration configuration)
        {
            if (configuration != null)
            {
                // A present device configuration is copied field by field with IsEmpty false, and
                // its Type becomes DimensionerType.
                return new DimensioningConfiguration(configuration.Tolerance, configuration.MinObjectSize, configuration.MaxObjectSize, configuration.Readability, configuration.UnitOfMeasure, configuration.MaxConveyorSpeed, configuration.ConveyorSpeedUnitOfMeasure, configuration.Type, false);
            }
            // A missing configuration yields the empty placeholder instead of null.
            return CreateEmptyConfiguration();
        }
        public static DimensioningConfiguration CreateEmptyConfiguration()
        {
            // Uses empty dimensions and empty strings rather than nulls, with no conveyor speed or
            // speed unit. The empty type makes IsStaticDimensioner false.
            return new DimensioningConfiguration(Dimension.CreateEmptyDimension(), Dimension.CreateEmptyDimension(), Dimension.CreateEmptyDimension(), Dimension.CreateEmptyDimension(), string.Empty, null, null, string.Empty, true);
        }
    }
}
