namespace PRIRONOR.Certificates.Common.Utils {
    public interface ITranslate {
        /// <summary>
        /// Tries to translate value with the specified key from current screen and language.
        /// In case where translation is not found, the String.Empty will be returned.
        /// NOTE: exceptions are still thrown when null, empty or whitespace keys are passed in.
        /// </summary>
        /// <param name="key">Key to look for translation value.</param>
        /// <returns>Translation value.</returns>
        string TryTranslate(string key);
        /// <summary>
        /// Translate differs from TryTranslate in how a missing key is handled; TryTranslate
        /// returns String.Empty instead.
        /// </summary>
        string Translate(string key);
        /// <summary>
        /// Returns a search result, so callers can tell a missing key apart from an empty
        /// translation.
        /// </summary>
        TranslationValueSearchResult TryFindValue(string key);
        string this[string key] { get; }
    }
}
