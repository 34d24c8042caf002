// Stand-in for the PRIRONOR.Translations library (not served by any registry): the languages the
// program's language converters name.
namespace PRIRONOR.Translations
{
    public enum Language
    {
        English,
        German,
        Polish,
        Ru,
        Japaneese,

        EN = English
    }
}
