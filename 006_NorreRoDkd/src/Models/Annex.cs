/*
 * Names the annex kinds held in SelectedAnnexes on certificates and specifications.
 */
namespace NorreRo.Dkd.Models
{
    public enum Annex
    {
        MinimumWeight,
        Weights,
        Tolerance
    }
}
