// Stand-in for the PRIRONOR.LARS.Contracts library, not served by any registry: the enum codes a titrator
// calibration test order carries, with the members the program writes. Codes the tree shows are given: a blank
// order's status is 0 and a relative unit (percent) is 9, as the burette calibration order writes them; the other
// codes are this stand-in's own.
namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    /// <summary> The status of an order, a test or a connection (the file's EAquariusStatus). </summary>
    public enum LarsStatus
    {
        aNoTestSelected = 0
    }

    /// <summary> The unit of a value in an order (the file's ECommonUnit). </summary>
    public enum LarsCommonUnit
    {
        aPercent = 9,
        aMillimetre,
        aDegrees_Celsius,
        aCentigrade = aDegrees_Celsius
    }

    /// <summary> The current a coulometer generator board is calibrated at, in the order the calibration runs them. </summary>
    public enum LarsCoulGeneratorCurrent
    {
        aZero,
        aMinus,
        aPlus,
        aGalvanostatic_C1,
        aGalvanostatic_C2,
        aGalvanostatic_C3
    }

    /// <summary> How a sensor input is polarized while it is calibrated. </summary>
    public enum LarsSensorPolarizationMode
    {
        aStatic_U
    }
}
