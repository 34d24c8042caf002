/*
 * Decides whether another correction factor item may be added at the stage given at construction,
 * and exposes the result through AddEnabled next to RemoveEnabled. EvaluateValidState compares the
 * stage string with the AsLeft and AsFound stage names and counts the items that already hold a
 * value for that stage. Equality and hashing cover the wrapped DTO and both flags, but not the
 * stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State
{
    public class CorrectionFactorActionsState : ValidatableAbstractState<CorrectionFactorDto>, IEquatable<CorrectionFactorActionsState>
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so a stage resolved later elsewhere
        /// does not reach this state.
        /// </summary>
        private string Stage { get; }
        public bool AddEnabled { get; private set; } = true;
        public bool RemoveEnabled { get; private set; } = true;

        public CorrectionFactorActionsState(CorrectionFactorDto obj, string stage) : base(obj)
        {
            Stage = stage;
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // A stage matching neither name, null included, leaves AddEnabled as it was, which is
            // true for a new instance.
            if (Stage == CertificateStage.AsLeft.Name)
            {
                // Only items with an AsLeft value count toward the limit: with 9 filled, adding
                // stays enabled, and with 10 it turns off.
                AddEnabled = CurrentValue.CorrectionFactorListItems
                    .Where(d => d.AsLeftValue.Value.HasValue)
                    .Count() < 10;
            }
            else if(Stage == CertificateStage.AsFound.Name)
            {
                // The same limit of 10, counted over AsFound values instead.
                AddEnabled = CurrentValue.CorrectionFactorListItems
                    .Where(d => d.AsFoundValue.Value.HasValue)
                    .Count() < 10;
            }
            return Task.CompletedTask;
        }

        #region Overrides to base class

        public override bool Equals(object obj)
        {
            return Equals(obj as CorrectionFactorActionsState);
        }

        public bool Equals(CorrectionFactorActionsState other)
        {
            if (other != null)
            {
                if (EqualityComparer<CorrectionFactorDto>.Default.Equals(CurrentValue, other.CurrentValue) &&
                    AddEnabled == other.AddEnabled)
                {
                    return RemoveEnabled == other.RemoveEnabled;
                }
            }
            return false;
        }

        /// <summary>
        /// Multiply-and-add combining over the same three parts that Equals compares, so states
        /// that compare equal also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -2018146026;
            hashCode = hashCode * -1521134295 + EqualityComparer<CorrectionFactorDto>.Default.GetHashCode(CurrentValue);
            hashCode = hashCode * -1521134295 + AddEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + RemoveEnabled.GetHashCode();
            return hashCode;
        }

        #endregion
    }
}
