/*
 * Builds the AwiccModel aggregate from the first Certificate row and tests made by the test
 * factory. Events are suppressed while tests and the aggregate are created. The stages come from
 * the DoAsFound flag. Services and tolerances are read as flag enums through the property service.
 * Temperature info is attached only when its stored values are complete. The finally block
 * re-enables events whether building succeeds or throws.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories {
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using JetBrains.Annotations;

    using PRIRONOR.Certificates.AWICC.Domain;
    using PRIRONOR.Certificates.AWICC.Domain.TestsData;
    using PRIRONOR.Certificates.AWICC.Repositories;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
    using PRIRONOR.Certificates.Shared.Domain.AWICC.TemperatureInfoData;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Repositories;
    using PRIRONOR.Certificates.AWICC.SharedTypes;
    using PRIRONOR.ValueMap.EnumConverting;

    [UsedImplicitly]
    public class AwiccRepository : IAwiccRepository {
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;

        private readonly IAWICCContextResolver _ctxResolver;

        private readonly IEnumConverter<TemperatureUnitsOfMeasure> _tempUomConverter;

        private readonly IPropertyService _propertyService;

        private readonly ITestFactory _testFactory;

        private readonly ICertificateIdFactory _certificateIdFactory;

        /// <summary>
        /// Only the context resolver, temperature converter and certificate id factory are
        /// null-checked here. A null argument for any of them throws ArgumentNullException.
        /// </summary>
        public AwiccRepository(IAnyEventDispatcherFactory domainEventDispatcherFactory, [NotNull] IAWICCContextResolver ctxResolver, [NotNull] IEnumConverter<TemperatureUnitsOfMeasure> tempUomConverter, IPropertyService propertyService, ITestFactory testFactory, [NotNull] ICertificateIdFactory certificateIdFactory) {
            this._domainEventDispatcherFactory = domainEventDispatcherFactory;
            this._ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            this._tempUomConverter = tempUomConverter ?? throw new ArgumentNullException(nameof(tempUomConverter));
            this._propertyService = propertyService; 
            this._testFactory = testFactory;
            this._certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
        }

        public async Task<AwiccModel> GetAwiccModel(CancellationToken cancellationToken)
        {
            var container = this._ctxResolver.Get();

            // Only the first certificate row is read. An empty table throws
            // ElementNoFoundInfrastructureException before any dispatcher is created.
            var certDto = container.CertificateSet.FirstOrDefault();

            if (certDto == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            var eventDispatcher = this._domainEventDispatcherFactory.CreateEventDispatcher();

            eventDispatcher.SuppressEvents = true;

            try {
                // AsLeft (the stage always performed) is included; AsFound is added only when the stored flag
                // requests an as-found stage.
                var stages = CertificateStages.AsLeft;

                if (certDto.DoAsFound) {
                    // For example, DoAsFound true gives AsLeft | AsFound, and false leaves AsLeft
                    // alone.
                    stages |= CertificateStages.AsFound;
                }

                // The "SERVICE" and "STOLERANCE" properties are read as flags from the same
                // container. The custom tolerance switch comes from the certificate row.
                var servicesAndTolerances = new AwiccServicesAndTolerances(this._propertyService.ReadFlag<AwiccServices>("SERVICE", container), this._propertyService.ReadFlag<AwiccStandardTolerance>("STOLERANCE", container), certDto.UseCustomTol);

                // The external scale choice derived from the services is passed to the factory.
                // ConfigureAwait(true) resumes on the captured context, where the rest of the
                // build and the finally block run.
                var tests = await this._testFactory.CreateTests(eventDispatcher, servicesAndTolerances.UseExternalScale, cancellationToken).ConfigureAwait(true);
                
                // The certificate id factory's result is unwrapped with .Value straight away.
                // Stages, code, provider and the uncertainty flag are set through the initializer.
                var aggregate = new AwiccModel(this._certificateIdFactory.CreateCertificateId(certDto.CertificateId).Value, tests) {IncludeUncertaintyInUse = certDto.IncUncInUse, CertificateStages = stages, CertificateCode = certDto.CertificateCode, ServiceProvider = certDto.ServiceProvider};

                // Both nullable columns must have values. For example, a coefficient with no
                // on-site range leaves TemperatureInfo unset.
                if (certDto.TempCoeff.HasValue && certDto.TempRangeOnSite.HasValue) {
                    aggregate.TemperatureInfo = new TemperatureInfoModel(certDto.TempCoeff.Value, certDto.TempRangeOnSite.Value, this._tempUomConverter.ConvertToEnum(certDto.TempUom));
                }

                // Services and tolerances are applied after the initializer has set the other
                // properties.
                aggregate.SetServicesAndTolerances(servicesAndTolerances);

                return aggregate;
            }
            finally { 
                eventDispatcher.SuppressEvents = false;
            }
        }
    }
}
