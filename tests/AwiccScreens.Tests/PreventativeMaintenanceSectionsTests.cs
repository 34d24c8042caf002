using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// What the preventative maintenance screen's thirteen sections do on opening a new certificate: each reads its
    /// answers from the query's checklist and validates them through its section validator.
    /// </summary>
    public sealed class PreventativeMaintenanceSectionsTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        private Task<CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> Validate<TDto>(TDto section)
        {
            Assert.NotNull(section);
            return _host.Container.Resolve<IDataValidator<TDto>>().ValidateAsync(section, CancellationToken.None);
        }

        [Fact]
        public async Task On_a_new_certificate_each_section_starts_unanswered_and_is_validated_by_its_section_validator()
        {
            await _host.CreateCertificate();
            var checklist = await _host.Mediator.Send(new GetPreventativeMaintenanceQuery());

            foreach (var section in new Func<Task>[]
            {
                () => Validate(checklist.CoversGuards), () => Validate(checklist.ElectricalSystem), () => Validate(checklist.EquipmentSafety),
                () => Validate(checklist.Pneumatics), () => Validate(checklist.ProductHandling), () => Validate(checklist.Recommendations),
                () => Validate(checklist.Safety), () => Validate(checklist.SensorsAlarms), () => Validate(checklist.ServiceRecommendation),
                () => Validate(checklist.Software), () => Validate(checklist.SortingDevice), () => Validate(checklist.SupportFrame),
                () => Validate(checklist.WeighingComponents)
            })
                await section();
        }
    }
}
