/*
 * Defines the translation-area name constant for this module.
 */
namespace NorreRo.CommonUi.Titrators
{
    internal static class Names
    {
        public const string TranslationArea = "CommonTitrator";
    }
}
