/*
 * Abstract base for barcode test procedure screens that hold a collection of reading items.
 * Subclasses supply the test name, the test type and a handler for focus moving to a reading. The
 * base exposes the readings as validation children, along with an edit flag, an image path
 * template and a bindable image URI.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Core.ViewModels;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using VALTEMEX.WPF.Core.DataModels;

namespace NorreRo.Barcode.ViewModel
{
    public abstract class BaseTestProcedureViewModel : BarcodeBaseTestViewModel
    {
        private string imageUri;

        #region Public Abstract Properties

        public abstract string TestName { get; }

        public abstract string TestType { get; }

        #endregion

        #region Protected And Private Virtual Members

        protected abstract void FocusedPointChanged(BaseTestReadingItemViewModel reading);

#endregion

        #region Constructors

        protected BaseTestProcedureViewModel(BaseTestRunViewModel<BarcodeCertificate> baseViewModel, int position,
                                             string screenName, bool validateTestValue)
            : base(baseViewModel, position, screenName)
        {

        }

#endregion

        #region Public Overriden Methods

        /// <summary>
        /// Built fresh on each get from Readings, so it is empty when Readings is null. Later
        /// changes to the returned list do not affect Readings.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var children = new List<BaseValidatingViewModel>();
                if (Readings != null)
                    children.AddRange(Readings.ToList());
                return children;
            }
        }

        #endregion

        #region Public Propeties

        public ObservableCollection<BaseTestReadingItemViewModel> Readings { get; set; }

        /// <summary>
        /// True only while the certificate is opened with the Edit option and editing is enabled.
        /// </summary>
        public bool EnableForEditing => CurrentCertificate.CurrentOption == Options.Edit && IsEditingEnabled;

        public virtual string ImageResourcePath
        {
            get { return "/NorreRo.Core;component/Resources/Images/Barcode/{2}/{0}{1}.png"; }
        }

        public string ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged(nameof(ImageUri));
            }
        }

#endregion
    }
}
