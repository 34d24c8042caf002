/*
 * Request to remove the reading with the given id from a static repeatability test.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands;

public class RemoveStaticRepeatabilityTestIndicationCommand
    : IRequest
    {
    public StaticTestId TestId { get; set; }

    public Guid Id { get; set; }
    }
