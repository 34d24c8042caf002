/*
 * Drives a screen that collects system-definition information for a certificate. It holds the
 * screen's free-text fields and a list of grouped system-part child view models, built either from
 * a resumed certificate's saved data or from the settings for the device model.
 * InitializeViewModel must run before validity or messages are read, since it fills SystemParts
 * and initializes each group. Save maps the view model back onto the certificate's
 * SystemDefinition, creating one through the data factory when none exists. A FluentValidation
 * validator checks the text fields, with rules that switch on by device model and by whether any
 * part group uses the analyzer location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Factories;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.TypeMapping;
namespace NorreRo.PPM.ViewModels.SystemDefinition
{
    public class SystemDefinitionInformationVM : BaseVM<IPPMCertificate>
    {
        #region Fields

        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;

        private bool _showAnnotation;
        private bool _showAnnotationOther;
        private string _analyzerLocation;
        private string _graduatedCylinder;
        private string _other;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the header and footer last, so both receive a view model whose dependencies are
        /// already set; SystemParts starts empty and is filled only by InitializeViewModel.
        /// </summary>
        public SystemDefinitionInformationVM(
            IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            SystemParts = new List<GroupedSystemPartInfoBaseVM>();
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;
            // Each move to the next screen asks the certificate's specification to verify changes
            // against this view model.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        #endregion

        #region Quick Access Properties

        /// <summary>
        /// Case-insensitive substring test on the device model: a model such as "xtoc1" upper-cases
        /// to "XTOC1" and counts as TOC. This flag drives the required and length rules in the
        /// validator.
        /// </summary>
        public bool IsTOCModel =>
            CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC");

        #endregion

        #region Overrides

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Saved data is used only when the certificate is resumed and a SystemDefinition
            // exists; otherwise the parts come from settings.
            if (CurrentCertificate.IsResumed && CurrentCertificate.SystemDefinition != null)
            {
                //Mapper helper:
                _mapper.Map<SystemDefinitionData, SystemDefinitionInformationVM>(CurrentCertificate.SystemDefinition,
                    this);
                // A certificate without a SystemDefinition starts as a new one (below). Parts are
                // grouped by Section, and sections keep the order in which they first appear.
                SystemParts.AddRange(CurrentCertificate.SystemDefinition?.Information.Select(si =>
                                         _mapper.Map<SystemPartInfoBase, SystemPartInfoBaseVM>(si,
                                             _screenChildFactory.CreateSystemPart(this, si,
                                                 SettingName.SystemDefinition_Information)))
                                         .GroupBy(sp => sp.Section)
                                         .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ??
                                     Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }
            else
            {
                // Settings parts are looked up by screen setting, general type and device model;
                // when the lookup returns null, the ?. chain yields null and the ?? adds an empty
                // sequence instead.
                SystemParts.AddRange(PPMSettings
                                         .GetSystemParts(SettingName.SystemDefinition_Information,
                                             SettingType.General, CurrentCertificate.Device.Model)?
                                         .Select(si =>
                                             _mapper.Map<SystemPart, SystemPartInfoBaseVM>(si,
                                                 _screenChildFactory.CreateSystemPart(this, si)))
                                         .GroupBy(sp => sp.Section)
                                         .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ??
                                     Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }

            // Each group is initialized after the whole list is built, on both the resumed and the
            // new path.
            foreach (var s in SystemParts)
            {
                s.InitializeViewModel();
            }
        }

        /// <summary>
        /// The screen is shown only when the settings define at least one system part for this
        /// device model, whether or not the certificate is resumed.
        /// </summary>
        public override bool ShouldDisplay() =>
            PPMSettings.GetSystemParts(SettingName.SystemDefinition_Information, SettingType.General,
                CurrentCertificate.Device.Model)
                       .Any();

        /// <summary>
        /// Flattens the messages of every part group into one sequence for the base screen.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() =>
            SystemParts.SelectMany(sp => sp.Messages);

        protected override void Save()
        {
            // The mapper copies this view model's fields into the existing SystemDefinition, or
            // into a fresh one from the data factory on first save, and the result is stored back
            // on the certificate.
            CurrentCertificate.SystemDefinition = _mapper.Map(this, CurrentCertificate.SystemDefinition ??
                                                                    _certificateDataFactory
                                                                        .CreateSystemDefinitionData());
            CurrentCertificate.SystemDefinition.Information.Clear();
            base.Save();
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// With no part groups, All returns true, so validity then rests only on the base check.
        /// </summary>
        public override bool IsValid =>
            base.IsValid && SystemParts.All(i => i.IsValid);

        /// <summary>
        /// The list instance is set once in the constructor; only its contents change, during
        /// InitializeViewModel.
        /// </summary>
        public List<GroupedSystemPartInfoBaseVM> SystemParts { get; }

        public bool ShowAnnotation
        {
            get => _showAnnotation;
            set
            {
                // Equal values return early, so PropertyChanged is raised only on a real change;
                // the other setters follow the same pattern.
                if (_showAnnotation == value)
                {
                    return;
                }

                _showAnnotation = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowAnnotationOther
        {
            get => _showAnnotationOther;
            set
            {
                if (_showAnnotationOther == value)
                {
                    return;
                }

                _showAnnotationOther = value;
                RaisePropertyChanged();
            }
        }

        public string AnalyzerLocation
        {
            get => _analyzerLocation;
            set
            {
                if (_analyzerLocation == value)
                {
                    return;
                }

                _analyzerLocation = value;
                RaisePropertyChanged();
            }
        }

        public string GraduatedCylinder
        {
            get => _graduatedCylinder;
            set
            {
                if (_graduatedCylinder == value)
                {
                    return;
                }

                _graduatedCylinder = value;
                RaisePropertyChanged();
            }
        }

        public string Other
        {
            get => _other;
            set
            {
                if (_other == value)
                {
                    return;
                }

                _other = value;
                RaisePropertyChanged();
            }
        }

        #endregion
    }

    /// <summary>
    /// The rules read IsTOCModel and SystemParts, so results depend on the device model and on the
    /// groups built during initialization.
    /// </summary>
    public class SystemDefinitionInformationVMValidator : MiraCalBaseValidator<SystemDefinitionInformationVM>
    {
        #region Constructors

        public SystemDefinitionInformationVMValidator()
        {
            // For TOC models the field must be non-empty and at most 50 characters: a 51-character
            // value fails with the max-length message, and a blank one with the required message.
            // For other models neither check runs.
            RuleFor(x => x.GraduatedCylinder)
                .NotEmpty().When(vm => vm.IsTOCModel)
                .WithMessage("RuleReq_GraduatedCylinder")
                .Length(0, 50).When(vm => vm.IsTOCModel)
                .WithMessage("RuleMaxLen_GraduatedCylinder");

            // The same pair of TOC-only checks as for GraduatedCylinder, applied to the Other
            // field.
            RuleFor(x => x.Other)
                .NotEmpty().When(vm => vm.IsTOCModel)
                .WithMessage("RuleReq_Other")
                .Length(0, 50).When(vm => vm.IsTOCModel)
                .WithMessage("RuleMaxLen_Other");

            // Only a maximum of 100 characters is checked, and only when some part group uses the
            // analyzer location. There is no required check, so an empty value passes.
            RuleFor(x => x.AnalyzerLocation).Length(0, 100)
                .When(vm => vm.SystemParts.Any(sp => sp.UseAnalyzerLocation))
                .WithMessage("RuleMaxLen_AnalyzerLocation");
        }

        #endregion
    }
}
