/*
 * StaticTestId identifies a static test by the range it covers and its certificate stage, with
 * equality, hashing and ordering over both; it also equals a bare RangeId when only the range
 * matches, and converts implicitly to that RangeId. TestStatusExtender folds a sequence of test
 * statuses into one overall status.
 */
using System;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.SharedTypes
{
    public struct StaticTestId : IEquatable<StaticTestId>, IEquatable<RangeId>, IComparable<StaticTestId>
    {
        /// <summary>
        /// Built from RangeId.Empty and stage 0, so it skips the range checks in RangeId's
        /// constructor.
        /// </summary>
        public static readonly StaticTestId Empty = new StaticTestId(RangeId.Empty,0);

        public StaticTestId(RangeId rangeId, CertificateStage stage)
        {
            RangeId = rangeId;
            Stage = stage;
        } 

        public RangeId RangeId { get; }
        public CertificateStage Stage { get; }

        public override string ToString()
        {
            return $"{RangeId}; Stage: {Stage}";
        }

        public bool Equals(StaticTestId other)
        {
            return RangeId.Equals(other.RangeId) && Stage == other.Stage;
        }

        /// <summary>
        /// Stage is ignored, so a StaticTestId of any stage on range (1,2,3) equals that RangeId.
        /// </summary>
        public bool Equals(RangeId other)
        {
            return RangeId.Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (obj is StaticTestId) { var other = (StaticTestId)obj; if (Equals(other)) return true; }
            if (obj is RangeId) { var other = (RangeId)obj; return Equals(other); }
            return false;
        }

        public int CompareTo(StaticTestId other)
        {
            var result = RangeId.LaneNo.CompareTo(other.RangeId.LaneNo);
            if (result == 0) result = RangeId.ConveyorNo.CompareTo(other.RangeId.ConveyorNo);
            if (result == 0) result = RangeId.RangeNo.CompareTo(other.RangeId.RangeNo);
            // Orders by lane, then conveyor, then range, then stage: (1,2,3) sorts before (1,3,1)
            // whatever their stages.
            return result != 0 ? result : Stage.CompareTo(other.Stage);
        }

        public override int GetHashCode()
        {
            return unchecked((RangeId.GetHashCode() * 397) ^ Stage.GetHashCode());
        }

        public static implicit operator RangeId(StaticTestId test)
        {
            return test.RangeId;
        }

        public static bool operator ==(StaticTestId left, StaticTestId right)
        {
            // Static object.Equals boxes both values and calls the Equals(object) override, which
            // compares range and stage.
            return Equals(left,right);
        }

        public static bool operator !=(StaticTestId left, StaticTestId right)
        {
            return !Equals(left, right);
        }

        public static bool operator ==(StaticTestId left, RangeId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(StaticTestId left, RangeId right)
        {
            return !left.Equals(right);
        }

        public static bool operator ==(RangeId left, StaticTestId right)
        {
            return right.Equals(left);
        }

        public static bool operator !=(RangeId left, StaticTestId right)
        {
            return !right.Equals(left);
        }

        public RangeId ToRangeId()
        {
            return (RangeId)this;
        }
    }

    public static class TestStatusExtender
    {
        /// <summary>
        /// Pending anywhere wins and returns at once; otherwise any Done gives Done, else any
        /// Skipped gives Skipped, and an empty sequence gives Pending. For example, [Skipped, Done]
        /// and [Done, Skipped] both give Done.
        /// </summary>
        public static TestStatus AggregateStatus(this System.Collections.Generic.IEnumerable<TestStatus> testStatuses)
        {
            if (testStatuses == null) throw new ArgumentNullException("testStatuses");

            TestStatus result = TestStatus.Pending;
            foreach (var testStatus in testStatuses)
            {
                switch (testStatus)
                {
                    // Returning here stops enumeration, so values after the first Pending are
                    // never checked and cannot reach the exception below.
                    case TestStatus.Pending:
                        return TestStatus.Pending;
                    case TestStatus.Skipped:
                        // Keeps a Done already seen, so Done outranks Skipped in either order.
                        if (result != TestStatus.Done)
                            result = TestStatus.Skipped;
                        break;
                    case TestStatus.Done:
                        result = TestStatus.Done;
                        break;
                    default:
                        // Any value outside the three handled statuses throws, unless a Pending
                        // came earlier.
                        throw new ArgumentOutOfRangeException("testStatuses");
                }

            }

            return result;
        }
    }
}
