/*
 * Defines electrical component DTOs and a MediatR command that saves the components. The handler
 * maps the command's ElectricalComponentDto to an ElectricalComponentCandidate and builds an
 * ElectricalComponent aggregate from it. It then uses Check to chain the repository's
 * AddOrUpdateAsync onto that result. ValidationStateBuilder.AsUnit reduces the outcome to Unit or
 * an IValidationState.
 */
using MediatR;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using System;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents
{
    /// <summary>
    /// IpcDto, RtcDto and TerminalDto wrap every property in Lockable, while the junction box, load
    /// cell, motor and system control DTOs use plain values.
    /// </summary>
    public class IpcDto
    {
        public Lockable<string> Manufacturer { get; set; }

        public Lockable<string> Model { get; set; }

        public Lockable<string> OperatingSystem { get; set; }

        public Lockable<string> OperationSystemRevision { get; set; }

        public Lockable<string> AppSoftVersion { get; set; }
    }

    public class JunctionBoxDto
    {
        public string Type { get; set; }
    }

    public class LoadcellDto
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string Type { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }
    }

    public class MotorDto
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string VFDManufacturer { get; set; }

        public string VFDModel { get; set; }
    }

    public class RtcDto
    {
        public Lockable<string> Model { get; set; }

        public Lockable<string> Version { get; set; }

        public Lockable<bool> IoExtension { get; set; }

        public Lockable<bool> FimModule { get; set; }

        public Lockable<string> SerialNumber { get; set; }
    }

    /// <summary>
    /// The handler answers this request with Unit on success or an IValidationState describing why
    /// the components were not saved.
    /// </summary>
    public class SetElectricalComponentCommand : IRequest<Result<Unit, IValidationState>>
    {
        public ElectricalComponentDto ElectricalComponents { get; set; }
    }

    public class SetElectricalComponentCommandHandler : IRequestHandler<SetElectricalComponentCommand, Result<Unit, IValidationState>>
    {
        private readonly IElectricalComponentsRepository _electricalComponentsRepository;

        private readonly ITypeMapper<ElectricalComponentDto, ElectricalComponentCandidate> _typeMapper;

        public SetElectricalComponentCommandHandler(IElectricalComponentsRepository electricalComponentsRepository, ITypeMapper<ElectricalComponentDto, ElectricalComponentCandidate> typeMapper)
        {
            // Null dependencies are rejected at construction, so Handle can use both fields
            // without checks.
            _electricalComponentsRepository = electricalComponentsRepository ?? throw new ArgumentNullException(nameof(electricalComponentsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetElectricalComponentCommand request, CancellationToken cancellationToken)
        {
            // A null request throws rather than returning a validation failure.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // The mapped candidate goes to ElectricalComponent.Create, so any failure from
            // building the aggregate is part of the returned result.
            return ValidationStateBuilder.AsUnit(
                ElectricalComponent.Create(_typeMapper.Map(request.ElectricalComponents))
                    .Check(ec => _electricalComponentsRepository.AddOrUpdateAsync(ec, cancellationToken, true, false)));
        }
    }

    public class SystemControlDto
    {
        public string Type { get; set; }
    }

    public class TerminalDto
    {
        public Lockable<string> Manufacturer { get; set; }

        public Lockable<string> Model { get; set; }

        public Lockable<string> SoftwareVersion { get; set; }

        public Lockable<string> SerialNo { get; set; }

        public Lockable<string> AssetNumber { get; set; }
    }
}
