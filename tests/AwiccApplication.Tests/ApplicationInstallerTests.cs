using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorTypes;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// AWICC queries run through the mediator that the module's application installer builds.
    /// </summary>
    public class ApplicationInstallerTests
    {
        /// <summary> The stored certificate (056's certificate repository is not in the build yet). </summary>
        private sealed class StoredCertificate : IInterceptor
        {
            private readonly InitialCertificate _certificate;
            public StoredCertificate(InitialCertificate certificate) => _certificate = certificate;
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == nameof(ICertificateRepository.AddOrUpdateAsync)
                    ? Task.FromResult(Result.Success<Unit, IValidationState>(Unit.Value))
                    : Task.FromResult(Result.Success<InitialCertificate, IValidationState>(_certificate));
        }

        /// <summary> Project settings left at their defaults. </summary>
        private sealed class DefaultSettings : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private static InitialCertificate NewCertificate(string automaticWeighingType) =>
            InitialCertificate.Create(new CertificateCandidate
            {
                CertificateId = "C-1",
                CertificateCode = "AWICC",
                DeviceCandidate = new DeviceCandidate
                {
                    Id = 7, AutomaticWeighingType = automaticWeighingType, MassUnitOfMeasure = "Gram",
                    SpeedUnitOfMeasure = "MetersPerMinute", LengthUnitOfMeasure = "Millimeter", DisplayMode = "Normal"
                }
            }, null, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAwiccProjectSettings>(new DefaultSettings())).Value;

        private static IMediator MediatorOver(InitialCertificate certificate)
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(Component.For<IWindsorContainer>().Instance(container));
            container.Install(new MediatRInstaller(), new RootInstaller(), new ApplicationInstaller());
            container.Register(Component.For<ICertificateRepository>().Instance(
                new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ICertificateRepository>(new StoredCertificate(certificate))));

            return container.Resolve<IMediator>();
        }

        [Fact]
        public void A_checkweighers_correction_factors_are_global_and_per_package()
        {
            var types = MediatorOver(NewCertificate("Checkweigher")).Send(new GetCorrectionFactorTypesQuery()).GetAwaiter().GetResult();

            Assert.Equal(new[] { "Global", "Package" }, types);
        }

        [Fact]
        public void Advancing_a_new_certificate_moves_it_to_as_found()
        {
            var certificate = NewCertificate("Catchweigher");

            var result = MediatorOver(certificate).Send(new AdvanceCertificateCommand(Forward: true)).GetAwaiter().GetResult();

            Assert.True(result.IsSuccess);
            Assert.Equal(CertificateStage.AsFound, certificate.Stages.Current);
        }
    }
}
