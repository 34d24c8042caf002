/*
 * Converts between spec data and models, preferring a registered hand-written reader or updater
 * and falling back to an async type mapper when the container has none for that exact type pair.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Windsor;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.Common.Infrastructure.SpecData.Facades
{
    public class SpecDataFacade : ISpecDataFacade
    {
        private readonly IWindsorContainer _container;
        private readonly ISpecDataMapperFactory _specDataMapperFactory;
        private readonly ITypeMapperFactory _typeMapperFactory;

        public SpecDataFacade(ISpecDataMapperFactory specDataMapperFactory, ITypeMapperFactory typeMapperFactory, IWindsorContainer container)
        {
            _specDataMapperFactory = specDataMapperFactory ?? throw new ArgumentNullException(nameof(specDataMapperFactory));
            _typeMapperFactory = typeMapperFactory ?? throw new ArgumentNullException(nameof(typeMapperFactory));
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public Task<TRead> Read<TSpecData, TRead>(TSpecData specData, CancellationToken token) where TSpecData : SpecificationData, new()
        {
            // The check is for the closed generic type, so a reader registered for a different
            // spec data or model type does not count; the hand-written path runs synchronously and
            // its result is wrapped in an already finished task.
            if (_container.Kernel.HasComponent(typeof(ISpecDataModelReader<TSpecData, TRead>)))
            {
                return Task.FromResult(_specDataMapperFactory.CreateSpecDataModelReader<TSpecData, TRead>().Read(specData));
            }

            return _typeMapperFactory.CreateAsyncMapper<TSpecData, TRead>().MapAsync(specData, token);
        }


        public Task Update<TSpecData, TWrite>(TSpecData specData, TWrite writeModel, CancellationToken token) where TSpecData : SpecificationData, new()
        {
            // Same choice as in Read, here against updaters; a registered updater runs
            // synchronously and the method hands back an already completed task.
            if (_container.Kernel.HasComponent(typeof(ISpecDataModelUpdater<TSpecData, TWrite>)))
            {
                _specDataMapperFactory.CreateSpecDataModelUpdater<TSpecData, TWrite>().Update(specData, writeModel);
                return Task.CompletedTask;
            }

            // In the fallback the write model is the mapping source and the existing specData is
            // passed in as well, as the target its values go to.
            return _typeMapperFactory.CreateAsyncMapper<TWrite, TSpecData>().MapAsync(writeModel, specData, token);
        }
    }
}
