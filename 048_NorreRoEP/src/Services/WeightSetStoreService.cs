/*
 * Keeps the "store weight sets for the next certificate" choice as a flag on the EP workflow
 * state. Each method fetches that state from the workflow state hook on every call, so all three
 * read or write the same shared flag. The weight sets and CMV value passed to
 * StoreForNextCertificate are not written to the workflow state; only the flag is set.
 */
using System;
using System.Collections.Generic;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using NorreRo.EP.Workflow;

namespace NorreRo.EP.Services
{
    public class WeightSetStoreService : IWeightSetStoreService
    {
        private readonly IWorkflowStateHook _workflowStateHook;

        public WeightSetStoreService(IWorkflowStateHook workflowStateHook)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        /// <summary>
        /// Only the flag is set to true; the weight sets and useCmv are not written to the workflow
        /// state.
        /// </summary>
        public void StoreForNextCertificate(IReadOnlyCollection<WeightSetDto> weightSets, bool useCmv)
        {
            _workflowStateHook.GetState<EpWorkflowState>().StoreWeightSetsForNextCertificate = true;
        }

        /// <summary>
        /// Sets the flag back to false, so GetStoreForNextCertificate reports false until the next
        /// store call.
        /// </summary>
        public void ClearStoreForNextCertificate()
        {
            _workflowStateHook.GetState<EpWorkflowState>().StoreWeightSetsForNextCertificate = false;
        }

        public bool GetStoreForNextCertificate()
        {
            return _workflowStateHook.GetState<EpWorkflowState>().StoreWeightSetsForNextCertificate;
        }
    }
}
