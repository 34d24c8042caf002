using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// One editable certificate setting of certificates.xml on the settings screen; the settings
    /// screen saves each one. A setting has no child screens, so it has no child messages.
    /// </summary>
    public abstract class CertificateSettingViewModel : BaseValidatingViewModel
    {
        protected CertificateSettingViewModel(CertificateSettingsViewModel parentViewModel, Setting setting)
        {
            ParentViewModel = parentViewModel;
        }

        public CertificateSettingsViewModel ParentViewModel { get; }

        public abstract void Save();

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();

        /// <summary>Validation runs again when the language changes, so messages use the new translations.</summary>
        protected void TranslationsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Validate();
        }
    }
}
