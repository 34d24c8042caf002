namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Windsor {
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;

    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Mapping;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories.Mapping;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories.Mapping.Impl;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// Registers the calibration mappers and every class in the repositories namespace as
    /// singletons.
    /// </summary>
    public class RepositoriesInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The namespace of AwiccDeviceRepository marks the repository namespace. Passing true
            // also includes its sub-namespaces, so the mapping classes are scanned too.
            var nsForTypeRepo = typeof(AwiccDeviceRepository).Namespace;

            container.Register(Component.For<IArticleCalibrationMapper>().ImplementedBy<ArticleCalibrationMapper>().LifestyleSingleton());
            container.Register(Component.For<IElectricComponentsComposer>().ImplementedBy<ElectricComponentsComposer>().LifestyleSingleton());

            // Each scanned class is exposed under its first interface only. A class with several
            // interfaces is resolvable only through that first one.
            // The weight sets repository takes the type mapper deferred: the mapper's profiles need
            // that repository.
            container.Register(Classes.FromThisAssembly().InNamespace(nsForTypeRepo, true).WithServiceFirstInterface().LifestyleSingleton()
                .ConfigureFor<SelectedWeightSetsRepository>(c => c.DependsOn(Dependency.OnValue<ITypeMapper>(new DeferredTypeMapper(container.Kernel)))));
        }
    }
}
