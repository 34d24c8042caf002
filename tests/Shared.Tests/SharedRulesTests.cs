using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.TypeMapping;
using Xunit;

namespace Shared.Tests
{
    public class SharedRulesTests
    {
        [Fact]
        public void Ids_and_units_outside_their_range_are_refused()
        {
            Assert.True(WeighingRangeId.Create(0).IsFailure);
            Assert.Equal(2, WeighingRangeId.Create(2).Value.RangeNo);

            var testId = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            Assert.True(TestPointId.Create(testId, 0).IsFailure);
            Assert.True(WeightId.Create("WS1", 0m, 1).IsFailure);
            Assert.True(WeightId.Create("", 1m, 1).IsFailure);

            var converter = TemperatureUnitsOfMeasureConverter.Instance;
            Assert.Equal(TemperatureUnitsOfMeasure.Fahrenheit, converter.ConvertToEnum("°F"));
            Assert.False(converter.TryConvertToEnum("°X", out _));
        }

        [Fact]
        public void Weight_selection_matches_a_load_only_when_the_weights_add_up()
        {
            var set = new WeightSetDto
            {
                Type = WeightSetType.OIML,
                WeightSystem = WeightSystem.Metric,
                WeightSetNumber = "WS1",
                IsPrimary = true,
                Items = new[] { 500m, 200m, 100m, 100m }
                    .Select((g, i) => new WeightSetItemDto { WeightId = WeightId.Create("WS1", g, i + 1).Value, NominalInGrams = g })
                    .ToArray(),
            };
            using var container = CreateContainer();
            var selection = container.Resolve<IWeightSelectionService>();

            var (weights, matched) = selection.SelectWeights(new[] { set }, 800m, false);
            Assert.True(matched);
            Assert.Equal(800m, weights.Sum(w => w.Nominal));

            Assert.False(selection.SelectWeights(new[] { set }, 850m, false).Item2);
        }

        [Fact]
        public void Installers_resolve_shared_services_with_their_dependencies()
        {
            using var container = CreateContainer();

            Assert.IsType<PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl.WeightSelectionService>(container.Resolve<IWeightSelectionService>());
            Assert.NotNull(container.Resolve<PRIRONOR.Certificates.Shared.Repositories.ICertificateIdStorage>());
        }

        [Fact]
        public async Task A_stored_model_is_read_back_after_an_empty_read()
        {
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N") + ".json"));
            var resolver = new JsonModelStorageResolver<Box>(new FileContext(file));
            try
            {
                Assert.Null(await resolver.TryGet(CancellationToken.None));
                await resolver.Set(new Box { Text = "A" }, CancellationToken.None);
                Assert.Equal("A", (await resolver.TryGet(CancellationToken.None))?.Text);
            }
            finally
            {
                File.Delete(file.FullName);
            }
        }

        [Fact]
        public async Task A_domain_update_reaches_the_registered_certificate_storage()
        {
            var storage = new BoxStorage(new MemoryResolverFactory(), new StorageRegistry(), new BoxMapper());
            await storage.RegisterStorage("C-1", "CODE", CancellationToken.None);

            await storage.UpdateStorage(new Note { Text = "x" }, CancellationToken.None);

            Assert.Equal("x", await storage.GetFromStorage(CancellationToken.None));
        }

        [Fact]
        public async Task A_model_first_loaded_by_an_exists_check_is_still_adjusted()
        {
            var storage = new BoxStorage(new MemoryResolverFactory(), new StorageRegistry(), new BoxMapper());
            await storage.RegisterStorage("C-1", "CODE", CancellationToken.None);
            await storage.UpdateStorage(new Note { Text = "x" }, CancellationToken.None);
            var repository = new NoteRepository(new DataRepository<Box, Note, string>(new MemoryCache(), new BoxMapper(), storage));

            Assert.True((await repository.ExistsAsync(CancellationToken.None)).Value);

            Assert.True((await repository.GetAsync(CancellationToken.None)).Value.Adjusted);
        }

        [Fact]
        public void A_single_basket_under_the_load_is_taken_whole()
        {
            var baskets = new[] { 500m, 600m, 700m }.Select(g => new WeightSetDto { WeightSetNumber = "B" + g, TotalNominalInGrams = g }).ToArray();

            var (chosen, total) = new CombinativeWholeBasketStrategy().FillWholeBaskets(baskets, 650m);

            Assert.Equal(600m, total);
            Assert.Equal("B600", Assert.Single(chosen).WeightSetNumber);
        }

