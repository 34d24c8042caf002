/*
 * Edits one module entry that belongs to a parent modules list. LoadModule copies a Module's
 * fields into observable properties, the view binds to and edits them, and GetModule builds a new
 * Module from the current values. The yes/no choice shown as Conform is the inverse of the model's
 * NonConform flag, in both directions. Choice labels come from the parent's translation
 * dictionary. They are read at construction and again whenever translations change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class ModuleViewModel : BaseValidatingViewModel
    {
        private static class TranslationKeys
        {
            public const string Na = "Na";
        }

        private string _manufacturer;
        private string _typeOfModule;
        private string _certNumber;
        private string _revisionOfCert;
        private string _version;
        private string _checkSum;
        private string _name;
        private bool _checksumAndVersionVerified;
        private ModulesViewModel _parent;
        /// <summary>
        /// Null until the user picks a choice or LoadModule runs. While it is null, the validator
        /// reports NonConformRequired.
        /// </summary>
        private EnumListItem<YesNo> _conform;

        /// <summary>
        /// Holds one option built from the Na key and the parent. It is filled once, in the
        /// constructor.
        /// </summary>
        public ObservableCollection<OptionItem<string>> NAOptions { get; private set; } = new ObservableCollection<OptionItem<string>>();

        public ModuleViewModel(ModulesViewModel vm)
        {
            _parent = vm;
            AddIsValidListener(vm);
            // The list holds exactly two items, Yes then No, labelled from the parent's
            // translations. Conform should be set to one of these instances, which is what
            // LoadModule's FirstOrDefault lookups pick.
            YesNo = new[] { PRIRONOR.Certificates.FLV.Models.YesNo.Yes, PRIRONOR.Certificates.FLV.Models.YesNo.No }.EnumListItems(_parent.Translations);
            NAOptions.Add(new OptionItem<string>(TranslationKeys.Na, _parent, TranslationKeys.Na));
            // Relabels immediately so the items match the current translations, even before any
            // TranslationsChanged call.
            UpdateTranslationsLocal();
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                RaisePropertyChanged(() => Manufacturer);
            }
        }

        public EnumListItem<YesNo> Conform
        {
            get
            {
                return _conform;
            }
            set
            {
                _conform = value;
                // Choosing No adds the RuleWarnNonConform warning. Yes or null removes it, so the
                // warning always reflects only the latest choice.
                if (value != null && value.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No)
                {
                    AddWarning("RuleWarnNonConform");
                }
                else
                {
                    RemoveMessage("RuleWarnNonConform");
                }

                RaisePropertyChanged(() => Conform);
            }
        }

        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        public bool ChecksumAndVersionVerified
        {
            get { return _checksumAndVersionVerified; }
            set
            {
                _checksumAndVersionVerified = value;
                RaisePropertyChanged("ChecksumAndVersionVerified");
            }
        }

        public string TypeOfModule
        {
            get { return _typeOfModule; }
            set
            {
                _typeOfModule = value;
                RaisePropertyChanged(() => TypeOfModule);
            }
        }

        public string CertNumber
        {
            get { return _certNumber; }
            set
            {
                _certNumber = value;
                RaisePropertyChanged(() => CertNumber);
            }
        }

        public string RevisionOfCert
        {
            get { return _revisionOfCert; }
            set
            {
                _revisionOfCert = value;
                RaisePropertyChanged(() => RevisionOfCert);
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        public string Checksum
        {
            get { return _checkSum; }
            set
            {
                _checkSum = value;
                RaisePropertyChanged(() => Checksum);
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public void LoadModule(Module module)
        {
            Manufacturer = module.Manufacturer;
            TypeOfModule = module.TypeOfModule;
            ChecksumAndVersionVerified = module.ChecksumAndVersionVerified;
            CertNumber = module.CertNumber;
            RevisionOfCert = module.RevisionOfCert;
            Version = module.Version;
            Checksum = module.Checksum;
            // Inverts the stored flag. NonConform Yes selects the No item, and any other
            // NonConform value selects the Yes item, so Conform is not null after loading.
            Conform = module.NonConform == PRIRONOR.Certificates.FLV.Models.YesNo.Yes ? YesNo.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No) : YesNo.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes);
        }

        protected override void TranslationsChanged(PRIRONOR.Certificates.Common.Utils.ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // Skips relabelling while the parent has no translations, because
            // UpdateTranslationsLocal reads the parent's dictionary.
            if (_parent.Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        public Module GetModule()
        {
            // Builds a new Module on each call. Conform Yes maps to NonConform No, while Conform
            // No or null maps to NonConform Yes, so an unanswered entry is saved as
            // non-conforming. For example, loading NonConform No gives Conform Yes, which saves
            // back as NonConform No.
            return new Module
            {
                Manufacturer = Manufacturer,
                TypeOfModule = TypeOfModule,
                CertNumber = CertNumber,
                RevisionOfCert = RevisionOfCert,
                Version = Version,
                Checksum = Checksum,
                ChecksumAndVersionVerified = ChecksumAndVersionVerified,
                NonConform = Conform?.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes ? PRIRONOR.Certificates.FLV.Models.YesNo.No : PRIRONOR.Certificates.FLV.Models.YesNo.Yes
            };
        }

        private void UpdateTranslationsLocal()
        {
            YesNo.Retranslate(_parent.Translations);
        }

        /// <summary>
        /// Both parent update hooks only raise a Messages change, so bindings re-read this item's
        /// messages.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        /// <summary>
        /// This view model has no nested view models, so it returns no child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
