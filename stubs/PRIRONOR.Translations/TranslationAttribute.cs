// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;

namespace PRIRONOR.Translations
{
    /// <summary>Names the area (module) and the screen whose translation texts a class holds.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TranslationAttribute : Attribute
    {
        public TranslationAttribute(string area, string screen)
        {
            Area = area;
            Screen = screen;
        }

        public string Area { get; }

        public string Screen { get; }
    }
}
