/*
 * Registers the certificate import components in a Windsor container. These are the query service
 * and its data reader, the weight-set read service, test loading, per-test-type validators and
 * mappers, the import service, and a certificate cache with its factory. Almost all are
 * singletons. The cache is transient, so each resolve yields a new instance. The weight-sets
 * provider is not constructed by Windsor; a factory method builds it from a repository call when
 * it is first resolved.
 */
using System;
using System.Threading;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.EP.Services.AccImport;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.Mapping;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation;
using PRIRONOR.Certificates.EP.Services.AccImport.Weightsets;
using PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Windsor
{
    public class AccImportServiceInstaller : IWindsorInstaller
    {
        /// <summary>
        ///     Perform Installing of AccImportService module
        /// </summary>
        /// <param name="container">Windsor container</param>
        /// <param name="store">Configuration Store</param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // A null container is rejected before any component is registered.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Linearity has its own validator class, while eccentricity and repeatability share
            // the generic AccTestImportValidator closed over their test type. The non-generic
            // IAccTestsMapper is WindsorAccTestsMapper, which resolves the typed
            // IAccTestsMapper<T> at call time. The three setup-DTO mappers registered here are the
            // ones it can reach, so a new setup DTO type needs its own IAccTestsMapper<T> entry or
            // the resolve fails when mapping runs. UsingFactoryMethod<IWeightSetsModel> requires
            // IWeightSetsModel to implement IWeightSetsProvider.
            container.Register(
                // The importable certificates of the import screen
                Component.For<ICertificateImportQueryService>()
                         .ImplementedBy<AccImportQueryService>()
                         .LifestyleSingleton(),
                Component.For<ICertImportDataReader<CertificateImportSummary>>()
                         .ImplementedBy<EpAccCertImportDataReader>()
                         .LifestyleSingleton(),

                // Weightsets
                Component.For<IServiceDocumentWeightSetReadService>()
                         .ImplementedBy<ServiceDocumentWeightSetReadService>()
                         .LifestyleSingleton(),

                Component.For<IAccTestsLoadService>()
                         .ImplementedBy<AccTestsLoadService>()
                         .LifestyleSingleton(),

                // Validation
                Component.For<IAccTestImportValidator<LinearityLinTest>>()
                         .ImplementedBy<LinearityTestImportValidator>()
                         .LifestyleSingleton(),
                Component.For<IAccTestImportValidator<EccentricityEccTest>>()
                         .ImplementedBy<AccTestImportValidator<EccentricityEccTest>>()
                         .LifestyleSingleton(),
                Component.For<IAccTestImportValidator<RepeatabilityRepTest>>()
                         .ImplementedBy<AccTestImportValidator<RepeatabilityRepTest>>()
                         .LifestyleSingleton(),

                Component.For<IAccTestsMapper>()
                         .ImplementedBy<WindsorAccTestsMapper>()
                         .LifestyleSingleton(),

                Component.For<IAccTestsMapper<EccentricityTestSetupDto>>()
                         .ImplementedBy<EccentricityTestsSetupMapper>()
                         .LifestyleSingleton(),

                Component.For<IAccTestsMapper<LinearityTestSetupDto>>()
                         .ImplementedBy<LinearityTestsSetupMapper>()
                         .LifestyleSingleton(),

                Component.For<IAccTestsMapper<RepeatabilityTestSetupDto>>()
                         .ImplementedBy<RepeatabilityTestSetupMapper>()
                         .LifestyleSingleton(),

                Component.For<IAccImportService>()
                         .ImplementedBy<AccImportService>()
                         .LifestyleSingleton(),

                Component.For<IImportCertificateCacheFactory>()
                         .ImplementedBy<ImportCertificateCacheFactory>()
                         .LifestyleSingleton(),

                Component.For<IImportCertificateCache>()
                         .ImplementedBy<ImportCertificateCacheImpl>()
                         .LifestyleTransient(),

                Component.For<IWeightSetsProvider>()
                         .UsingFactoryMethod<IWeightSetsModel>(
                             k => k.Resolve<ICertificateWeightSetsRepository>()
                                   .GetCertificateWeightSets(CancellationToken.None)
                                   .GetAwaiter()
                                   .GetResult()
                                   .Value));
        }
    }
}
