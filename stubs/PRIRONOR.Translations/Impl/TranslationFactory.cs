// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using Castle.MicroKernel;

namespace PRIRONOR.Translations.Impl
{
    /// <summary>
    /// Resolves a registered translation class from the container (the container fills it when
    /// it is created), else creates and fills one itself.
    /// </summary>
    public class TranslationFactory : ITranslationFactory
    {
        private readonly IKernel _kernel;
        private readonly TranslationStore _store;

        public TranslationFactory(IKernel kernel, TranslationStore store)
        {
            _kernel = kernel ?? throw new ArgumentNullException(nameof(kernel));
            _store = store ?? throw new ArgumentNullException(nameof(store));
        }

        public T CreateTranslation<T>() where T : Translation
        {
            if (_kernel.HasComponent(typeof(T)))
            {
                return _kernel.Resolve<T>();
            }

            var translation = Activator.CreateInstance<T>();
            _store.Fill(translation);
            return translation;
        }
    }

    public class TranslationLocationResolver : ITranslationLocationResolver
    {
        public string ActiveArea { get; private set; }

        public void SetActiveArea(string area)
        {
            ActiveArea = area;
        }
    }
}
