/*
 * A source exposes translations as a string-to-string dictionary. The provider sets and returns
 * the current source.
 */
using System.Collections.Generic;

namespace NorreRo.Core
{
    public interface ITranslationsSource
    {
        IDictionary<string, string> Translations { get; }
    }

    public interface ITranslationsSourceProvider
    {
        void Set(ITranslationsSource context);
        ITranslationsSource Get();
    }
}
