using System.Resources;

namespace PRIRONOR.UnitsOfMeasure.Resources
{
    /// <summary>
    /// Error texts, read from Errors.resx.
    /// </summary>
    internal static class Errors
    {
        internal static readonly ResourceManager ResourceManager =
            new ResourceManager("PRIRONOR.UnitsOfMeasure.Resources.Errors", typeof(Errors).Assembly);

        internal static string IncorrectUnit => ResourceManager.GetString(nameof(IncorrectUnit));
    }
}
