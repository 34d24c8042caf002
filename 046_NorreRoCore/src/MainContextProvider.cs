/*
 * Hands out the translation source. A source assigned through Set wins; otherwise Get builds a
 * shared MainContext on first request, from a language initialized with the norrero folder, and
 * caches it.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using System.Windows.Controls;

namespace NorreRo.Core
{
    public class MainContextProvider : ITranslationsSourceProvider
    {
		private ITranslationsSource _source;
        private ITranslationsSource _generalSource;
        private readonly IDsmUtilitiesWrapper _utilitiesWrapper;
		const string GeneralTranslationsFolder = "norrero";

        public MainContextProvider(IDsmUtilitiesWrapper utilitiesWrapper)
        {
            _utilitiesWrapper = utilitiesWrapper;
        }

        public ITranslationsSource Get()
        {
            if (_source != null)
                return _source;

            if (_generalSource != null)
                return _generalSource;

            var language = new LanguageInstance(_utilitiesWrapper);
            language.Initialize(GeneralTranslationsFolder);
            _generalSource = new MainContext(language);
		    return _generalSource;
        }

	    /// <summary>
	    /// Passing null makes Get fall back to the cached general source.
	    /// </summary>
	    public void Set(ITranslationsSource source)
	    {
		    _source = source;
	    }
    }
}
