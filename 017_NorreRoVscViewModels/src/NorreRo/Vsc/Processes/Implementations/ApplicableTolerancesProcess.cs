using System;
using System.Linq;
using NorreRo.AlroLia.LookupFiles;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Processes;

namespace NorreRo.Vsc.Processes.Implementations
{
    /// <summary>
    /// The tolerance multiplier of a load of m intervals from the vehicle scales' tolerance lookup
    /// (LookupFiles/ApplicableTolerances.xml, read once), by certificate type (Classes/@Specification)
    /// and accuracy class; an unbounded band grows by one every Increment intervals past its lower
    /// bound. The acceptance (initial inspection) tolerance is half the maintenance (in-service) one.
    /// </summary>
    internal class ApplicableTolerancesProcess : IApplicableTolerancesProcess
    {
        private readonly Lazy<ApplicableTolerances> _lookup =
            new Lazy<ApplicableTolerances>(() => ApplicableTolerances.LoadFromFile(ApplicableTolerances.XmlFileLocation));

        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification,
            VehicleScaleApplicableToleranceTypes toleranceType, CurrentTest? _test)
        {
            var band = _lookup.Value.Items
                .Where(x => string.Equals(x.Specification, specification.ToString(), StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Class).Where(x => string.Equals(x.Name, className, StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Tolerances).SelectMany(x => x.Multiplier)
                .FirstOrDefault(b => !((b.MinMSpecified && (b.MinInclusive ? b.MinM > m : b.MinM >= m)) ||
                                       (b.MaxMSpecified && (b.MaxInclusive ? b.MaxM < m : b.MaxM <= m))));
            if (band == null)
            {
                throw new InvalidOperationException(string.Format("No tolerance for {0}, class {1} and {2} intervals", specification, className, m));
            }

            var multiplier = band.Unbounded
                ? band.Value + Math.Floor((m - band.MinM - (band.MaxInclusive ? 1 : 0)) / band.Increment)
                : band.Value;
            return toleranceType == VehicleScaleApplicableToleranceTypes.Acceptance ? multiplier / 2 : multiplier;
        }
    }
}
