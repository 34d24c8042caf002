using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.WeighingDeviceDetailsData
{
    /// <summary>
    /// Represents the terminal information of a weighing device.
    /// </summary>
    public class TerminalDataModel
    {
        /// <summary>
        /// Gets the terminal asset number.
        /// </summary>
        /// <value>
        /// The terminal asset number.
        /// </value>
        public string TerminalAssetNumber { get; }

        /// <summary>
        /// Gets the terminal model.
        /// </summary>
        /// <value>
        /// The terminal model.
        /// </value>
        public string TerminalModel { get; }

        /// <summary>
        /// Gets the terminal serial number.
        /// </summary>
        /// <value>
        /// The terminal serial number.
        /// </value>
        public string TerminalSerialNumber { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalDataModel" /> class.
        /// </summary>
        /// <param name="terminalAssetNumber">The terminal asset number.</param>
        /// <param name="terminalModel">The terminal model.</param>
        /// <param name="terminalSerialNumber">The terminal serial number.</param>
        public TerminalDataModel(string terminalAssetNumber, string terminalModel, string terminalSerialNumber)
        {
            // Each value is required and limited to 50 characters; the model is checked first, so
            // it is the first error reported.
            TerminalModel = terminalModel.RequireArgument(nameof(TerminalModel)).NotLongerThan(50);
            TerminalAssetNumber = terminalAssetNumber.RequireArgument(nameof(TerminalAssetNumber)).NotLongerThan(50);
            TerminalSerialNumber = terminalSerialNumber.RequireArgument(nameof(TerminalSerialNumber)).NotLongerThan(50);
        }
    }
}
