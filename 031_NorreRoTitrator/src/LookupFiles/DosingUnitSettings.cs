/*
 * Allowed-model settings holding a maximum number of dosing units.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class DosingUnitSettings : AllowedModel
    {
        public int MaxNumberOfDosingUnits { get; set; }
    }
}
