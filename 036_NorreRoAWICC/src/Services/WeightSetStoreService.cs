/*
 * Keeps the store-for-next-certificate choice as a flag on the AWICC workflow state. The state is
 * fetched again through the workflow state hook on every call. Storing sets the flag to true and
 * clearing sets it to false.
 */
using NorreRo.AWICC.Workflow;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Collections.Generic;

namespace NorreRo.AWICC.Services
{
    public class WeightSetStoreService : IWeightSetStoreService
    {
        private readonly IWorkflowStateHook _workflowStateHook;

        public WeightSetStoreService(IWorkflowStateHook workflowStateHook)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public void StoreForNextCertificate(IReadOnlyCollection<WeightSetDto> weightSets, bool useCmv)
        {
            _workflowStateHook.GetState<AwiccWorkflowState>().StoreWeightSetsForNextCertificate = true;
        }

        public void ClearStoreForNextCertificate()
        {
            _workflowStateHook.GetState<AwiccWorkflowState>().StoreWeightSetsForNextCertificate = false;
        }

        /// <summary>
        /// Returns the flag as it was last set on the current workflow state, or that state's
        /// initial value if it was never set.
        /// </summary>
        public bool GetStoreForNextCertificate()
        {
            return _workflowStateHook.GetState<AwiccWorkflowState>().StoreWeightSetsForNextCertificate;
        }
    }
}
