using System.ComponentModel;
using NorreRo.AlroLia.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.AlroLia.Installers
{
    /// <summary>
    /// Tells the specification whether a screen, on moving on, left the certificate unlike the stored
    /// specification: the method screen's certificate and tolerance types, and the test selection's
    /// layout that the stored test points are kept for (eccentricity positions, weighing performance
    /// and repeatability points). Any other screen changes none of it (null).
    /// </summary>
    public class SpecificationChangeComparer : IChangeComparer<INotifyPropertyChanged, AlroLiaSpecificationData>
    {
        public bool? Compare(INotifyPropertyChanged source, AlroLiaSpecificationData target)
        {
            if (source is MethodViewModel method)
            {
                return method.CurrentCertificate.VehicleScaleCertificateType != target.VehicleScaleCertificateType
                       || method.CurrentCertificate.VehicleScaleApplicableOimlToleranceType != target.VehicleScaleApplicableOimlToleranceType;
            }

            if (!(source is TestSelectionViewModel selection))
            {
                return null;
            }

            var certificate = selection.CurrentCertificate;
            var eccentricity = certificate.Eccentricity;
            var changed = certificate.PerformEccentricity != target.PerformEccentricity;
            // The stored points fit only the same platform laid out the same way.
            changed |= certificate.PerformEccentricity && target.PerformEccentricity
                       && (eccentricity.PlatformType != target.TypeOfEccentricityPlatform
                           || eccentricity.NumberOfSections1 != target.NumberOfEccentricitySections1
                           || eccentricity.NumberOfSections2 != target.NumberOfEccentricitySections2
                           || eccentricity.NumberOfSections3 != target.NumberOfEccentricitySections3
                           || eccentricity.UseIndividualLoadCells != target.UseIndividualLoadCells
                           || eccentricity.UseMidSpanPositions != target.UseMidSpanPositions
                           || eccentricity.UseSectionPositions != target.UseSectionPositions);
            changed |= certificate.PerformWeighingPerformance && target.PerformWeighingPerformanceTest
                       && (certificate.WeighingPerformance.IncreasingTestPoints != target.NumberOfWeighingPerformanceTestPoints
                           || certificate.WeighingPerformance.DecreasingTestPoints != target.NumberOfDecreasingWeighingPerformanceTestPoints);
            changed |= certificate.PerformRepeatability && target.PerformRepeatability
                       && certificate.Repeatability.TestPoints != target.NumberOfRepeatabilityTestPoints;
            return changed;
        }
    }
}
