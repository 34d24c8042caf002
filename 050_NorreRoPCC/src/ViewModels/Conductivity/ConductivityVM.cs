using System.Collections.Generic;

using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity {
    /// <summary>
    /// The view model representing the entire CONDUCTIVITY sub screen within the PCC certificate. Manages
    /// all data and interactions that the user is having with the conductivity information.
    /// </summary>
    /// <remarks>
    /// If the data contained within this set of VM's becomes too large, this class should be considered
    /// an opportunity to slit it into several smaller classes.
    /// </remarks>
    public class ConductivityVM : BaseVM<IPCCCertificate>
    {
        #region Private Variables
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the display model for the conductivity data retreived.
        /// </summary>
        /// <value>
        /// A class that implements the IConductivityDisplayModel interface.
        /// </value>
        public IConductivityDisplayModel DisplayModel { get; private set; }

        /// <summary>
        /// The screen is valid only when the base rules and the display model both pass; with no
        /// display model only the base rules count.
        /// </summary>
        public override bool IsValid {
            get { return base.IsValid && (DisplayModel?.IsValid ?? true); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ConductivityVM"/> class.
        /// </summary>
        /// <param name="certificate">The pcc Certificate.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="navigation">The navigation.</param>
        /// <param name="language">The language.</param>
        /// <param name="screenName">Name of the screen.</param>
        /// <param name="dateTimeFormatProvider">The date time format provider.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="conductivityDisplayModelFactory">The conductivity display model factory.</param>
        /// <param name="certificateDataFactory">The certificate data factory.</param>
        /// <param name="screenChildFactory">The screen child factory.</param>
        /// <param name="displayOption">The display option.</param>
        public ConductivityVM(IPCCCertificate certificate,
                              IProxy proxy,
                              ICertificateNavigation navigation,
                              ILanguageInstance language,
                              string screenName,
                              IDateTimeFormatProvider dateTimeFormatProvider,
                              ITypeMapper mapper,
                              IConductivityDisplayModelFactory conductivityDisplayModelFactory,
                              ICertificateDataFactory certificateDataFactory,
                              IScreenChildFactory screenChildFactory,
                              Options displayOption)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;

            // Specification changes are verified each time the user moves forward from this
            // screen, before navigation continues.
            OnMovingNext += () => {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            // The factory may return null for an instrument with no conductivity display, which is
            // why every later use of DisplayModel is null-conditional.
            DisplayModel = conductivityDisplayModelFactory.CreateDisplayModel(certificate, screenName, displayOption, screenChildFactory, this);

            // Header and footer are built after DisplayModel is assigned, so they see the display
            // model already in place.
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The display model is initialised before any resume so that stored values are mapped
            // onto fully built child entries rather than being overwritten by initialisation.
            DisplayModel?.InitializeViewModel();

            // Return when the Certificate was just created, not resumed
            if (!CurrentCertificate.IsResumed)
            {
                return;
            }

            // Only the data for the stored option is restored; a resumed certificate with no saved
            // data for that option keeps the freshly initialised values.
            if (StoredOption == Options.AsFound && CurrentCertificate.ConductivityAsFound != null)
            {
                DisplayModel?.Resume(CurrentCertificate.ConductivityAsFound);
            }

            if (StoredOption == Options.AsLeft && CurrentCertificate.ConductivityAsLeft != null)
            {
                DisplayModel?.Resume(CurrentCertificate.ConductivityAsLeft);
            }
        }
        /// <summary>
        /// Determines if Screens should display based upon whether or not a DisplayModel exists
        /// </summary>
        /// <returns>A bool for whether or not screens should display based on whether or not the displayModel exists.</returns>
        public override bool ShouldDisplay()
        {
            // With no display model the screen is skipped, matching the null case from the
            // factory.
            return DisplayModel != null;
        }

        /// <summary>
        /// Call this function to get all of the VM representing child
        /// data. The visitor pattern can then be used against
        /// the VM and all of the child VMs to aggregate information,
        /// validate child VMs and proxy VMs.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // Without a display model there are no child messages, so an empty sequence is
            // returned rather than null.
            return DisplayModel?.Messages ?? Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Performs the actual saving of data. Called from MoveNext
        /// or PerformSave.
        /// </summary>
        protected override void Save()
        {
            // When no option is stored nothing is written to the certificate, but the base save
            // still runs.
            if (StoredOption != null)
            {
                switch (StoredOption)
                {
                    case Options.AsFound:
                        // A null display model writes null here, clearing any earlier as-found
                        // data.
                        CurrentCertificate.ConductivityAsFound = DisplayModel?.ToModel();
                        break;
                    case Options.AsLeft:
                        CurrentCertificate.ConductivityAsLeft = DisplayModel?.ToModel();
                        break;
                }
            }

            // The base save runs after the conductivity data has been copied into the certificate,
            // so it works with the current values.
            base.Save();
        }

        #endregion
    }
    #region Validator Class
    /// <summary>
    /// The validator models that make sure that all of the validation rules are
    /// adhered to in the view.
    /// </summary>
    public class ConductivityVMValidator : MiraCalBaseValidator<ConductivityVM>
    {
    } 
    #endregion
}
