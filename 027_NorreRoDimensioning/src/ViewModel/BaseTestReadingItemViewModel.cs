/*
 * Abstract base for a reading row that tracks focus and forwards error and message updates to the
 * parent view model captured at construction. Gaining focus raises GotFocus so the owning
 * procedure can react.
 */
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class BaseTestReadingItemViewModel : BaseValidatingViewModel
    {
        public delegate void GotFocusHandler(BaseTestReadingItemViewModel reading);

        bool isFocused;

        readonly System.Action updateParentErrors;
        readonly System.Action updateParentMessages;

        public event GotFocusHandler GotFocus;

        public bool IsAsLeft { get; private set; }

        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                // GotFocus fires only on a false-to-true change and before the field is updated,
                // so handlers still see IsFocused as false.
                if (IsFocused != value && value)
                {
                    OnGotFocus(this);
                }

                isFocused = value;

                RaisePropertyChanged("IsFocused");
            }
        }

        public int TestPointOrder { get; private set; }

        protected BaseTestReadingItemViewModel(BaseValidatingViewModel parentListener, bool isAsLeft, int testPointOrder)
        {
            IsAsLeft = isAsLeft;
            TestPointOrder = testPointOrder;

            // Binds the delegates to the parentListener instance; a null parentListener throws
            // here.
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
            if (GotFocus != null)
            {
                GotFocus(reading);
            }
        }
    }
}
