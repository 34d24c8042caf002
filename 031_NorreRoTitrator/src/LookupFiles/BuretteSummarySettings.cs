/*
 * Allowed-model settings carrying a burette volume and decimal factor.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class BuretteSummarySettings : AllowedModel
    {
        public int Volume { get; set; }

        public decimal Factor { get; set; }
    }
}
