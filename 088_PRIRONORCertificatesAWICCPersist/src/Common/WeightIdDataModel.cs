namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// Represents article weight set data for the certificate.
    /// </summary>
    public class WeightIdDataModel 
    {
        /// <summary>
        /// Weight Id number.
        /// </summary>
        public string WeightSetNumber { get; set; }

        /// <summary>
        /// Nominal value of the weight.
        /// </summary>
        public NumericDataModel Nominal { get; set; }

        /// <summary>
        /// Weight number among weights.
        /// </summary>
        public int WeightNumber { get; set; }
    }
}
