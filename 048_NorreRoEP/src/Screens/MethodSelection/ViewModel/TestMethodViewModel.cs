/*
 * Holds one selectable test method entry. Its identity, loads, type and source are fixed at
 * creation through init-only properties. A group caption follows the translation text: Init
 * subscribes to the caption's AfterChange event and raises a change for Group, so bindings refresh
 * when the text changes. Dispose removes that handler. GroupName must be set before Init runs.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;

namespace NorreRo.EP.Screens.MethodSelection.ViewModel
{
    public class TestMethodViewModel : Engine.ViewModels.ViewModel, ITestMethodViewModel
    {
        /// <summary>
        /// Makes a second Dispose call skip the unsubscribe, though base.Dispose still runs each
        /// time.
        /// </summary>
        private bool _isDisposed;

        public TestId TestId { get; init; }
        public decimal? Load { get; init; }
        public decimal? Tare { get; init; }
        public decimal? SmallestNetWeight { get; init; }
        public IChangeableString TestTypeName { get; init; }
        public IChangeableString TestSourceName { get; init; }
        public TestType TestType { get; init; }
        public TestSource TestSource { get; init; }
        public IChangeableString GroupName { get; init; }

        /// <summary>
        /// Reads the current caption on every access instead of caching it, which is why raising
        /// PropertyChanged for Group is enough to refresh it.
        /// </summary>
        public string Group => GroupName.Value;
        public bool IsRepeatability => TestType == TestType.Repeatability;

        public void Init()
        {
            GroupName.AfterChange += GroupNameOnAfterChange;
        }

        private void GroupNameOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            RaisePropertyChanged(nameof(Group));
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    GroupName.AfterChange -= GroupNameOnAfterChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        public ViewModelProperty<bool> Selected { get; } = new(ViewModelPropertyOptions.Instantly);
        public ViewModelProperty<bool> Visible { get; } = new(true, ViewModelPropertyOptions.Instantly);
    }
}
