/*
 * Attaches one AfterChange handler to each of the six tolerance options of a
 * TolerancesToApplyViewModel, and detaches it again, so a caller can react to a change in any
 * option through a single handler. To fully unsubscribe, pass the same delegate instance to the
 * remove method that was given to the add method.
 */
using System;

using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    internal static class TolerancesChangesHandlingExtensions
    {
        #region internal methods

        /// <summary>
        /// Each call adds the handler once per option, so calling this twice with the same handler
        /// makes every change invoke it twice; pair each call with one removal.
        /// </summary>
        internal static void AddTolerancesChangeHandling(this TolerancesToApplyViewModel tolerancesVm, EventHandler<AfterChangeEventArgs> handler)
        {
            tolerancesVm.None.AfterChange += handler;
            tolerancesVm.OimlInitial.AfterChange += handler;
            tolerancesVm.OimlInService.AfterChange += handler;
            tolerancesVm.NistAcceptance.AfterChange += handler;
            tolerancesVm.NistMaintenance.AfterChange += handler;
            tolerancesVm.CustomTolerance.AfterChange += handler;
        }

        /// <summary>
        /// Goes over the same six options as AddTolerancesChangeHandling; keep the two lists
        /// identical or a subscription is left behind.
        /// </summary>
        internal static void RemoveTolerancesChangeHandling(this TolerancesToApplyViewModel tolerancesVm, EventHandler<AfterChangeEventArgs> handler)
        {
            tolerancesVm.None.AfterChange -= handler;
            tolerancesVm.OimlInitial.AfterChange -= handler;
            tolerancesVm.OimlInService.AfterChange -= handler;
            tolerancesVm.NistAcceptance.AfterChange -= handler;
            tolerancesVm.NistMaintenance.AfterChange -= handler;
            tolerancesVm.CustomTolerance.AfterChange -= handler;
        }

        #endregion
    }
}
