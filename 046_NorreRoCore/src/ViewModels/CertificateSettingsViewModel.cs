/*
 * Reads certificate definitions from certificates.xml when it is constructed and wraps each
 * counter setting in a child view model held in CertificateSettings. Validity combines this
 * object's own state with that of every child. Error and message refreshes are handed up to the
 * owning SettingsViewModel. Save passes the save request on to each child in the order they were
 * loaded.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using NorreRo.Core.Models;
using NorreRo.Core.ViewModels.CertificateSettings;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

using CommonServiceLocator;

namespace NorreRo.Core.ViewModels
{
    public class CertificateSettingsViewModel : BaseValidatingViewModel
    {
        public SettingsViewModel ParentViewModel { get; private set; }

        public ObservableDictionary<string, string> Translations
        {
            get { return ParentViewModel.Translations; }
        }

        public CertificateSettingsViewModel(SettingsViewModel viewModel)
        {
            ParentViewModel = viewModel;
            AddIsValidListener(viewModel);

            Translations.CollectionChanged += TranslationsOnCollectionChanged;

            this.CertificateSettings = new ObservableCollection<CertificateSettingViewModel>();

            Certificates certificates = null;
            // The serializer factory comes from the service locator, so the locator must be
            // configured before this constructor runs. The file path is relative to the current
            // working directory, and StreamReader throws here if the file is missing.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<Certificates>())
            using(var stream = new System.IO.StreamReader("certificates.xml"))
            {
                certificates = serializer.Deserialize(stream);
            }

            // A null result leaves CertificateSettings empty rather than failing.
            if (certificates != null)
            {
                foreach (var certItem in certificates.Items)
                {
                    if (certItem.Settings != null)
                    {
                        foreach (var setting in certItem.Settings.SettingList)
                        {
                            // Only SpecificCertificateCounterSetting entries get a view model.
                            // Settings of any other type are skipped, so Save never writes them.
                            if (setting is SpecificCertificateCounterSetting)
                            {
                                var settingViewModel = new SpecificCertificateCounterSettingViewModel(this, setting as SpecificCertificateCounterSetting);
                                
                                this.CertificateSettings.Add(settingViewModel);
                            }
                        }
                    }
                }
            }    
        }

        void TranslationsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        public ObservableCollection<CertificateSettingViewModel> CertificateSettings { get; set; } 

        public override bool IsValid
        {
            get
            {
                // With no children, All returns true and the base validity alone decides. One
                // invalid child makes the whole section invalid.
                return base.IsValid && Children.All(x => x.IsValid);
            }
        }

        public List<BaseValidatingViewModel> Children
        {
            get
            {
                // Builds a new list on every read, so adding to the returned list does not change
                // CertificateSettings.
                return CertificateSettings.ToList<BaseValidatingViewModel>();
            }
        }

        public override void UpdateParentErrors()
        {
            this.ParentViewModel.UpdateParentErrors();
        }

        
        public override void UpdateParentMessages()
        {
            this.ParentViewModel.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // This level adds no messages of its own.
            return Enumerable.Empty<Message>();
        }

        public void Save()
        {
            foreach (var x in this.CertificateSettings)
            {
                x.Save();
            }
        }
    }
}
