/*
 * Holds a translation key, its translated text and a use flag; it copies itself, converts to a
 * key-only model, and compares by key and flag.
 */
using System;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.DataModels;

namespace NorreRo.Core.ViewModels {
    [Serializable]
    public class TranslatableItemViewModel : BaseViewModel, ICloneable {
        public TranslatableItemViewModel(string translationKey, string translationValue, bool use) {
            TranslationKey = translationKey;
            TranslatedValue = translationValue;
            Use = use;
        }

        public string TranslationKey { get; private set; }
        public string TranslatedValue { get; set; }
        public bool Use { get; set; }

        public object Clone() {
            return new TranslatableItemViewModel(TranslationKey, TranslatedValue, Use);
        }

        public GenericTranslatableItem<string> ToModel() {
            // Only the key goes into the model; the translated value and the use flag are dropped.
            return GenericTranslatableItem<string>.Create(TranslationKey);
        }

        public virtual bool Equals(TranslatableItemViewModel other) {
            // TranslatedValue is ignored, so items differing only in text are equal.
            return ReferenceEquals(this, other) || (other != null && TranslationKey == other.TranslationKey && Use == other.Use);
        }

        public override bool Equals(object obj) {
            return Equals(obj as TranslatableItemViewModel);
        }

        public override int GetHashCode() {
            // Hashes the same two fields Equals compares; a null key counts as 0.
            return (TranslationKey?.GetHashCode() ?? 0) * 397 ^ Use.GetHashCode();
        }
    }
}
