/*
 * Condition states Good 0 to Na 3, with NeedsRepair in place of Poor.
 */
namespace PRIRONOR.Certificates.FLV.Models {

    public enum OptionalGeneralState { Good, Acceptable, NeedsRepair, Na }
}
