/*
 * Rebuilds the EP certificate domain model from storage: it requires exactly one storage resolver
 * registered for EpCertificate, loads the stored certificate through that resolver and maps it to
 * EpCertificateModel.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Services
{

    public class EpDomainRestoreService : ICertificateRestoreService<EpCertificateModel>
    {
        private readonly ITypeMapper<EpCertificate, EpCertificateModel> _typeMapper;
        private readonly IStorageRegistry _storageRegistry;

        public EpDomainRestoreService([NotNull] ITypeMapper<EpCertificate, EpCertificateModel> typeMapper, [NotNull] IStorageRegistry storageRegistry)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task<EpCertificateModel> Restore(CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<EpCertificate>();
            // With zero resolvers, or more than one, this requirement fails before anything is
            // loaded, so the choice of First below is never ambiguous.
            resolvers.Count.RequireArgument().EqualTo(1);
            var storageModel = await resolvers.First().Get(cancellationToken).ConfigureAwait(false);
            return _typeMapper.Map(storageModel);
        }
    }
}
