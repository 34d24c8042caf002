using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// A package calibration's reference weights put their weight set in use on the stored test equipment.
    /// </summary>
    public class TestLoadWeightSetUseTests
    {
        /// <summary> The stored test equipment, if any, and how often it was saved. </summary>
        private sealed class Equipment : IInterceptor
        {
            public TestEquipment Stored;
            public int Saves;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(ITestEquipmentRepository.AddOrUpdateAsync)) Saves++;
                invocation.ReturnValue = invocation.Method.Name == nameof(ITestEquipmentRepository.GetAsync)
                    ? Task.FromResult(Result.Success<TestEquipment, IValidationState>(Stored))
                    : Task.FromResult(Result.Success<Unit, IValidationState>(Unit.Value));
            }
        }

        private static Equipment Publish(TestEquipment stored)
        {
            var equipment = new Equipment { Stored = stored };
            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<ITestEquipmentRepository>(equipment) });

            var load = AwiccTestLoad.Create(RangedNumeric.Create(500m, null, null, null), new[] { WeightId.Create("A", 500m, 1).Value });
            container.Resolve<IMediator>().Publish(new TestLoadSetOnPackageCalibrationEvent(load)).GetAwaiter().GetResult();
            return equipment;
        }

        [Fact]
        public void The_weight_set_is_saved_in_use_and_no_stored_equipment_is_skipped()
        {
            var stored = TestEquipment.Create(new TestEquipmentCandidate
            {
                Id = 1,
                WeightSetsEquipment = new WeightSetsEquipmentCandidate { WeightSets = new[] { new WeightSetCandidate { Number = "A", Type = "OIML", Class = "F1", WeightSystem = "Metric" } } }
            }).Value;

            var equipment = Publish(stored);
            Assert.Equal(1, equipment.Saves);
            Assert.True(stored.WeightSetsEquipment.WeightSets.Single().InUse);

            Assert.Equal(0, Publish(null).Saves);
        }
    }
}
