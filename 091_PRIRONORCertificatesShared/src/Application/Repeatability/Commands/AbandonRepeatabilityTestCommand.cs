/*
 * Non-generic abandon command for repeatability tests, adding nothing to AbandonTestCommand.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public class AbandonRepeatabilityTestCommand : AbandonTestCommand
{
}
