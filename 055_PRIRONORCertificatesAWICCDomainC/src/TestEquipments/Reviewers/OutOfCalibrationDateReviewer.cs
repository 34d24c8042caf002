/*
 * Reviews a weight set candidate against today's date from the machine time provider and warns
 * when calibration is due or overdue.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Reviewers.Opinions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Reviewers;

public sealed class OutOfCalibrationDateReviewer : Reviewer<WeightSetCandidate>
{
    private readonly IMachineTimeProvider _machineTimeProvider;

    public OutOfCalibrationDateReviewer(IMachineTimeProvider machineTimeProvider)
    {
        _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
    }

    public override Opinion? ExpressOpinion(WeightSetCandidate? context)
    {
        if (context is null) throw new ArgumentNullException(nameof(context));
        // TimeSpan.Days counts whole days. Due in 3 days gives 3 and no opinion, due today gives 0
        // and a warning with 0 days, and due 5 days ago gives -5 and a warning with 5.
        var days = (context.CalibrationDueDate - _machineTimeProvider.GetTodayDate()).Days;
        return days>0 ? null : new OutOfCalibrationDateOpinion(-days);
    }
}
