/*
 * Builds an immutable description of a weighing terminal from its asset number, model and serial
 * number, checking each value when the object is constructed.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData
{
    public class TerminalDataModel
    {
        public string TerminalAssetNumber { get; }

        public string TerminalModel { get; }

        public string TerminalSerialNumber { get; }

        public TerminalDataModel(string terminalAssetNumber, string terminalModel, string terminalSerialNumber)
        {
            // Each value goes through the fluent chain with a limit of 50 before it is stored. The
            // model is checked first, and each check reports the property name rather than the
            // parameter name.
            TerminalModel = terminalModel.RequireArgument(nameof(TerminalModel)).NotLongerThan(50); 
            TerminalAssetNumber = terminalAssetNumber.RequireArgument(nameof(TerminalAssetNumber)).NotLongerThan(50);
            TerminalSerialNumber = terminalSerialNumber.RequireArgument(nameof(TerminalSerialNumber)).NotLongerThan(50);
        }
    }
}
