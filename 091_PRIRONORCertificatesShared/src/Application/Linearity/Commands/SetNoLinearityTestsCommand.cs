/*
 * A MediatR request with no response value, carrying a TestId and an unsigned test count.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public class SetNoLinearityTestsCommand : IRequest
{
    public uint NumberOfTests { get; init; }

    public TestId Id { get; init; }
}
