/*
 * Estimates the convection contribution for a test load. A weight counts only if its class is
 * listed by the convection-correction service and its effective nominal lies between 10 and 50000
 * inclusive. Each counted weight adds an apparent-mass change; the changes are summed in grams,
 * converted to the device mass unit and divided by √3. GetEffectiveNominal supplies the nominal
 * used both for the range filter and for the change lookup.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Shared.Types;
using WeightSystem = PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums.WeightSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    /// <summary>
    /// Value object holding the result; equality rests only on Value.
    /// </summary>
    public class CorrectionForConvection : ValueObject
    {
        public Numeric Value { get; }

        public CorrectionForConvection(decimal value)
            => Value = Numeric.Create(value);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }

        /// <summary>
        /// For example, weights with effective nominals 5, 20 and 100 in listed classes: the range
        /// filter drops the 5 and the other two each give a change, say 0.0004 g and 0.0002 g,
        /// summing to 0.0006 g. With a gram device unit the result is 0.0006 / 1.732 ≈ 0.000346.
        /// </summary>
        internal static CorrectionForConvection CalculateU8(
            TestLoad testLoad,
            IChangeInApparentMassProcess changeInApparentMass,
            IConvectionCorrection convectionCorrection,
            IAwiccProjectSettings awiccProjectSettings,
            MassUnitOfMeasure deviceMassUnitOfMeasure,
            IWeightConversionService weightConversion)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (changeInApparentMass == null) throw new ArgumentNullException(nameof(changeInApparentMass));
            if (convectionCorrection == null) throw new ArgumentNullException(nameof(convectionCorrection));
            if (awiccProjectSettings == null) throw new ArgumentNullException(nameof(awiccProjectSettings));
            if (deviceMassUnitOfMeasure == null) throw new ArgumentNullException(nameof(deviceMassUnitOfMeasure));
            if (weightConversion == null) throw new ArgumentNullException(nameof(weightConversion));

            var classes = convectionCorrection.GetClassesWithConvectionCorrection();

            // Each weight is paired with its class and effective nominal. A weight from an
            // unlisted class adds nothing, and if no weight passes the filter the sum is zero.
            var modelUV = testLoad
                .Weights
                .Select(x => (x.Class, GetEffectiveNominal(x.WeightSystem, x.NominalInGrams, convectionCorrection)))
                .Where(x =>
                    classes.Contains(x.Item1) &&
                    x.Item2 >= 10m &&
                    x.Item2 <= 50000m)
                // An unset temperature difference setting is no difference: no convection change.
                .Select(x => (double)changeInApparentMass.GetChangeByDifferenceAndMass(
                    (double)awiccProjectSettings.TemperatureDifferenceInKelvin.GetValueOrDefault(),
                    (double)x.Item2
                ))
                .Sum();

            // The sum is in grams. It is converted to the device unit before the √3 division, so
            // the returned value is in the device unit.
            var convectionValMass =
                weightConversion.Convert(
                    (decimal)modelUV,
                    MassUnitOfMeasure.Gram,
                    deviceMassUnitOfMeasure);

            return new CorrectionForConvection(convectionValMass / ((decimal)Math.Sqrt(3d)));
        }

        /// <summary>
        /// Avoirdupois weights are mapped through the convection-correction service to an effective
        /// nominal; weights of any other system keep their gram nominal unchanged.
        /// </summary>
        internal static decimal GetEffectiveNominal(WeightSystem ws, decimal nominalInGrams, IConvectionCorrection cc)
        {
            return ws == WeightSystem.Avoirdupois ? cc.GetCorrection(nominalInGrams) : nominalInGrams;
        }
    }
}
