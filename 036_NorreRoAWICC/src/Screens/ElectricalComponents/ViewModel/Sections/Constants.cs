/*
 * Maximum field length of 25, a const that is inlined into every caller at compile time.
 */
namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public static class Constants
    {
        public const int FieldMaxLength = 25;
    }
}
