/*
 * Registers the SQLite storage infrastructure with Castle Windsor. DatabaseManager and
 * SqlLiteCertificateContext are each a single instance exposed under two interfaces, so every
 * component resolving either interface shares it. Assembly scans register model configurators,
 * MediatR notification handlers and type mappers by their base interfaces. Numeric value and test
 * load services are transient and are obtained through Windsor-generated typed factories.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Windsor {
    using Castle.Facilities.TypedFactory;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;

    using MediatR;

    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.Impl;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters.Impl;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure;
    using PRIRONOR.Certificates.Shared.Infrastructure;
    using PRIRONOR.TypeMapping;

    public class RootInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // One singleton serves as both the database manager and the context resolver that the
            // repositories use.
            container.Register(Component.For<IDatabaseManager, IAWICCContextResolver>().ImplementedBy<DatabaseManager>().LifestyleSingleton());
            container.Register(Component.For<ICertificateContext, ISqliteCertificateContext>().ImplementedBy<SqlLiteCertificateContext>().LifestyleSingleton());
            container.Register(Component.For<IUoWManager>().ImplementedBy<WindsorBasedUoWManager>().LifestyleSingleton());
        
            container.Register(Classes.FromThisAssembly().BasedOn<IDbModelConfigurator>().WithServiceBase().LifestyleSingleton());
            // Notification handlers are transient, so each resolution gets a new instance.
            container.Register(Classes.FromThisAssembly().BasedOn(typeof(INotificationHandler<>)).WithServiceBase().LifestyleTransient());
            container.Register(Classes.FromThisAssembly().BasedOn(typeof(ITypeMapper<,>)).WithServiceBase().LifestyleSingleton());
            
            container.Register(Component.For<ITestLoadService>().ImplementedBy<TestLoadService>().LifestyleTransient());
            // AsFactory makes Windsor implement the factory interface. Each CreateService call
            // resolves a new transient TestLoadService, with the call's arguments supplied as
            // inline dependencies.
            container.Register(Component.For<ITestLoadServiceFactory>().AsFactory());

            container.Register(Component.For<INumericValueService>().ImplementedBy<NumericValueService>().LifestyleTransient());
            container.Register(Component.For<INumericValueServiceFactory>().AsFactory());

            // Unlike the two services above, the property service is a single shared instance.
            container.Register(Component.For<IPropertyService>().ImplementedBy<PropertyService>().LifestyleSingleton());
        }
    }
}
