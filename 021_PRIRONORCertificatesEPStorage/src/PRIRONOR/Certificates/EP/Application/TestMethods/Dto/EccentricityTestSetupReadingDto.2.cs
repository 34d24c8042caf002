using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.TestMethods.Dto
{
    /// <summary>
    /// Dto object for Eccentricity test setup Reading
    /// </summary>
    public class EccentricityTestSetupReadingDto
    {
        ///<summary>
        ///Reading platter location
        ///</summary>
        public int PlatterLoc { get; init; }

        ///<summary>
        ///Reading test value
        ///</summary>
        public Numeric Value { get; init; }

    }
}
