/*
 * Converts burette calibration calculation value objects into DTOs, carrying over the three weight
 * points (WeightAt10, WeightAt50, WeightAt100) and, for each point, its systematic and random
 * error records. The public Map returns null for a null source. The private overloads build the
 * nested DTOs and assume their input is not null.
 */
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Mappings
{
    public class BuretteCalibrationCalculationsMapper : ITypeMapper<BuretteCalibrationCalculations, BuretteCalibrationCalculationsDto>
    {
        public BuretteCalibrationCalculationsDto Map(BuretteCalibrationCalculations source)
        {
            if (source == null)
            {
                return null;
            }

            return new BuretteCalibrationCalculationsDto(Map(source.WeightAt10), Map(source.WeightAt50), Map(source.WeightAt100));
        }

        /// <summary>
        /// Copies the scalar values as they are and converts only the two error objects.
        /// </summary>
        private static BuretteCalibrationCalculationDto Map(BuretteCalibrationCalculation calculation)
        {
            return new BuretteCalibrationCalculationDto(calculation.WeightAt, calculation.VolumeTested, calculation.DispensedVolume, calculation.MeanNormalized, Map(calculation.SystematicError), Map(calculation.RandomError), calculation.Uncertainty);
        }

        private static BuretteCalibrationCalculationErrorDto Map(BuretteCalibrationCalculationError error)
        {
            return new BuretteCalibrationCalculationErrorDto(error.Error, error.MPE, error.Result);
        }

        /// <summary>
        /// The initial DTO is discarded, so this overload always returns a newly built DTO and
        /// never updates the one passed in.
        /// </summary>
        public BuretteCalibrationCalculationsDto Map(BuretteCalibrationCalculations source, BuretteCalibrationCalculationsDto initial)
        {
            return Map(source);
        }
    }
}
