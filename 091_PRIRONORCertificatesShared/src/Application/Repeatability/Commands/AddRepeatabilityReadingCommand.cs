using MediatR;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
///     <para>Command to add a new repeatability reading to a test.</para>
/// </summary>
public class AddRepeatabilityReadingCommand : IRequest
{
}
