/*
 * Immutable reply holding the same two flags that SetCoulometerBoardCommand carries.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Queries.GetCoulometerBoard
{
    public record CoulometerBoardResponse(bool GeneratorInterfaceCalibration,bool SkipAsFound);
}
