/*
 * Implements the non-generic test mapper. On each call it resolves the container's
 * IAccTestsMapper<TResult>, delegates the mapping to it, and releases it when done.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Windsor;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Windsor
{
    internal class WindsorAccTestsMapper : IAccTestsMapper
    {
        private readonly IWindsorContainer _container;

        public WindsorAccTestsMapper(IWindsorContainer container)
            => _container = container ?? throw new ArgumentNullException(nameof(container));

        public async Task<IEnumerable<TResult>> MapTests<TResult>(AccTests accTests, CertificateStage stage, IWeightSetsProvider weightSetsProvider, CancellationToken cancellationToken)
        {
            // Resolve throws if no mapper is registered for TResult.
            IAccTestsMapper<TResult> mapper = _container.Resolve<IAccTestsMapper<TResult>>();
            try
            {
                // ConfigureAwait(true) resumes on the captured context, just as a plain await
                // does.
                return await mapper.MapTests(accTests, stage, weightSetsProvider, cancellationToken)
                                   .ConfigureAwait(continueOnCapturedContext: true);
            }
            finally
            {
                // The finally block releases the mapper even when mapping throws or is cancelled.
                _container.Release(mapper);
            }
        }
    }
}
