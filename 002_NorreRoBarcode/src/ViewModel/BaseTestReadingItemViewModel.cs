/*
 * Abstract base for a single reading item inside a test procedure. It forwards error and message
 * updates to the parent given at construction, and it raises GotFocus when it becomes focused.
 */
using System;
using NorreRo.Core.ViewModels;

namespace NorreRo.Barcode.ViewModel
{
    public abstract class BaseTestReadingItemViewModel : BaseValidatingViewModel
    {      
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private bool isFocused;

        #region Events

        public delegate void GotFocusHandler(BaseTestReadingItemViewModel reading);

        public event GotFocusHandler GotFocus;

        #endregion

        protected BaseTestReadingItemViewModel(BaseValidatingViewModel parentListener, int testPointOrder)
        {
            TestPointOrder = testPointOrder;
            // The method groups are bound to this parentListener instance, so the overrides below
            // always route to that parent. A null parent throws here.
            updateParentErrors = parentListener.UpdateParentErrors;
            updateParentMessages = parentListener.UpdateParentMessages;
        }

        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        protected virtual void OnGotFocus(BaseTestReadingItemViewModel reading)
        {
            GotFocus?.Invoke(reading);
        }

        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                // Fires only on a false-to-true change and before the field is stored, so handlers
                // still read IsFocused as false. PropertyChanged is raised on every set.
                if (IsFocused != value && value)
                    OnGotFocus(this);
                isFocused = value;
                RaisePropertyChanged(nameof(IsFocused));
            }
        }

        public int TestPointOrder { get; private set; }
    }
}
