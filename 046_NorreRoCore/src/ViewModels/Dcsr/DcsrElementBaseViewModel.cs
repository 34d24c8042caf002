/*
 * Gives report element view models fixed, inert answers to the certificate lifecycle hooks.
 * Closing is always allowed, user acceptance is always granted, no changes are ever reported, and
 * the cancel and parent-update hooks do nothing. Subclasses override only what they need; for
 * example, `AreaViewModel` refreshes its messages on parent updates.
 */
using System;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
    [Serializable]
    public abstract class DcsrElementBaseViewModel
        : MiraCalBaseViewModel
    {
        public override void CancelCertificate(object obj)
        {
            
        }

        public override bool CanClose()
        {
            return true;
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }

        public override void UpdateParentErrors()
        {
            
        }

        public override void UpdateParentMessages()
        {
            
        }
        /// <summary>
        /// An empty name, so elements declare no translation set of their own.
        /// </summary>
        public override string TranslationName => "";

        protected override bool HaveChangesBeenMade()
        {
            return false;
        }
        
        protected override void OnCancelCertificate()
        {
            
        }
    }
}
