/*
 * Gives XrPv test view models a translated list of pass, fail and not-applicable choices and a
 * validity check that also covers child view models. The constructor fills the list at once and
 * refills it whenever Translations changes: it first asks the owning run view model to refresh its
 * translations, then rebuilds the list, then raises a change notice for Translations.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using XrPvEnums = PRIRONOR.Certificates.XrPv.XrPvEnums;

namespace NorreRo.XrPv.ViewModels
{
    /// <summary>
    /// XrPvBaseTestViewModel Class
    /// </summary>
    public abstract class XrPvBaseTestViewModel : BaseTestViewModel<IXrPvCertificate>
    {
        #region Properties
        public ObservableCollection<EnumListItem<PassFailOptions>> PassFailOptions { get; set; }

        public override bool IsValid
        {
            // With no children, All returns true, so only the base check counts.
            get { return base.IsValid && Children.All(x => x.IsValid); }
        }
        #endregion Properties

        #region Constructor
        protected XrPvBaseTestViewModel(BaseTestRunViewModel<IXrPvCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            PassFailOptions = new ObservableCollection<EnumListItem<PassFailOptions>>();

            UpdateTranslations();

            // Any change to Translations re-runs the whole refresh, so the option labels follow
            // the current translations.
            Translations.CollectionChanged += delegate
            {
                UpdateTranslations();
            };
        }
        #endregion Constructor

        #region Methods
        private void UpdateTranslations()
        {
            BaseViewModel.UpdateTranslations(false);
            UpdateLists();
            RaisePropertyChanged(() => Translations);
        }

        protected virtual void UpdateLists()
        {
            // Clearing first keeps exactly three options after each refresh. Each label is looked
            // up in Translations by the name of the enum member.
            PassFailOptions.Clear();
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(XrPvEnums.PassFailOptions.Pass, Translations[XrPvEnums.PassFailOptions.Pass.ToString()]));
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(XrPvEnums.PassFailOptions.Fail, Translations[XrPvEnums.PassFailOptions.Fail.ToString()]));
            PassFailOptions.Add(new EnumListItem<PassFailOptions>(XrPvEnums.PassFailOptions.NotApplicable, Translations[XrPvEnums.PassFailOptions.NotApplicable.ToString()]));
        }
        #endregion
    }
}
