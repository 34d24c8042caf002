/*
 * Base for XrSc certificate screens. On initialization it creates the pass/fail, yes/no and
 * satisfactory option lists, then refills them with translated labels each time the Translations
 * collection changes. Validity, error updates and messages reach from the screen to the view
 * models in Children, which is empty unless a subclass overrides it. User acceptance is always
 * granted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.XrSc.ViewModels
{
    public abstract class XrScBaseViewModel : MiraCalBaseViewModel<IXrScCertificate>
    {
        protected XrScBaseViewModel()
        {
        }

        protected XrScBaseViewModel(IXrScCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            PassFailOptions = new ObservableCollection<EnumListItem<PassFailOptions>>();
            YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();
            SatisfactoryOptions = new ObservableCollection<EnumListItem<SatisfactoryOptions>>();
            // The lists must exist before this call because UpdateLists clears them; after this
            // first fill they are refilled on every change to Translations.
            UpdateTranslations();
            Translations.CollectionChanged += (sender, e) => UpdateTranslations();
        }
        public override bool GetUserAcceptance()
        {
            return true;
        }

        void UpdateTranslations()
        {
            UpdateTranslations(false);

            UpdateLists();

            // Raised so that bindings re-read labels taken from Translations.
            RaisePropertyChanged(() => Translations);
        }

        public ObservableCollection<EnumListItem<PassFailOptions>> PassFailOptions { get; set; }
        public ObservableCollection<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }
        public ObservableCollection<EnumListItem<SatisfactoryOptions>> SatisfactoryOptions { get; set; }

        /// <summary>
        /// Clears and refills rather than replacing the collections, so bound controls keep the
        /// same instances; each label is the translation keyed by the enum member's name, e.g.
        /// PassFailOptions.Pass uses the key "Pass".
        /// </summary>
        protected virtual void UpdateLists()
        {
            PassFailOptions.Clear();
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(PRIRONOR.Certificates.XrSc.Models.PassFailOptions.NA, Translations[PRIRONOR.Certificates.XrSc.Models.PassFailOptions.NA.ToString()]));
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(PRIRONOR.Certificates.XrSc.Models.PassFailOptions.Pass, Translations[PRIRONOR.Certificates.XrSc.Models.PassFailOptions.Pass.ToString()]));
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(PRIRONOR.Certificates.XrSc.Models.PassFailOptions.Fail, Translations[PRIRONOR.Certificates.XrSc.Models.PassFailOptions.Fail.ToString()]));

            YesNoOptions.Clear();
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.XrSc.Models.YesNoOptions.No, Translations[PRIRONOR.Certificates.XrSc.Models.YesNoOptions.No.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.XrSc.Models.YesNoOptions.Yes, Translations[PRIRONOR.Certificates.XrSc.Models.YesNoOptions.Yes.ToString()]));

            SatisfactoryOptions.Clear();
            SatisfactoryOptions.Add(new EnumListItem<SatisfactoryOptions>(PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Unsatisfactory, Translations[PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Unsatisfactory.ToString()]));
            SatisfactoryOptions.Add(new EnumListItem<SatisfactoryOptions>(PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Satisfactory, Translations[PRIRONOR.Certificates.XrSc.Models.SatisfactoryOptions.Satisfactory.ToString()]));
        }

        public override bool IsValid
        {
            get
            {
                // The screen counts as valid only if its own rules pass and every child is valid.
                return base.IsValid && Children.All(c => c.IsValid);
            }
        }

        public virtual List<BaseValidatingViewModel> Children
        {
            get
            {
                // A new empty list on each call; subclasses with child rows override this.
                return new List<BaseValidatingViewModel>();
            }
        }

        public override void UpdateParentErrors()
        {
            // The screen comes first, followed by each child, so a single call updates errors for
            // the screen and all its direct children.
            var parents = new List<BaseValidatingViewModel> { this };
            parents.AddRange(Children);
            UpdateErrors(parents);
        }

        public override void UpdateParentMessages()
        {
            // Same order as for errors: the screen first, then each child.
            var parents = new List<BaseValidatingViewModel> { this };
            parents.AddRange(Children);
            UpdateMessages(parents);
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            // Flattens the messages of every child into one sequence, in child order.
            return Children.SelectMany(x => x.Messages);
        }

    }
}
