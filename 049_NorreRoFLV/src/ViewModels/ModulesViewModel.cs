/*
 * Shows one editable row per device module and keeps the row count in step with NumberOfModules,
 * naming rows from the current translations. Rows are rebuilt from the certificate on
 * initialisation (only if the certificate was imported or its specification has a modules section)
 * and on restore. Save writes the count and rows back to the device, then recomputes this screen's
 * non-conformity failure.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.FLV.ViewModels
{
    public class ModulesViewModel : FLVBaseViewModel
    {
        #region Instance Variable

        private bool _isFocusValid;
        private int? _numberOfModules;

        #endregion

        #region Public Properties
        public ObservableCollection<ModuleViewModel> Modules { get; } = new ObservableCollection<ModuleViewModel>();

        public List<int> NumberOfModulesOptions { get; } = new List<int>();
        #endregion

        #region Constructor

        public ModulesViewModel(IFLVCertificate certificate, string screenName) :
            base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            // The options run from 0 to 6 inclusive, giving seven entries.
            for (int i = 0; i <= 6; i++)
            {
                NumberOfModulesOptions.Add(i);
            }
        }

        #endregion

        #region Public Methods

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            UpdateTranslationsLocal();

            if (CurrentCertificate.ImportedFromOtherCert || CurrentCertificate.Specification?.ModulesSpec != null)
            {
                // Setting the count first resizes the rows with blank ones, which ClearModules
                // then disposes and replaces, so the rows finally come from Device.Modules.
                NumberOfModules = CurrentCertificate.Device.NumberOfModules;

                ClearModules();
                AddCertificateModules();
            }
        }

        #endregion

        #region Overrides
        public override FLVScreen ScreenType => FLVScreen.Modules;

        /// <summary>
        /// Each assignment raises the change, adds or removes rows to match, renames them and
        /// resets focus, even when the value is unchanged.
        /// </summary>
        public int? NumberOfModules
        {
            get
            {
                return _numberOfModules;
            }
            set
            {
                _numberOfModules = value;
                RaisePropertyChanged("NumberOfModules");
                UpdateModulesCount();
                ResetFocus();
            }
        }

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);

                // Validation reruns only when the value actually changes.
                if (oldValue != value)
                    ValidateProperty(() => IsFocusValid);
            }
        }
       
        /// <summary>
        /// The screen is valid only if its own rules pass and every module row is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && Modules.All(x => x.IsValid);
            }
        }
        #endregion

        #region Private Methods
        private void UpdateTranslationsLocal()
        {
            RetranslateModulesNames();
        }

        /// <summary>
        /// Grows or shrinks from the end: 2 rows with a count of 5 adds rows at indexes 2, 3 and 4,
        /// and 5 rows with a count of 3 removes indexes 4 then 3. With a null count both
        /// comparisons are false, so the rows stay as they are.
        /// </summary>
        private void UpdateModulesCount()
        {
            if (Modules.Count < NumberOfModules)
            {
                for (int i = Modules.Count; i < NumberOfModules; i++)
                {
                    Modules.Add(new ModuleViewModel(this));
                }
            }
            else if (Modules.Count > NumberOfModules)
            {
                for (int i = Modules.Count; i > NumberOfModules; i--)
                {
                    Modules.RemoveAt(i - 1);
                }
            }
            RetranslateModulesNames();
        }

        private void RetranslateModulesNames()
        {
            // Names use the translated "Module" word plus a one-based index, so index 2 becomes
            // "<word> 3". A null count makes the loop run zero times.
            for (int i = 0; i < NumberOfModules; i++)
            {
                Modules[i].Name = $"{Translations["Module"]} {i + 1}";
            }
        }

        /// <summary>
        /// Reloads the count and rows from the certificate before the base restore runs.
        /// </summary>
        public override void Restore(Options option)
        {
            NumberOfModules = CurrentCertificate.Device.NumberOfModules;

            ClearModules();

            AddCertificateModules();

            base.Restore(option);
        }

        protected override void Save()
        {
            CurrentCertificate.Device.NumberOfModules = this.NumberOfModules;
            CurrentCertificate.Device.Modules = this.Modules.Select(x => x.GetModule()).ToList();

            // Removing this screen's old failures first keeps repeated saves from stacking
            // duplicates.
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == ScreenName);

            // A module with no answer, or one answered No (not conform, as its row warns), adds a
            // single MarkedNonConform failure for this screen.
            if (Modules.Any(x => x.Conform == null || x.Conform.Value == YesNo.No))
            {
                CurrentCertificate.Failures.Add(new Failure()
                {
                    Screen = ScreenName,
                    Message = "MarkedNonConform",
                });
            }
            // The flag counts failures from every screen, not just this one.
            CurrentCertificate.IsNonConform = CurrentCertificate.Failures.Any();
            base.Save();
        }
        

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // Row names are refreshed only once translations exist.
            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            if (Modules == null || Modules.Count <= 0)
                return Enumerable.Empty<Message>();

            // Flattens the messages of all rows into one sequence.
            return Modules.SelectMany(h => h.Messages);
        }

        public override void UpdateParentErrors()
        {
        }
        public override void UpdateParentMessages()
        {
        }
        /// <summary>
        /// Appends one row per device module, each loaded from that module, after any rows already
        /// present.
        /// </summary>
        private void AddCertificateModules()
        {
            foreach (var module in CurrentCertificate.Device.Modules)
            {
                var vm = new ModuleViewModel(this);
                vm.LoadModule(module);
                Modules.Add(vm);

            }
        }

        private void ClearModules()
        {
            // Rows are disposed before Clear, while they can still be reached.
            DisposeModules();

            Modules.Clear();
        }

        private void DisposeModules()
        {
            foreach (var module in Modules)
            {
                module.Dispose();
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // The header and rows are released only on explicit disposal; the Modules collection
            // itself is left filled.
            if (!isDisposing) return;

            (Header as IDisposable)?.Dispose();

            DisposeModules();
        }
        #endregion
    }
}
