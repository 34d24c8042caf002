/*
 * Base for SSTR view models nested under a parent of type T, handing shared state up the chain.
 * The constructor stores the parent, finds the root by walking GetParent and passes it to
 * AddIsValidListener, then takes over the parent's header and footer. The stored option,
 * translations, and error and message updates go to the parent when there is one, and fall back to
 * the base otherwise. Setting ParentVM moves a weak Saved subscription from the old parent to the
 * new one, so subclasses can react in ParentSaved after a parent saves.
 */
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.TypeMapping;
using System.Windows;

namespace NorreRo.SSTR.ViewModels
{
    public abstract class SSTRBaseChildVM<T> : SSTRBaseVM where T : SSTRBaseVM
    {
        private T _parentVm;

        protected SSTRBaseChildVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, T parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper)
        {
            // This must come before GetRootParent, because the walk starts from ParentVM.
            ParentVM = parentVm;
            AddIsValidListener(GetRootParent());
            // This replaces the header and footer that the base constructor built, so the child
            // shows the parent's; a null parent leaves both null.
            Header = parentVm?.Header;
            Footer = parentVm?.Footer;
        }

        public override Options? StoredOption
        {
            get { return ParentVM == null ? base.StoredOption : ParentVM?.StoredOption; }
            set
            {
                if (ParentVM == null)
                    base.StoredOption = value;
                else
                    ParentVM.StoredOption = value;
            }
        }

        public virtual T ParentVM
        {
            get { return _parentVm; }

            set
            {
                // The old parent is unsubscribed first, so swapping parents leaves only one
                // handler, and the weak subscription does not keep this child alive.
                if (_parentVm != value)
                {
                    if (_parentVm != null)
                        WeakEventManager<SSTRBaseVM, SavedEventArgs>.RemoveHandler(_parentVm, "Saved", ParentSaved);
                    _parentVm = value;
                    if (_parentVm != null)
                        WeakEventManager<SSTRBaseVM, SavedEventArgs>.AddHandler(_parentVm, "Saved", ParentSaved);
                    RaisePropertyChanged(() => ParentVM);
                }
            }
        }

        /// <summary>
        /// Climbs GetParent until it returns null; for a grandchild it goes child, then root, and
        /// returns the root view model.
        /// </summary>
        protected SSTRBaseVM GetRootParent()
        {
            SSTRBaseVM parent = ParentVM;
            while (parent.GetParent() != null)
                parent = parent.GetParent();

            return parent;
        }

        public override SSTRBaseVM GetParent()
        {
            return ParentVM;
        }

        public override TranslationDictionary Translations => ParentVM?.Translations ?? base.Translations;

        /// <summary>
        /// Left empty because StoredOption already forwards to the parent, so Save and
        /// InitializeViewModel do not overwrite the option the parent holds.
        /// </summary>
        protected override void SetStoredOption(Options options)
        { }

        protected virtual void ParentSaved(object sender, SavedEventArgs args)
        { }

        public override void UpdateParentErrors()
        {
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentVM?.UpdateParentMessages();
        }
    }
}