        [Fact]
        public void The_short_ton_is_weighed_in_the_avoirdupois_system()
        {
            Assert.Equal(WeightSystem.Avoirdupois, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Ton_Short.System());
        }

        private static WindsorContainer CreateContainer()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Install(new SharedInstaller(), new WeightSetsInstaller(), new EquipmentInstaller());
            return container;
        }

        public sealed class Box
        {
            public string Text { get; set; }
        }

        public sealed class Note
        {
            public string Text { get; set; }
            public bool Adjusted { get; set; }
        }

        private sealed class NoteRepository : DataRepositoryBase<Box, Note, string>
        {
            public NoteRepository(IDataRepository<Box, Note, string> repository) : base(new Factory(repository))
            {
            }

            protected override Task<Result<Unit, IValidationState>> AdjustDomainModel(Note domainModel, CancellationToken cancellationToken)
            {
                domainModel.Adjusted = true;
                return Task.FromResult(ValidationStateBuilder.Pure());
            }

            private sealed class Factory : IRepositoryFactory<Box, Note, string>
            {
                private readonly IDataRepository<Box, Note, string> _repository;
                public Factory(IDataRepository<Box, Note, string> repository) => _repository = repository;
                public IDataRepository<Box, Note, string> CreateRepository() => _repository;
            }
        }

        private sealed class MemoryCache : IDataRepositoryCache<Note>
        {
            private Note _note;
            public Task AddOrUpdateAsync(Note domainModel, CancellationToken cancellationToken) { _note = domainModel; return Task.CompletedTask; }
            public Task<bool> RemoveAsync(CancellationToken cancellationToken) { _note = null; return Task.FromResult(true); }
            public Task<Result<Unit, IValidationState>> TryAddAsync(Note domainObj, CancellationToken cancellationToken) { _note ??= domainObj; return Task.FromResult(ValidationStateBuilder.Pure()); }
            public Task<Result<Note, IValidationState>> TryGetAsync(CancellationToken cancellationToken) => Task.FromResult(Result.Success<Note, IValidationState>(_note));
        }

        private sealed class FileContext : IFileCertificateContext
        {
            public FileContext(FileInfo file) => CertificateFileInfo = file;
            public FileInfo CertificateFileInfo { get; }
            public string ContextName => "box";
            public string CertificateCode => "CODE";
            public Task SetContext(string contextName, string certificateCode, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = default) => Task.CompletedTask;
            public Task SetContext(string contextName, string certificateCode, string path, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = default) => Task.CompletedTask;
        }

        private sealed class BoxStorage : TemporaryStorageService<Box, Note, string>
        {
            public BoxStorage(IModelStorageResolverFactory factory, IStorageRegistry registry, ITypeMapper mapper) : base(factory, registry, mapper)
            {
            }
        }

        private sealed class MemoryResolverFactory : IModelStorageResolverFactory
        {
            public Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, T model, CancellationToken cancellationToken) =>
                Task.FromResult<IModelStorageResolver<T>>(new MemoryResolver<T> { Model = model, Code = certificateCode });

            public Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, string path, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        private sealed class MemoryResolver<T> : IModelStorageResolver<T>
        {
            public T Model { get; set; }
            public string Code { get; set; }
            public Task<T> TryGet(CancellationToken cancellationToken) => Task.FromResult(Model);
            public Task<T> Get(CancellationToken cancellationToken) => Task.FromResult(Model);
            public Task Set(T model, CancellationToken cancellationToken) { Model = model; return Task.CompletedTask; }
            public Task Delete(CancellationToken cancellationToken) { Model = default; return Task.CompletedTask; }
            public Task<string> GetLocation(CancellationToken cancellationToken) => Task.FromResult("memory");
            public Task<string> GetCertificateCode(CancellationToken cancellationToken) => Task.FromResult(Code);
        }

        private sealed class BoxMapper : ITypeMapper
        {
            public TResult Map<TSource, TResult>(TSource source) =>
                source is string text ? (TResult)(object)new Note { Text = text } : (TResult)(object)((source as Box)?.Text);

            public TResult Map<TSource, TResult>(TSource source, TResult initial)
            {
                ((Box)(object)initial).Text = ((Note)(object)source).Text;
                return initial;
            }
        }
    }
}
