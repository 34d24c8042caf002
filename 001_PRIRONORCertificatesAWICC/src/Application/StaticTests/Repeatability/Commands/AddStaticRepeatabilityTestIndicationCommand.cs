/*
 * Request to add one repeatability reading, with its own id, indicated value and order number, to
 * a static test.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands;

public class AddStaticRepeatabilityTestIndicationCommand
    : IRequest
    {
    public StaticTestId TestId { get; set; }

    public Guid Id { get; set; }

    public decimal Indication { get; set; }

    public int OrderNo { get; set; }
    }
