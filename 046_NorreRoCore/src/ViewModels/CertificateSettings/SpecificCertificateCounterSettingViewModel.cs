/*
 * Shows one certificate counter setting for editing. The constructor looks up the counter for the
 * app and the setting's specific type, registering it first if it does not exist yet. It then
 * copies the counter's current value into Value, and Save writes the edited value back only if it
 * changed. The app and counter manager are resolved from the service locator on first use, so the
 * locator must be configured before this is constructed.
 */
using System.Linq.Expressions;
using ISFS.WPF.Core.ViewModels;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Counters;

namespace NorreRo.Core.ViewModels.CertificateSettings
{
    public class SpecificCertificateCounterSettingViewModel : CertificateSettingViewModel
    {
        /// <summary>
        /// Resolved once from the service locator and cached, and the constructor already reads it.
        /// </summary>
        public IMiraCalApp App { get { return _app ?? (_app = ServiceLocator.Current.GetInstance<IMiraCalApp>()); } }

        private IMiraCalApp _app;
        private readonly SpecificCertificateCounterSetting _applicationSettingProcess;
        private readonly ICounterInfo _counterInfo;
        private int _value;
        private ICounterManager _counterManager;

        public SpecificCertificateCounterSettingViewModel(CertificateSettingsViewModel parentViewModel, SpecificCertificateCounterSetting applicationSettingProcess) : base(parentViewModel, applicationSettingProcess)
        {
            _applicationSettingProcess = applicationSettingProcess;
            ParentViewModel.Translations.CollectionChanged += TranslationsOnCollectionChanged;

            // The counter is global unless the setting is technician specific. The setting's
            // Minimum and Maximum only take effect when the counter is registered here; an already
            // registered counter keeps its own limits.
            _counterInfo = CounterManager.IsCounterRegistered(App.AppName, applicationSettingProcess.SpecificType, !applicationSettingProcess.IsTechnicianSpecific)
                ? CounterManager.GetInfo(App.AppName, applicationSettingProcess.SpecificType, !applicationSettingProcess.IsTechnicianSpecific)
                : CounterManager.RegisterCounter(new CounterRegisterRequest
                {
                    AppName = App.AppName,
                    CounterName = applicationSettingProcess.SpecificType,
                    IsGlobal = !applicationSettingProcess.IsTechnicianSpecific,
                    MinimumValue = applicationSettingProcess.Minimum,
                    MaximumValue = applicationSettingProcess.Maximum
                });

            // Seeds the editable value from the stored counter, so Save sees no change until the
            // user edits it.
            Value = _counterInfo.CurrentValue;

            AddIsValidListener(parentViewModel);
        }

        public ICounterManager CounterManager => _counterManager ?? (_counterManager = ServiceLocator.Current.GetInstance<ICounterManager>());

        public string SpecificType => _counterInfo.CounterName;

        public int Value
        {
            get { return _value; }
            // Raises PropertyChanged and validates on every assignment, even when the value is
            // unchanged.
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
                ValidateProperty(() => Value);
            }
        }


        public bool IsEditable => _applicationSettingProcess.IsEditable;

        /// <summary>
        /// Uses the counter's own limit and falls back to the setting's limit only when that
        /// nullable cast gives null.
        /// </summary>
        public int Minimum => (int?)_counterInfo.MinimumValue ?? _applicationSettingProcess.Minimum;
        public int Maximum => (int?)_counterInfo.MaximumValue ?? _applicationSettingProcess.Maximum;

        public override void Save()
        {
            // An unchanged value is not written, so no update with its "Setting up value." note is
            // made.
            if (Value != _counterInfo.CurrentValue)
            {
                _counterInfo.SetValue(Value, "Setting up value.");
            }
        }

        /// <summary>
        /// Both update methods just forward to the parent settings view model.
        /// </summary>
        public override void UpdateParentErrors()
        {
            ParentViewModel.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentViewModel.UpdateParentMessages();
        }
    }
}
