/*
 * Supplies the header shown above a certificate screen: device serial number, model, class,
 * certificate id, unit, the device ranges, a translated instrument type and the As Found or As
 * Left option label. It mirrors the certificate held by the wrapped view model and fills its
 * fields once in InitializeViewModel, which reads CurrentCertificate.Device and so needs the
 * certificate loaded first. Translation changes arrive through the wrapped view model's
 * TranslationsUpdatedHandler, this header's own Translations collection and the ScreenEventManager
 * event. Dispose unsubscribes from the ScreenEventManager event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using iMessages = NorreRo.Core.Models.Message;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Services;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core.ViewModels;

namespace NorreRo.Core.ViewModels
{
    public abstract class CertificateHeaderViewModel<T> : GenericHeaderViewModel<T>, IDisposable where T : ICertificate<
       ICertificateCustomer, ICertificateWeighingDevice, ISpecificationData>
    {
        #region Relating to the View Model itself

        /// <summary>
        /// The same instance passed to the base constructor, kept with its certificate type so the
        /// header can read CurrentCertificate and StoredOption.
        /// </summary>
        public MiraCalBaseViewModel<T> TypedViewModel { get; set; }

        protected CertificateHeaderViewModel(MiraCalBaseViewModel<T> viewModel, string screenName) : base(viewModel, screenName)
        {
            TypedViewModel = viewModel;

            // Refreshes RangeType and Option whenever the wrapped view model reports new
            // translations.
            TypedViewModel.TranslationsUpdatedHandler += (sender, args) =>
            {
                UpdateTranslations();
            };

            // Paired with the unsubscription in Dispose(bool).
            ScreenEventManager.TranslationsChanged += TranslationsChanged;
        }

		#endregion

		#region Relating to the properties shown within the UI

		private String _serialNumber;
	    private String _modelName;
		private String _class;
		private bool _isOptionVisible;
		private String _option;
		private String _certificateId;
	    private String _unitOfMeasure;

        /// <summary>
        /// Visibility-typed fields back the obsolete properties kept beside their bool
        /// counterparts.
        /// </summary>
        [Obsolete("Do not use Visibility directly in ViewModel")]
        private Visibility _subTitleVisibility;
		private bool _isSubTitleVisible;
		private String _subTitle;

        [Obsolete("Do not use Visibility directly in ViewModel")]
        private Visibility _minorTitleVisibility;
		private bool _isMinorTitleVisible;
		private String _minorTitle;

		private string _rangeType;

        [Obsolete("Do not use Visibility directly in ViewModel")]
        private Visibility _optionVisibility;

        /// <summary>
        /// The option captured when the header initializes; later changes to StoredOption are not
        /// reflected in the Option label.
        /// </summary>
        private Options OptionSnapshot { get; set; }

		public String SerialNumber
		{
			get { return _serialNumber; }
			set
			{
				_serialNumber = value;
				RaisePropertyChanged(() => SerialNumber);
			}
		}

	    public string ModelName
	    {
	        get { return _modelName; }
	        set
	        {
	            _modelName = value;
	            RaisePropertyChanged(() => ModelName);
	        }
	    }

        public String Class
		{
			get { return _class; }
			set
			{
				_class = value;
				RaisePropertyChanged(() => Class);
			}
		}

		/// <summary>
		/// Filled once in InitializeViewModel and null until then.
		/// </summary>
		public ObservableCollection<Range> Ranges { get; set; }

		public bool IsOptionVisible
		{
			get { return _isOptionVisible; }
			set
			{
				_isOptionVisible = value;
				RaisePropertyChanged(() => IsOptionVisible);
			}
		}

		public String Option
		{
			get { return _option; }
			set
			{
				_option = value;
				RaisePropertyChanged(() => Option);
			}
		}

		public String CertificateId
		{
			get { return _certificateId; }
			set
			{
				_certificateId = value;
				RaisePropertyChanged(() => CertificateId);
			}
		}

	    public String UnitOfMeasure
	    {
	        get { return _unitOfMeasure; }
	        set
	        {
	            _unitOfMeasure = value;
	            RaisePropertyChanged(() => UnitOfMeasure);
	        }
	    }

        [Obsolete("Do not use Visibility directly in ViewModel, use IsSubTitleVisible")]
        public Visibility SubTitleVisibility
		{
			get { return _subTitleVisibility; }
			set
			{
				_subTitleVisibility = value;
				RaisePropertyChanged(() => SubTitleVisibility);
			}
		}

		public bool IsSubTitleVisible
		{
			get { return _isSubTitleVisible; }
			set
			{
				_isSubTitleVisible = value;
				RaisePropertyChanged(() => IsSubTitleVisible);
			}
		}

		public String SubTitle
		{
			get { return _subTitle; }
			set
			{
				_subTitle = value;
				RaisePropertyChanged(() => SubTitle);
			}
		}

        [Obsolete("Do not use Visibility directly in ViewModel, use IsMinorTitleVisible")]
		public Visibility MinorTitleVisibility
		{
			get { return _minorTitleVisibility; }
			set
			{
				_minorTitleVisibility = value;
				RaisePropertyChanged(() => MinorTitleVisibility);
			}
		}

		public bool IsMinorTitleVisible
		{
			get { return _isMinorTitleVisible; }
			set
			{
				_isMinorTitleVisible = value;
				RaisePropertyChanged(() => IsMinorTitleVisible);
			}
		}

		public String StepTitle
		{
			// Read from Translations on each get; TranslationsChanged raises a change notification
			// so bindings re-read it.
			get { return Translations.GetIgnoringSubstitutes("Title"); }
		}

		public String MinorTitle
		{
			get { return _minorTitle; }
			set
			{
				_minorTitle = value;
				RaisePropertyChanged(() => MinorTitle);
			}
		}

		public String RangeType
		{
			get { return _rangeType; }
			set
			{
				_rangeType = value;
				RaisePropertyChanged(() => RangeType);
			}
		}

        [Obsolete("Do not use Visibility directly in ViewModel, use IsOptionVisible")]
        public Visibility OptionVisibility
        {
            get { return _optionVisibility; }
            set
            {
                _optionVisibility = value;
                RaisePropertyChanged(() => OptionVisibility);
            }
        }

		#endregion

		#region Binding logic for the properties / methods

		public override void InitializeViewModel()
        {
            Ranges = new ObservableCollection<Range>();

		    // The subtitle starts hidden through both the bool and the obsolete Visibility
		    // property, so views bound to either agree.
		    IsSubTitleVisible = false;
			SubTitleVisibility = Visibility.Collapsed;

		    // GetValueOrDefault turns a missing stored option into the enum's default value.
		    OptionSnapshot = TypedViewModel.StoredOption.GetValueOrDefault();

            // Copied as snapshots: later changes to the certificate's device do not update these
            // header properties.
            SerialNumber = TypedViewModel.CurrentCertificate.Device.SerialNumber;
		    ModelName = TypedViewModel.CurrentCertificate.Device.Model;
		    Class = TypedViewModel.CurrentCertificate.Device.Class;
		    CertificateId = TypedViewModel.CurrentCertificate.CertificateId;
            UnitOfMeasure = TypedViewModel.CurrentCertificate.Device.UnitOfMeasure;

            base.InitializeViewModel();

            // Runs once directly so RangeType and Option are set before any translation change
            // arrives.
            UpdateTranslations();

            Translations.CollectionChanged += (sender, args) =>
            {
                UpdateTranslations();
            };

            // Only items returned by GetNotFilteredItems are shown, each wrapped together with the
            // typed view model.
            foreach (var range in TypedViewModel.CurrentCertificate.Device.Ranges.GetNotFilteredItems())
            {
                Ranges.Add(new Range(range, TypedViewModel));
            }
        }

		public virtual void UpdateTranslations()
		{
            // The instrument type's ToString text is used as the translation key.
            RangeType = Translations[TypedViewModel.CurrentCertificate.Device.InstrumentType.ToString()];

            // As Left and Adjusted To share the As Left label; any other option leaves Option
            // unchanged, so it keeps its previous value or stays null.
            if (OptionSnapshot == Options.AsFound)
            {
                Option = Translations["AsFound"];
            }
            else if (OptionSnapshot == Options.AsLeft || OptionSnapshot == Options.AdjustedTo)
            {
                Option = Translations["AsLeft"];
            }
        }

	    protected virtual void TranslationsChanged(ObservableDictionary<string, string> translations)
	    {
	        // StepTitle has no backing field, so it needs an explicit notification for bindings to
	        // pick up the new text.
	        RaisePropertyChanged(nameof(StepTitle));
	    }

        #endregion

        #region Dispose / IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Passing true detaches the ScreenEventManager handler; passing false does nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remove handlers for ScreenEventManager events
                ScreenEventManager.TranslationsChanged -= TranslationsChanged;
            }
        }

        #endregion

        #region Inner class 'Range'

        /// <summary>
        /// This is a single range of the device shown within the header, wrapping the range model
        /// together with the view model it belongs to
        /// </summary>
        public class Range
        {
            private readonly MiraCalBaseViewModel<T> _viewModel;

            /// <summary>
            /// Pairs a device range model with the view model that owns the certificate.
            /// </summary>
            public Range(PRIRONOR.Certificates.Common.Models.Range range, MiraCalBaseViewModel<T> viewModel)
            {
                Model = range;
                _viewModel = viewModel;
            }

            public MiraCalBaseViewModel<T> ViewModel => _viewModel;

            public int Number
            => Model.Number;

            /// <summary>
            /// Model values are cast to double, with Verification staying nullable, so the view
            /// binds plain numbers.
            /// </summary>
            public double MaxCapacity
            => (double)Model.GetMaxCapacity(true);

            public double Readability
            => (double)Model.Readability;

            public double? Verification
            => (double?)Model.Verification;

            public PRIRONOR.Certificates.Common.Models.Range Model { get; }
        }

        #endregion
    }
}
