using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The preventative maintenance checklist: completed on its screen, read back through the type mapper.
    /// </summary>
    public class PreventativeMaintenanceTests
    {
        /// <summary> The checklist kept in memory. </summary>
        private sealed class Checklists : IPreventativeMaintenanceRepository
        {
            public PreventativeMaintenance Stored;
            public Task<Result<Unit, IValidationState>> AddOrUpdateAsync(PreventativeMaintenance entity, CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
            {
                Stored = entity;
                return Task.FromResult(Result.Success<Unit, IValidationState>(Unit.Value));
            }
            public Task<Result<PreventativeMaintenance, IValidationState>> GetAsync(CancellationToken cancellationToken) => Task.FromResult(Result.Success<PreventativeMaintenance, IValidationState>(Stored));
            public Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public Task<Result<Maybe<PreventativeMaintenance>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public Task RemoveAsync(CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public Task<System.DateTimeOffset?> GetTestDateAsync(CancellationToken cancellationToken) => throw new System.NotSupportedException();
        }

        private readonly Checklists _checklists = new();
        private readonly IMediator _mediator;

        public PreventativeMaintenanceTests()
        {
            var container = ApplicationHost.Container(new IRegistration[] { Component.For<IPreventativeMaintenanceRepository>().Instance(_checklists),
                ApplicationHost.Answered<IAwiccSpecDataService>() });
            _mediator = container.Resolve<IMediator>();
        }

        [Fact]
        public void A_completed_checklist_reads_back_its_answers_by_name()
        {
            var completed = _mediator.Send(new CompletePreventativeMaintenanceCommand(new PreventativeMaintenanceDto
            {
                Safety = new SafetyDto { EmergencyStop = "Pass with Adjustments", Controls = "Pass" },
                Recommendations = new RecommendationsDto { CareContract = "Standard care", SystemUpgrade = "Yes", PreventativeMaintenance = "Every 6 months" }
            })).GetAwaiter().GetResult();

            var read = _mediator.Send(new GetPreventativeMaintenanceQuery()).GetAwaiter().GetResult();

            Assert.True(completed.IsSuccess);
            Assert.True(read.IsCompleted);
            Assert.Equal("Pass with Adjustments", read.Safety.EmergencyStop);
            Assert.Null(read.Safety.Interlocks);
            Assert.Equal("Standard care", read.Recommendations.CareContract);
            Assert.Equal("Yes", read.Recommendations.SystemUpgrade);
            Assert.Equal("Every 6 months", read.Recommendations.PreventativeMaintenance);
            Assert.Contains("Standard care", read.CareContractAnswers);
        }
    }
}
