/*
 * Resolves translations of type T from the service locator's container and looks up the key there.
 * A null result falls back to the base lookup, which throws TranslationsNotFoundException because
 * this constructor passes no source dictionary, and an unregistered T becomes
 * MissingTranslationsRegistrationException.
 */
using Castle.MicroKernel;

namespace NorreRo.Core.Common
{
    public class DisplayableException<T> : DisplayableException where T : PRIRONOR.Translations.Translation
    {
        public DisplayableException(string translationKey) : base(translationKey)
        {}

        protected override string GetTranslatedMessage()
        {
            try
            {
                return ((T)MiracalServiceLocator.Bootstrap.Resolve(typeof(T))).GetByKey(TranslationKey) ?? base.GetTranslatedMessage();
            }
            catch (ComponentNotFoundException e)
            {
                throw new Exceptions.MissingTranslationsRegistrationException(typeof(T), e);
            }
        }
    }
}
