using System.Linq;
using System.Windows.Input;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// One test of a Titrator test screen, shown for the as-found or the as-left pass.
    /// </summary>
    public abstract class TitratorBaseTestViewModel : BaseTestViewModel<ITitratorCertificate>
    {
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;

        protected TitratorBaseTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest)
            : this(baseViewModel, position, null, isAsLeftTest)
        {
        }

        protected TitratorBaseTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, string testName, bool isAsLeftTest)
            : base(baseViewModel, position)
        {
            TestName = testName;
            IsAsLeftTest = isAsLeftTest;
        }

        /// <summary> The test's setting name (lookup files, translations). </summary>
        public string TestName { get; }

        public bool IsAsLeftTest { get; }

        /// <summary> The test is valid only when its rows are (a row's own rules, such as a required reading). </summary>
        public override bool IsValid => base.IsValid && Children.All(x => x.IsValid);

        /// <summary> Readings are editable exactly when the test is. </summary>
        public bool IsReadingEnabled => IsEditingEnabled;

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }
    }
}
