/*
 * Backs a sensor part screen with free-text part and serial numbers and a model picked from
 * options that come from a screen setting for the certificate's device model. The constructor
 * builds the option list from the setting, and InitializeViewModel preselects the setting's
 * default after base initialization. ToModel maps the values into a new part model from the
 * factory.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Attributes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Specification;
using NorreRo.PCC.LookupFiles;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartSensorVM : SystemPartInfoBaseVM
    {
        #region Properties

        /// <summary>
        /// Null when no setting exists for the name and device model, or when the protected
        /// constructor was used; InitializeViewModel then does nothing extra.
        /// </summary>
        private readonly GenericSettingValues _genericSettings;

        /// <summary>
        /// Starts empty and is replaced only when a setting is found.
        /// </summary>
        public ObservableCollection<OptionItem<string>> AllModels { get; set; } = new ObservableCollection<OptionItem<string>>();

        /// <summary>
        /// Unlike PartNumber and SerialNumber, the Model property's attribute sets
        /// ExportForValidation to false and ExportForSerialization to true.
        /// </summary>
        private OptionItem<string> _Model;

        /// <summary>
        /// The Model for the screen
        /// </summary>
        [MiraCalImportExport(ExportForValidation = false, ExportForSerialization = true, Order = 1)]
        public OptionItem<string> Model { get => _Model; set => Set(ref _Model, value, "Model"); }

        private string _PartNumber;

        /// <summary>
        /// The PartNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 2)]
        public string PartNumber { get => _PartNumber; set => Set(ref _PartNumber, value, "PartNumber"); }

        private string _SerialNumber;

        /// <summary>
        /// The SerialNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 3)]
        public string SerialNumber { get => _SerialNumber; set => Set(ref _SerialNumber, value, "SerialNumber"); }

        #endregion Properties

        #region Contructors

        protected SystemPartSensorVM() { }

        public SystemPartSensorVM(string name, IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
                                  IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
                                  BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            // Reads CurrentCertificate after the base constructor has run; the name chooses which
            // screen setting is looked up for the device model.
            _genericSettings = PCCSettings.GetGenericSetting(name, SettingType.Screen, CurrentCertificate.Device.Model);
            if (_genericSettings != null)
            {
                // Each value becomes an option labelled by the key "Label_Model_" plus the
                // upper-cased value, e.g. "ab12" gives "Label_Model_AB12".
                this.AllModels = new ObservableCollection<OptionItem<string>>(_genericSettings.Values.Select(v => new OptionItem<string>(v, this, "Label_Model_" + v.ToUpperInvariant())));
            }
        }

        /// <summary>
        /// Updates the model from the current view model
        /// </summary>
        public override object ToModel()
        {
            // Every call maps onto a new SystemPartSensor from the factory and returns it as
            // object.
            return _mapper.Map<SystemPartSensorVM, SystemPartSensor>(this, _certificateDataFactory.CreateSystemPartSensor());
        }

        /// <summary>
        /// Called when the view model has been attached to the view, after the <see cref="BaseVM.Load()"/>
        /// method has been called, in case there is extra initialization logic required
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            if (_genericSettings == null) return;

            // A blank Default keeps whatever Model already holds.
            if (!string.IsNullOrWhiteSpace(_genericSettings.Default))
            {
                // Compares each option's Value text with Default, case-sensitively; no match sets
                // Model to null, overwriting an earlier choice.
                this.Model = AllModels.FirstOrDefault(mt => mt.Value.ToString() == _genericSettings.Default);
            }
        }

        #endregion Contructors
    }
}
