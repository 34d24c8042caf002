using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The additional equipment a technician may pick for an AWICC certificate.
    /// </summary>
    public class AdditionalEquipmentTests
    {
        /// <summary> Every equipment type is allowed by the equipment registry. </summary>
        private sealed class AnyEquipment : IEquipmentService
        {
            public Task<Result<ReadOnlyCollection<EquipmentType>, IValidationState>> GetAllAllowedEquipmentTypes(Func<EquipmentType, bool> func) =>
                Task.FromResult(Result.Success<ReadOnlyCollection<EquipmentType>, IValidationState>(Enum.GetValues<EquipmentType>().Distinct().Where(func).ToList().AsReadOnly()));
            public Result<ReadOnlyCollection<EquipmentDto>, IValidationState> GetAllAllowedEquipment() => throw new NotSupportedException();
        }

        [Fact]
        public void Only_an_ambient_thermometer_and_a_tachometer_are_offered_and_both_may_be_picked()
        {
            var container = ApplicationHost.Container(new IRegistration[] { Component.For<IEquipmentService>().Instance(new AnyEquipment()) });

            var config = container.Resolve<IMediator>().Send(new GetEquipmentConfigurationQuery()).GetAwaiter().GetResult().Value;

            Assert.Equal(new[] { EquipmentType.AmbientThermometer, EquipmentType.Tachometer }.OrderBy(t => t), config.AllowedTypes.OrderBy(t => t));
            Assert.True(config.IsMultiSelection);
        }
    }
}
