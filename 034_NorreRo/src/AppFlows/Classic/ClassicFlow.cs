/*
 * Base for the classic certificate flows, which run inside a WPF window. Construction extends the
 * Windsor container it is given: it adds a sub-resolver over a fresh ContainerProxy, registers
 * that proxy and the current ISFS container as instances, and adds two singleton lazy component
 * loaders. Run raises RegisterSingletons and adds the theme resource dictionary to the root app.
 * It then builds a CertificateWindow whose data context is a MainContext over the initialised
 * language instance, and lets the subclass supply the view model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Installers;
using NorreRo.Core.ViewModels;
using NorreRo.Engine.Modules;
using PRIRONOR.Certificates.Common.Utils;
using IContainer = PRIRONOR.Certificates.Common.IoC.IContainer;

namespace NorreRo.AppFlows.Classic
{
    public abstract class ClassicFlow : IAppFlow
    {
        private const string NorreRo = "NorreRo";
        private readonly IRootAppResourcesManager _resourcesManager;
        private readonly IWindsorContainer _windsorContainer;

        protected ClassicFlow(IRootAppResourcesManager resourcesManager, IWindsorContainer windsorContainer)
        {
            _resourcesManager = resourcesManager;
            _windsorContainer = windsorContainer;
            // Runs inside the base constructor, before any subclass constructor body has assigned
            // its own fields, so it may use only the two fields set just above.
            Install();
        }

        private void Install()
        {
            var mtContainer = new ContainerProxy();
            var mtResolver = new MTContainerResolver(mtContainer);
            _windsorContainer.Kernel.Resolver.AddSubResolver(mtResolver);

            _windsorContainer.Register(
                Component.For<IContainer>().Instance(mtContainer),
                Component.For<ISFS.Core.IContainer>().Instance(ISFS.Core.Container.Current),
                Component.For<ILazyComponentLoader>().ImplementedBy<MTContainerLazyLoader>().LifestyleSingleton(),
                Component.For<ILazyComponentLoader>().ImplementedBy<AutoResolveLazyLoader>().LifestyleSingleton()
            );
        }

        /// <summary>
        /// Called from Run after the window and its MainContext exist; a non-null result becomes
        /// the context's model, and null leaves the model unset.
        /// </summary>
        protected abstract MiraCalBaseViewModel CreateModel(ILanguageInstance langInstance, Window hostWindow);

        public Task<Window> Run(CancellationToken cancellationToken)
        {
            // Raised first, so handlers run before the theme, window and language instance are
            // created.
            FireRegisterSingletons();

            _resourcesManager.AddRootAppResource(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/NorreRo.Core;component/Resources/NorreRoTheme.xaml")
            });



            var certWindow = new CertificateWindow();
            
            // The language instance is initialised with the application name here; a subclass may
            // initialise it again in CreateModel, as the new-certificate flow does with the
            // certificate code.
            var lanInstance = CreateAndInitLanguage();
            var mainContext = new MainContext(lanInstance);
            certWindow.DataContext = mainContext;

            var model = CreateModel(lanInstance, certWindow);
            if (model != null)
                mainContext.Model = model;

            // The window is returned built but not shown, inside an already completed task.
            return Task.FromResult((Window) certWindow);
        }

        public event EventHandler<EventArgs> RegisterSingletons;

        private ILanguageInstance CreateAndInitLanguage()
        {
            var langInstance = Proxy.Current.Get<ILanguageInstance>();
            langInstance.Initialize(NorreRo);
            return langInstance;
        }

        protected void FireRegisterSingletons()
        {
            RegisterSingletons?.Invoke(this, EventArgs.Empty);
        }
    }
}
