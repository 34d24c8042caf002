/*
 * Computes the reference gross and net weights for a package calibration test, together with the
 * measurement uncertainty. When method selection says a non-AWI control instrument is used, the
 * inputs are first converted from that instrument's unit into the device's mass unit. The gross is
 * rounded to a precision derived from the calculated expanded uncertainty, and the net comes from
 * that rounded gross. Both are then raised to at least the D value of the matching range on the
 * first conveyor. Finally both are rounded again to the same precision.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;
using System;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration
{
    public class PackageCalibrationCalculationService : IPackageCalibrationCalculationService
    {
        private INAWIControlInstrumentSetupRepository _nawiRepository;
        private IMethodSelectionReadModelRepository _methodSelectionRepository;
        private IDeviceSettingsService _deviceSettingsService;
        private ICertificateRepository _certRepository;

        public PackageCalibrationCalculationService(INAWIControlInstrumentSetupRepository nawiRepository, IMethodSelectionReadModelRepository methodSelectionRepository, IDeviceSettingsService deviceSettingsService, ICertificateRepository certRepository)
        {
            _nawiRepository = nawiRepository ?? throw new ArgumentNullException(nameof(nawiRepository));
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _methodSelectionRepository = methodSelectionRepository ??
                                         throw new ArgumentNullException(nameof(methodSelectionRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _certRepository = certRepository;
        }

        /// <summary>
        /// Gives the number of decimal places used when rounding reference weights.
        /// </summary>
        private static int GetReferencePrecision(double accurateMeasurementUncertainty) =>
            GetReferenceWeightMeasurmentPrecision(accurateMeasurementUncertainty);

        /// <summary>
        /// Corrects the nominal value by half the summed difference between test loads and standard
        /// weights. For example, nominal 100, standard weights 50 and 50 and test loads 50.2 and
        /// 50.4 give 100 + (100.6 − 100) / 2 = 100.3.
        /// </summary>
        private static decimal GetReferenceGrossValue(decimal nominalValue, decimal standardWeight1, decimal standardWeight2, decimal testLoad1, decimal testLoad2) => nominalValue + (((testLoad1 + testLoad2) - (standardWeight1 + standardWeight2)) / 2);
        private static decimal GetReferenceNetValue(decimal referenceGrossWeight, decimal tareWeight) => referenceGrossWeight - tareWeight;


        public PackageCalibrationResultReadModel GetPackageCalibrationResults(UncertaintyReferenceMass uncertainty, decimal tareWeight, decimal nominalValue, decimal standardWeight1, decimal standardWeight2, decimal testLoad1, decimal testLoad2)
        {
            if(uncertainty == null) throw new ArgumentNullException(nameof(uncertainty));

            
            decimal referenceGrossWeight;
            decimal referenceNetWeight;

            var testMethods = _methodSelectionRepository.GetTestMethodsReadModelAsync(System.Threading.CancellationToken.None).GetAwaiter().GetResult();
            // The lambda below reassigns the method's own parameters through the closure, so the
            // conversion must finish before the gross is calculated.
            if (testMethods.UseNonAWIControlInstrument)
            {
                //================get test uom===============
                var settings = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult();
                // With CSharpFunctionalExtensions, the lambda runs only if the setup is read and
                // the device unit is created successfully; otherwise the values stay in their
                // original unit.
                _nawiRepository.GetAsync(System.Threading.CancellationToken.None).Bind(nawi => MassUnitOfMeasure.Create(settings.MassUnitOfMeasure).Tap(awiUom =>
                {
                    nominalValue = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUom, nominalValue).Value;
                    standardWeight1 = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUom, standardWeight1).Value;
                    standardWeight2 = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUom, standardWeight2).Value;
                    testLoad1 = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUom, testLoad1).Value;
                    testLoad2 = nawi.WeighingConfiguration.UnitOfMeasure.ConvertTo(awiUom, testLoad2).Value;
                })).GetAwaiter().GetResult();
            }

            
            //rounding
            var accurateMeasurementUncertainty = (double) uncertainty.CalculatedExpandedUncertainty.Value.OriginalValue;
            // Gross is rounded before net is derived, so net inherits the rounded gross.
            referenceGrossWeight =
                new Numeric(
                    GetReferenceGrossValue(nominalValue, standardWeight1, standardWeight2, testLoad1, testLoad2),
                    GetReferencePrecision(accurateMeasurementUncertainty)).RoundedValue;
            referenceNetWeight = GetReferenceNetValue(referenceGrossWeight, tareWeight);

            // Uses the D value of the range on the first conveyor that contains the gross weight.
            // The gross and the net are each raised to D independently, so with D = 0.1 and a net
            // of 0.04 the net becomes 0.1.
            _certRepository.GetAsync(System.Threading.CancellationToken.None).Tap(cert =>
            {
                var d =  cert.Device.Conveyors.First().Ranges.GetValueRange(referenceGrossWeight).D;

                if (d > referenceGrossWeight)
                    referenceGrossWeight = d;

                if (d > referenceNetWeight)
                    referenceNetWeight = d;
            }).GetAwaiter().GetResult();

            
            // Rounds again because the D floor may carry more decimals than the precision. The
            // returned uncertainty is ExpandedUncertainty, while the precision came from
            // CalculatedExpandedUncertainty.
            return new PackageCalibrationResultReadModel(
                    new Numeric(referenceGrossWeight, GetReferencePrecision(accurateMeasurementUncertainty))
                        .RoundedValue,
                    new Numeric(referenceNetWeight, GetReferencePrecision(accurateMeasurementUncertainty))
                        .RoundedValue,
                    uncertainty.ExpandedUncertainty.Value
                    );

        }

        /// <summary>
        /// Precision is |log10(u) − 1| rounded to a whole number, and a non-positive u gives 0. For
        /// example, u = 0.05 gives |−1.301 − 1| = 2.301, which rounds to 2; u = 0.002 gives 3.699,
        /// which rounds to 4.
        /// </summary>
        private static int GetReferenceWeightMeasurmentPrecision(double uncertainty)
        {
            if (uncertainty <= 0) return 0;
            return (int) Math.Round(Math.Abs((Math.Log10((double) uncertainty) - 1)), 0);
        }
    }

    public record PackageCalibrationResultReadModel(decimal ReferenceGrossWeight, decimal ReferenceNetWeight, decimal MeasurementUncertainty);
}
