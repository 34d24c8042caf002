using System;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.DataModels
{
    /// <summary>
    /// A text kept as its translation key; the translated text is resolved for the current language
    /// when needed, and falls back to the key when no translation exists.
    /// </summary>
    [Serializable]
    public class TranslatableItem : ICloneable, IEquatable<TranslatableItem>
    {
        public string TranslationKey { get; set; }

        public string TranslationValue { get; set; }

        public static TranslatableItem Create(string translationKey)
        {
            return new TranslatableItem { TranslationKey = translationKey };
        }

        public string ResolveTranslation(ITranslate translation)
        {
            return TranslationValue = translation?.TryTranslate(TranslationKey) ?? TranslationKey;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public bool Equals(TranslatableItem other)
        {
            return other != null && GetType() == other.GetType()
                   && TranslationKey == other.TranslationKey && TranslationValue == other.TranslationValue;
        }

        public override bool Equals(object obj) => Equals(obj as TranslatableItem);

        public override int GetHashCode() => (TranslationKey ?? string.Empty).GetHashCode();

        public override string ToString() => TranslationValue ?? TranslationKey;
    }

    /// <summary>
    /// A translatable value (an option of an enum, a name, ...) whose translation key is the
    /// value's text.
    /// </summary>
    [Serializable]
    public class GenericTranslatableItem<T> : TranslatableItem
    {
        public T Value { get; set; }

        public static GenericTranslatableItem<T> Create(T value)
        {
            return new GenericTranslatableItem<T> { Value = value, TranslationKey = value?.ToString() };
        }
    }
}
