/*
 * Records seven yes/no answers for the general testing procedures. Each answer is a nullable
 * YesNoOptions field, exposed both as the raw value and as an EnumListItem wrapper. Initialization
 * copies the certificate's GeneralTestingProcedures into these properties through AutoMapper, and
 * Save copies them back the other way; both rebuild the static mapping first. The validator
 * requires every wrapper property to be non-null, so each question needs an answer before the
 * screen passes.
 */
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrSc.Models;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.XrSc.ViewModels
{
    using Core.Views;
    using AutoMapper;
    using FluentValidation;
    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;

    public class GeneralTestingProceduresViewModel : XrScBaseViewModel
    {
        private YesNoOptions? _warningLabelAtControls;
        private YesNoOptions? _warningLabelAtPorts;
        private YesNoOptions? _xRayOnIndicators;
        private YesNoOptions? _keyActuatedControl;
        private YesNoOptions? _doorsAndAccessPanels;
        private YesNoOptions? _onControl;
        private YesNoOptions? _portsAndAperturesCheck;

        public GeneralTestingProceduresViewModel(IXrScCertificate certificate, string screenName) : base(certificate,screenName)
        {
            Header = new XrScCertificateHeaderViewModel(this, screenName);
            Footer = new XrScGenericFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The answers stored in the certificate (a resumed one's) are shown again, so that the
            // next save keeps them.
            InitializeAutoMapper();
            // Members are paired by name; a raw property set this way goes through its setter and
            // so also notifies its Item property.
            Mapper.Map(CurrentCertificate.GeneralTestingProcedures, this);
        }
        protected override void Save()
        {
            // base.Save runs first. The answers are then mapped onto the certificate's existing
            // GeneralTestingProcedures object, which is updated in place rather than replaced.
            base.Save();
            InitializeAutoMapper();
            Mapper.Map<GeneralTestingProceduresViewModel, GeneralTestingProcedures>(this, CurrentCertificate.GeneralTestingProcedures);
        }

        private void InitializeAutoMapper()
        {
            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            // The static Mapper is shared by the whole process, so after this call only this one
            // pair of maps is configured. ReverseMap supplies the model-to-view-model direction
            // that InitializeViewModel uses.
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<GeneralTestingProceduresViewModel, GeneralTestingProcedures>().ReverseMap();
            });
        }

        /// <summary>
        /// Sets every public property typed EnumListItem&lt;YesNoOptions&gt;, that is each Item
        /// property, to the first list entry whose value is Yes. Each assignment runs through the
        /// Item setter and so lands in the backing field. First throws if the list holds no Yes
        /// entry.
        /// </summary>
        private void PassAll()
        {
            var yesNoOptionPropertyInfo = GetType().GetProperties();
            foreach (var propertyInfo in yesNoOptionPropertyInfo)
            {
                if (propertyInfo.PropertyType == typeof(EnumListItem<YesNoOptions>))
                    propertyInfo.SetValue(this, YesNoOptions.First(pfo => pfo.Value == PRIRONOR.Certificates.XrSc.Models.YesNoOptions.Yes));
            }
        }

        /// <summary>
        /// Turns a stored answer into the matching entry of the YesNoOptions list. Null gives null,
        /// and so does a value with no entry in the list, which then fails the validator's NotNull
        /// rule.
        /// </summary>
        private EnumListItem<YesNoOptions> GetItemFromValue(YesNoOptions? option)
        {
            return option.HasValue
                ? YesNoOptions.FirstOrDefault(y => y.Value == option.Value)
                : null;
        }

        /// <summary>
        /// Inverse of GetItemFromValue: a cleared selection (a null item) stores null.
        /// </summary>
        private YesNoOptions? GetValueFromItem(EnumListItem<YesNoOptions> item)
        {
            return item?.Value;
        }

        /// <summary>
        /// Setting the raw value raises a notification only for WarningLabelAtControlsItem, not for
        /// this property itself. Both properties share _warningLabelAtControls, and the other six
        /// pairs follow the same pattern.
        /// </summary>
        public YesNoOptions? WarningLabelAtControls
        {
            get { return _warningLabelAtControls; }
            set
            {
                _warningLabelAtControls = value;
                RaisePropertyChanged(() => WarningLabelAtControlsItem);
            }
        }
        /// <summary>
        /// Computed from the field on each read, so it holds no state of its own. Assigning it sets
        /// the field through WarningLabelAtControls, which raises one notification.
        /// </summary>
        public EnumListItem<YesNoOptions> WarningLabelAtControlsItem
        {
            get { return GetItemFromValue(_warningLabelAtControls); }
            set { WarningLabelAtControls = GetValueFromItem(value); }
        }

        public YesNoOptions? WarningLabelAtPorts
        {
            get { return _warningLabelAtPorts; }
            set
            {
                _warningLabelAtPorts = value;
                RaisePropertyChanged(() => WarningLabelAtPortsItem);
            }
        }
        public EnumListItem<YesNoOptions> WarningLabelAtPortsItem
        {
            get { return GetItemFromValue(_warningLabelAtPorts); }
            set { WarningLabelAtPorts = GetValueFromItem(value); }
        }

        public YesNoOptions? XRayOnIndicators
        {
            get { return _xRayOnIndicators; }
            set
            {
                _xRayOnIndicators = value; 
                RaisePropertyChanged(()=>XRayOnIndicatorsItem);
            }
        }
        public EnumListItem<YesNoOptions> XRayOnIndicatorsItem
        {
            get { return GetItemFromValue(_xRayOnIndicators); }
            set { XRayOnIndicators = GetValueFromItem(value); }
        }

        public YesNoOptions? KeyActuatedControl
        {
            get { return _keyActuatedControl; }
            set
            {
                _keyActuatedControl = value; 
                RaisePropertyChanged(()=>KeyActuatedControlItem);
            }
        }
        public EnumListItem<YesNoOptions> KeyActuatedControlItem
        {
            get { return GetItemFromValue(_keyActuatedControl); }
            set { KeyActuatedControl = GetValueFromItem(value); }
        }

        public YesNoOptions? DoorsAndAccessPanels
        {
            get { return _doorsAndAccessPanels; }
            set
            {
                _doorsAndAccessPanels = value; 
                RaisePropertyChanged(()=>DoorsAndAccessPanelsItem);
            }
        }
        public EnumListItem<YesNoOptions> DoorsAndAccessPanelsItem
        {
            get { return GetItemFromValue(_doorsAndAccessPanels); }
            set { DoorsAndAccessPanels = GetValueFromItem(value); }
        }

        public YesNoOptions? OnControl
        {
            get { return _onControl; }
            set
            {
                _onControl = value; 
						   RaisePropertyChanged(()=>OnControlItem);
            }
        }
        public EnumListItem<YesNoOptions> OnControlItem
        {
            get { return GetItemFromValue(_onControl); }
            set { OnControl = GetValueFromItem(value); }
        }

        public YesNoOptions? PortsAndAperturesCheck
        {
            get { return _portsAndAperturesCheck; }
            set
            {
                _portsAndAperturesCheck = value; 
                RaisePropertyChanged(()=>PortsAndAperturesCheckItem);
            }
        }
        public EnumListItem<YesNoOptions> PortsAndAperturesCheckItem
        {
            get { return GetItemFromValue(_portsAndAperturesCheck); }
            set { PortsAndAperturesCheck = GetValueFromItem(value); }
        }
    }

    public class GeneralTestingProceduresViewModelValidator : MiraCalBaseValidator<GeneralTestingProceduresViewModel>
    {
        /// <summary>
        /// The rules check the Item properties, so No is as acceptable as Yes. Only a missing
        /// answer fails, reported with that question's message key.
        /// </summary>
        public GeneralTestingProceduresViewModelValidator()
        {
            RuleFor(x => x.WarningLabelAtControlsItem).NotNull().WithMessage("WarningLabelAtControlsRequired");

            RuleFor(x => x.WarningLabelAtPortsItem).NotNull().WithMessage("WarningLabelAtPortsRequired");

            RuleFor(x => x.XRayOnIndicatorsItem).NotNull().WithMessage("XRayOnIndicatorsRequired");

            RuleFor(x => x.KeyActuatedControlItem).NotNull().WithMessage("KeyActuatedControlRequired");

            RuleFor(x => x.DoorsAndAccessPanelsItem).NotNull().WithMessage("DoorsAndAccessPanelsRequired");

            RuleFor(x => x.OnControlItem).NotNull().WithMessage("OnControlRequired");

            RuleFor(x => x.PortsAndAperturesCheckItem).NotNull().WithMessage("PortsAndAperturesCheckRequired");
        }
    }
}
