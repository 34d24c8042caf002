/*
 * Holds the reviewers run against a weight set candidate, enumerated as IReviewer. The constructor
 * adds the calibration-date reviewer, so enumeration yields exactly that one reviewer.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Reviewers;

public sealed class WeightSetsSpecDataReviewers : IEnumerable<IReviewer<WeightSetCandidate>>
{
    private readonly OutOfCalibrationDateReviewer _outOfCalibrationDate;
    /// <summary>
    /// The list is kept as the concrete Reviewer type, and its enumerator is exposed as IReviewer
    /// through interface covariance.
    /// </summary>
    private readonly List<Reviewer<WeightSetCandidate>> _reviewers = new();

    public WeightSetsSpecDataReviewers(OutOfCalibrationDateReviewer outOfCalibrationDate)
    {
        _outOfCalibrationDate = outOfCalibrationDate ?? throw new ArgumentNullException(nameof(outOfCalibrationDate));
        _reviewers.Add(_outOfCalibrationDate);
    }

    public IEnumerator<IReviewer<WeightSetCandidate>> GetEnumerator() => _reviewers.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
