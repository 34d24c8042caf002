/*
 * Request to change a reading of a static repeatability test, found by test id and reading id, to
 * a new indicated value and order number.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands;

public class ModifyStaticRepeatabilityTestIndicationCommand
    : IRequest
    {
    public StaticTestId TestId { get; set; }

    public Guid Id { get; set; }

    public decimal Indication { get; set; }

    public int OrderNo { get; set; }
    }
