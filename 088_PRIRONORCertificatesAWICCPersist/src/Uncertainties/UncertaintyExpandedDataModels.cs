/*
 * Holds the two forms of an expanded uncertainty: the calculated value with its expansion factor,
 * and the value as reported with a number of decimals.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    [Serializable]
    public sealed class UncertaintyCalculatedExpandedDataModel
    {
        public NumericDataModel? Value { get; set; }

        public NumericDataModel? ExpansionFactor { get; set; }
    }

    /// <summary>
    /// The reported form, which stores its value together with the decimals it is given to.
    /// </summary>
    [Serializable]
    public sealed class UncertaintyExpandedDataModel
    {
        public NumericDataModel? Value { get; set; }

        /// <summary>
        /// Number of decimal places the reported value uses.
        /// </summary>
        public int Decimals { get; set; }
    }
}
