/*
 * Groups the calibration rows of one section: it owns the list of row view-models, collects their
 * messages, and decides group validity from the active rows only. On initialization it numbers the
 * reference test-point rows first and then initializes every row in list order. The section key
 * doubles as element name and is translated through the "Label_" entries like the rows' own names.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.PPM.ViewModels.Calibration
{ 
    public class GroupedRowCalibrationInfoBaseVM : 
        BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>>,
        INamedElement 
    {
        protected readonly ITypeMapper _mapper;
        protected readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Row view-models of this section; the grouping class owns the list and drives
        /// initialization of each row.
        /// </summary>
        public NamedList<CalibrationInfoBaseVM> CalibrationInfoData { get; } = new NamedList<CalibrationInfoBaseVM>();

        public GroupedRowCalibrationInfoBaseVM(
            IPPMCertificate certificate, 
            IProxy proxy, 
            ICertificateNavigation navigation, 
            ILanguageInstance language, 
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// SectionDescription is read from Translations, so a language change must re-announce it.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged(nameof(SectionDescription));
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens the messages of all rows, active or not, into one sequence.
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Load reference test point value
            var tp = 1;

            // Numbering runs before the rows' own initialization, so each test-point row starts
            // with its TestPoint already set.
            foreach (var c in CalibrationInfoData.OfType<CalibrationInfoReferenceTestPointVM>())
            {
                if (c.TestPoint == null)
                {
                    c.TestPoint = tp++;
                }
                else
                {
                    tp = c.TestPoint.Value + 1;
                }
            }

            // Initialize Items
            foreach (var item in CalibrationInfoData)
            {
                item.InitializeViewModel();
            }
        }

        public string ElementName => Section;

        public string SectionDescription
        {
            get
            {
                // A missing translation gives an empty string, not the raw section key.
                if (!Translations.ContainsKey($"Label_{Section}")) return string.Empty;
                return Translations[$"Label_{Section}"];
            }
        }

        private string _section;
        public string Section
        {
            get => _section;
            set
            {
                if (_section == value) return;
                _section = value;
                RaisePropertyChanged(nameof(Section));
                RaisePropertyChanged(nameof(SectionDescription));
            }
        }

        public override bool IsValid
        {
            get
            {
                if (!base.IsValid) return false;
                // Inactive rows are ignored, and with no active rows All returns true, so the
                // group is then as valid as its own base check.
                var items = CalibrationInfoData.Where(x => x.IsActive);
                return items.All(i => i.IsValid);
            }
        }
    }

    public class GroupedRowCalibrationInfoBaseVMValidator : MiraCalBaseValidator<GroupedRowCalibrationInfoBaseVM>
    {
        public GroupedRowCalibrationInfoBaseVMValidator()
        {
        }
    }
}
