namespace PRIRONOR.Certificates.VSC.Processes
{
    using PRIRONOR.Certificates.VSC.Models;
    
    /// <summary>
    /// Represents a process that determines what tolerance should be applied to a scale.
    /// </summary>
    public interface IApplicableTolerancesProcess
    {
        /// <summary>
        /// Calculates the multiplier used in determining whether a scale is ina maintenance tolerance situation or not.
        /// </summary>
        /// <param name="m">
        /// Value used with calculating the multiplier.
        /// </param>
        /// <param name="className">
        /// Any class names that should be passed in.
        /// </param>
        /// <param name="specification">
        /// The specification that denotes which rules to follow.
        /// </param>
        /// <param name="toleranceType">
        /// The type of tolerance being measured.
        /// </param>
        /// <param name="_test">
        /// The frequency at which a test is performed.
        /// </param>
        /// <returns>
        /// Float representing the multiplier to be used in determining tolerance situations.
        /// </returns>
        double GetMultiplier(
            double m, 
            string className, 
            VehicleScaleCertificateTypes specification, 
            VehicleScaleApplicableToleranceTypes toleranceType, 
            CurrentTest? _test);
    }
}
