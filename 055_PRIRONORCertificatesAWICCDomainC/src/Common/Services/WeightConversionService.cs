/*
 * Converts mass values between units by passing them to an injected unit-conversion component,
 * which does the arithmetic. Callers may name units with the domain value-object type or with the
 * device contracts enum. Value-object units are first translated to the enum through a fixed
 * lookup table in a nested static class, so both paths end in the same conversion call. The table
 * pairs eight units by name, and lookups in either direction scan it.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services {
    #region Using

    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    public class WeightConversionService : IWeightConversionService {
        #region Fields

        /// <summary>
        /// Does the numeric conversion. Both Convert overloads end here, and the constructor
        /// rejects null for it.
        /// </summary>
        private IWeightUnitConversion _weightUnitConversion;

        #endregion

        #region Constructors

        public WeightConversionService(IWeightUnitConversion weightUnitConversion) {
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Entry point for domain code: it maps the source and target value-object units to their
        /// enum counterparts, then converts. A unit absent from the lookup table throws before any
        /// conversion happens.
        /// </summary>
        public decimal Convert(decimal value, ValueObjects.MassUnitOfMeasure sourceUnitOfMeasure, ValueObjects.MassUnitOfMeasure targerUnitOFMeasure) {
            MassUnitOfMeasure sourceEnumMassUnitOfMeasure = MassUnitOfMeasureEnumConverter.ConvertUnitOfMeasure(sourceUnitOfMeasure);
            MassUnitOfMeasure targetEnumMassUnitOfMeasure = MassUnitOfMeasureEnumConverter.ConvertUnitOfMeasure(targerUnitOFMeasure);

            // From here on the call matches the enum overload. Value-object Kilogram to Gram
            // therefore behaves exactly as enum Kilogram to Gram.
            return _weightUnitConversion.Convert(value, sourceEnumMassUnitOfMeasure, targetEnumMassUnitOfMeasure);
        }

        /// <summary>
        /// Overload for callers that already hold the enum. The unqualified MassUnitOfMeasure here
        /// is the device contracts enum imported at the top, so the value goes straight through
        /// without a table lookup.
        /// </summary>
        public decimal Convert(decimal value, MassUnitOfMeasure sourceUnitOfMeasure, MassUnitOfMeasure targerUnitOFMeasure) {
            return _weightUnitConversion.Convert(value, sourceUnitOfMeasure, targerUnitOFMeasure);
        }

        #endregion

        /// <summary>
        /// Translates units between the value-object and enum forms by scanning one shared table of
        /// pairs, so adding a unit means adding one pair here. The nested configuration class only
        /// holds a single pair.
        /// </summary>
        private static class MassUnitOfMeasureEnumConverter {
            private class MassEnumConverterConfiguration {
                #region Constructors

                /// <summary>
                /// Stores both sides of one pairing. The two properties are get-only, so a pair
                /// cannot change after the table is built.
                /// </summary>
                public MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure enumUom, ValueObjects.MassUnitOfMeasure valueObjectUom) {
                    ValueObjectUnitOfMeasure = valueObjectUom;
                    EnumMassUnitOfMeasure = enumUom;
                }

                #endregion

                #region Properties

                public ValueObjects.MassUnitOfMeasure ValueObjectUnitOfMeasure { get; }
                public TD.Contracts.Devices.Enums.MassUnitOfMeasure EnumMassUnitOfMeasure { get; }

                #endregion
            }

            #region Properties

            /// <summary>
            /// Built once by the static initializer, with each entry pairing same-named units, for
            /// example enum Ounce with value-object Ounce. Every unit must appear exactly once on
            /// each side for the Single lookups below to succeed.
            /// </summary>
            private static List<MassEnumConverterConfiguration> ConfigurationList { get; } = new List<MassEnumConverterConfiguration>
                                                                                                                                {
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Carat,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Carat),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Gram,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Gram),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Kilogram),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Microgram,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Microgram),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Milligram,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Milligram),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Ounce,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Ounce),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Pound,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Pound),
                                                                                                                                    new MassEnumConverterConfiguration(TD.Contracts.Devices.Enums.MassUnitOfMeasure.Ton,
                                                                                                                                                                                       ValueObjects.MassUnitOfMeasure.Ton)
                                                                                                                                };

            #endregion

            #region Public Methods

            /// <summary>
            /// Value object to enum: Single scans the table and throws InvalidOperationException
            /// when no pair or more than one pair matches. A unit missing from the table therefore
            /// fails here, and matching uses the == operator of the value-object type.
            /// </summary>
            public static TD.Contracts.Devices.Enums.MassUnitOfMeasure ConvertUnitOfMeasure(ValueObjects.MassUnitOfMeasure unitOfMeasureVO) => ConfigurationList.Single(d => d.ValueObjectUnitOfMeasure == unitOfMeasureVO).
                                                                                                                                                                                                              EnumMassUnitOfMeasure;

            /// <summary>
            /// Reverse direction, enum to value object, under the same exactly-one-match rule; enum
            /// Pound returns value-object Pound.
            /// </summary>
            public static ValueObjects.MassUnitOfMeasure ConvertUnitOfMeasure(TD.Contracts.Devices.Enums.MassUnitOfMeasure unitOfMeasureEnum) => ConfigurationList.Single(d => d.EnumMassUnitOfMeasure == unitOfMeasureEnum).
                                                                                                                                                                                    ValueObjectUnitOfMeasure;

            #endregion
        }
    }
}
