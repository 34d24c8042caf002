/*
 * Runs the settings screen as a parent of five child view models: header, footer, certification
 * case, equipment and certificate settings, each created with this screen as its owner.
 * InitializeViewModel loads translations first, then header, footer and base, then equipment and
 * case, and finally subscribes so that a changed case number is remapped in the equipment.
 * Validity, errors and messages are gathered from the Children list. SaveAndClose saves case,
 * equipment and settings, then marks the close as safe so CanClose lets it through without a
 * prompt. Cancelling does nothing here, and the change check always reports no changes.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Core.ViewModels
{
    public class SettingsViewModel : MiraCalBaseViewModel
    {
        #region Constructor

        public SettingsViewModel(string screenName) : base(screenName)
        {
            Header = new EquipmentHeaderViewModel(this, screenName);
            Footer = new EquipmentFooterViewModel(this);
            CertificateCase = new CertificationCaseViewModel(this);
            Equipment = new EquipmentViewModel(this);
            CertificateSettings = new CertificateSettingsViewModel(this);
        }

        #endregion Constructor

        #region Properties

        public EquipmentHeaderViewModel Header { get; protected set; }
        public EquipmentFooterViewModel Footer { get; protected set; }
        public EquipmentViewModel Equipment { get; protected set; }
        public CertificateSettingsViewModel CertificateSettings { get; protected set; }
        public CertificationCaseViewModel CertificateCase { get; protected set; }

        public override string TranslationName => "Settings";

        #endregion Properties

        #region Methods

        public override bool IsFinalViewModel => true;

        public override bool CanClose()
        {
            bool result = false;

            // Only an unforced close with no error asks the user. result turns true only if the
            // confirm callback runs before this method returns.
            if (!IsClosingSafely && !ErrorHasOccurred)
            {
                ScreenEventManager.RaiseVerifyChange(Translations["VerifyClose"], () => result = true, null, false);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Empty, so a cancel request leaves every child untouched.
        /// </summary>
        public override void CancelCertificate(object obj)
        {
        }

        protected override void OnCancelCertificate()
        {
        }

        /// <summary>
        /// Always false, so any base logic that asks about unsaved changes sees none on this
        /// screen.
        /// </summary>
        protected override bool HaveChangesBeenMade()
        {
            return false;
        }

        public override void SaveAndClose(object obj)
        {
            if (CanSaveAndClose(obj))
            {
                // Each child saves in turn, and all three finish before the close flag is set.
                CertificateCase.Save();
                Equipment.Save();
                CertificateSettings.Save();

                // Set before RaiseClose so that CanClose, if it is called during the close,
                // returns true instead of showing the confirmation.
                IsClosingSafely = true;

                ScreenEventManager.RaiseClose();
            }
        }

        public override void InitializeViewModel()
        {
            // Translations come first because child initialization and CanClose's prompt read from
            // them.
            UpdateTranslations(true);

            Header.InitializeViewModel();
            Footer.InitializeViewModel();
            base.InitializeViewModel();

            Equipment.Initialize();
            // Equipment is attached to this parent only after its own Initialize has run.
            Equipment.AttachToParent();

            CertificateCase.Initialize();
            // Subscribed after the case is initialized. From then on, every case number change is
            // passed old and new to the equipment.
            CertificateCase.CertificationCaseNumberChanged += CertificationCaseNumberChanged;
        }

        /// <summary>
        /// Header and footer play no part in validity, and all three data children must be valid as
        /// well as the base.
        /// </summary>
        public override bool IsValid => base.IsValid && Equipment.IsValid && CertificateSettings.IsValid &&
                                        CertificateCase.IsValid;

        public void ImportEquipment(string fileName)
        {
            Equipment.ImportEquipment(fileName);
        }

        /// <summary>
        /// A new list is built on every read: equipment and its children, then the case and its
        /// children, then only certificate settings' children, not the settings view model itself.
        /// </summary>
        public List<BaseValidatingViewModel> Children
        {
            get
            {
                List<BaseValidatingViewModel> children = new List<BaseValidatingViewModel>();

                if (Equipment != null)
                {
                    children.Add(Equipment);
                    children.AddRange(Equipment.Children);
                }

                if (CertificateCase != null)
                {
                    children.Add(CertificateCase);
                    children.AddRange(CertificateCase.Children);
                }

                if (CertificateSettings?.Children != null)
                {
                    children.AddRange(CertificateSettings.Children);
                }

                return children;
            }
        }

        public System.Collections.Generic.IList<BaseEquipmentViewModel> GetEquipmentToExport()
        {
            return Equipment.GetEquipmentToExport();
        }

        public override void UpdateParentErrors()
        {
            // Errors are rebuilt from a fresh copy of Children, so results reflect the children's
            // state at the moment of the call.
            List<BaseValidatingViewModel> lstChildResults = new List<BaseValidatingViewModel>();
            lstChildResults.AddRange(Children);
            this.UpdateErrors(lstChildResults);
        }

        public override void UpdateParentMessages()
        {
            List<BaseValidatingViewModel> lstChildResults = new List<BaseValidatingViewModel>();
            lstChildResults.AddRange(Children);
            this.UpdateMessages(lstChildResults);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens every child's messages into one sequence, and this screen adds none of its
            // own.
            return Children.SelectMany(x => x.Messages);
        }

        public override bool GetUserAcceptance()
        {
            // This screen always reports the user's acceptance as given.
            return true;
        }

        private void CertificationCaseNumberChanged(string oldCertificationCaseNumber,
            string newCertificationCaseNumber)
        {
            // The case view model does the renaming, and this handler only tells the equipment so
            // its references follow.
            Equipment.MapCertificationCaseNumberChange(oldCertificationCaseNumber, newCertificationCaseNumber);
        }
        #endregion Methods
    }
}
