// Stand-in for the client installers of the PRIRONOR.TD.Contracts library (not served by any
// registry). Each one registers, in place of the remote service's client, the in-process stand-in
// server that works over the data folder named by the appSettings key "td:DataFolder".
// The assignments installer registers nothing: the stand-in contract library holds no contract of
// that service.
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Printing;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Windsor
{
    public static class WindsorClientInstallers
    {
        public static IWindsorContainer InstallCounterServiceClient(this IWindsorContainer container) =>
            container.Register(
                Component.For<ICounterManager>().ImplementedBy<CounterServiceStandIn>().LifestyleSingleton(),
                Component.For<ICounterLoggingService>().ImplementedBy<EventLogStandIn>().Named("CounterLoggingService").LifestyleSingleton());

        public static IWindsorContainer InstallValidationTokenServiceClient(this IWindsorContainer container) =>
            container.Register(
                Component.For<IValidationTokenService, IValidationTokenFactory>().ImplementedBy<ValidationTokenStandIn>().LifestyleSingleton(),
                Component.For<IResourceSnapshot<IValidationToken>>().ImplementedBy<ResourceSnapshot<IValidationToken>>().LifestyleSingleton());

        public static IWindsorContainer InstallEventLogClient(this IWindsorContainer container) =>
            container.Register(Component.For<IEventLogService>().ImplementedBy<EventLogStandIn>().Named("EventLogService").LifestyleSingleton());

        public static IWindsorContainer InstallPrintingServiceClient(this IWindsorContainer container) =>
            container.Register(Component.For<IPrintingService>().ImplementedBy<PrintingStandIn>().LifestyleSingleton());

        public static IWindsorContainer InstallDocumentRepositoryServiceClient(this IWindsorContainer container) =>
            container.Register(Component.For<IServiceDocumentRepositoryService>().ImplementedBy<DocumentRepositoryStandIn>().LifestyleSingleton());

        public static IWindsorContainer InstallDirectConnectProxyServiceClient(this IWindsorContainer container) =>
            container.Register(Component.For<IServiceClientFactory<IDirectConnectProxyClient>>().ImplementedBy<DirectConnectProxyClientFactory>().LifestyleSingleton());

        public static IWindsorContainer InstallAssignmentsServiceClient(this IWindsorContainer container) => container;
    }
}
