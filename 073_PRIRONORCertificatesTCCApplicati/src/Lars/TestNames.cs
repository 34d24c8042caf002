/*
 * Holds constant test name strings for the DSens, burette drive and coulometer board tests.
 */
namespace PRIRONOR.Certificates.TCC.Application.Lars
{
    public static class TestNames
    {
        public const string DSens = "SANTidSeCePolC";
        public const string BuretteDrive = "SANTidDrCePC";
        public const string CoulometerBoard = "SANTiCouCeGen";
    }
}
