using System.Resources;

namespace PRIRONOR.UnitsOfMeasure.Resources.Mass
{
    /// <summary>
    /// Names of the mass units per culture, read from MassUnitNames.resx.
    /// </summary>
    internal static class MassUnitNames
    {
        internal static readonly ResourceManager ResourceManager =
            new ResourceManager("PRIRONOR.UnitsOfMeasure.Resources.Mass.MassUnitNames", typeof(MassUnitNames).Assembly);
    }
}
