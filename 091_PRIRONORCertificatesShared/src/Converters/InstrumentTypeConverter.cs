namespace PRIRONOR.Certificates.Shared.Converters
{
    using System.Collections.Generic;

    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.ValueMap;
    using PRIRONOR.ValueMap.EnumConverting;

    public class InstrumentTypeConverter : MapBasedEnumConverter<InstrumentType>
    {
        public InstrumentTypeConverter()
        {
            // Each listed instrument type maps to a two-letter code. Undefined also gets its own
            // code, "MI", rather than empty text.
            this.SetMap(StringCase.Source, new Dictionary<InstrumentType, string>
            {
                [InstrumentType.Undefined] = "MI",
                [InstrumentType.PowerMeter] = "MR",
                [InstrumentType.PowerSensor] = "SR",
                [InstrumentType.ScaleReadout] = "WC",
                // The instrument types a weighing device model accepts, under their own names.
                [InstrumentType.NTEPClassIII] = nameof(InstrumentType.NTEPClassIII),
                [InstrumentType.OIMLClassIII] = nameof(InstrumentType.OIMLClassIII),
                [InstrumentType.Other] = nameof(InstrumentType.Other)
            });
        }

        /// <summary>
        /// Represents the default static instance of the <see cref="InstrumentTypeConverter"/>.
        /// </summary>
        public static readonly InstrumentTypeConverter Instance = new InstrumentTypeConverter();
    }
}
