/*
 * Holds the per-certificate data that the AWICC workflow carries: resume flag, memo, a weight-set
 * flag and the outcome of initialization. The InitializationState setter normalizes what callers
 * write. A result that has no errors is always stored as a complete success, whatever flag came
 * with it.
 */
using CSharpFunctionalExtensions;

using NorreRo.AWICC.Workflow.AcknowledgeableValidation;
using NorreRo.Engine.Workflow;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.AWICC.Workflow
{
    using System.Linq;

    public class AwiccWorkflowState : CertificateWorkflowState, IWorkflowInitializationState
    {
        #region Fields

        //IWorkflowInitializationState
        private (IValidationState errors, bool wasCompleteSuccess) _initializationState = (null, true);

        #endregion

        #region Constructors and Destructors

        public AwiccWorkflowState(string certificateId)
            : base(certificateId)
        {
        }

        #endregion
        #region Public Properties

        public bool StoreWeightSetsForNextCertificate { get; set; }

        public bool IsResumed { get; set; }

        public string Memo { get; set; }

        public (IValidationState errors, bool wasCompleteSuccess) InitializationState
        {
            get
            {
                return this._initializationState;
            }
            set
            {
                // The result is null when errors is null or ToErrors returns null, false when
                // there are errors, and true when the list is empty.
                var hasNoErrors = !value.errors?.ToErrors()?.Any();
                // Missing or empty errors count as success. For example, setting (emptyErrors,
                // false) stores (emptyErrors, true), while (twoErrors, false) is kept as given.
                if (hasNoErrors.GetValueOrDefault(true))
                {
                    this._initializationState = (value.errors, true);
                }
                else
                {
                    this._initializationState = value;
                }
            }
        }

        #endregion

        #region Public Methods and Operators
        public AwiccWorkflowState Clone()
        {
            // Only CertificateId, IsResumed and Memo are carried over. The weight-set flag and
            // InitializationState start from their defaults in the copy.
            return new AwiccWorkflowState(this.CertificateId) { IsResumed = this.IsResumed, Memo = this.Memo };
        }

        #endregion
    }
}
