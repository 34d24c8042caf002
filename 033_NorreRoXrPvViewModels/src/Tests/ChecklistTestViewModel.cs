/*
 * Runs the checklist step of a certificate through three child view models whose pass/fail answers
 * are EnumListItem entries from the inherited PassFailOptions list. The constructor builds and
 * attaches the children, then fills them from the certificate. Save copies them back into the
 * certificate's checklist objects. Every copy goes through the static Mapper, so
 * InitializeAutoMapper runs before each use. UpdateLists parks the answers in fresh model objects
 * while the base refreshes its lists, then restores them.
 */
#region

using System.Reflection;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using NorreRo.Core.ViewModels;
using AutoMapper;
using System;
using NorreRo.XrPv.AutoMapper;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.XrPv.XrPvEnums;


#endregion

namespace NorreRo.XrPv.ViewModels.Tests
{
    public class ChecklistTestViewModel : XrPvBaseTestViewModel
    {
        public ChecklistTestViewModel(BaseTestRunViewModel<PRIRONOR.Certificates.XrPv.XrPvModels.Contracts.IXrPvCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            // All three children exist before any is attached or mapped. FunctionalChecklist is
            // assigned last, so a non-null FunctionalChecklist in UpdateLists means the other two
            // are set too.
            GeneralVisualInspection = new GeneralVisualInspectionViewModel(this);
            SystemSafetyChecklist = new SystemSafetyChecklistViewModel(this);
            FunctionalChecklist = new FunctionalChecklistViewModel(this);
            GeneralVisualInspection.AttachToParent();
            SystemSafetyChecklist.AttachToParent();
            FunctionalChecklist.AttachToParent();

            InitializeAutoMapper();
            // The answers stored in the certificate (a resumed one's) are shown again, so that the
            // next save keeps them.
            Mapper.Map(CurrentCertificate.FunctionalChecklist, FunctionalChecklist);
            Mapper.Map(CurrentCertificate.GeneralVisualInspection, GeneralVisualInspection);
            Mapper.Map(CurrentCertificate.SystemSafetyChecklist, SystemSafetyChecklist);
        }
        protected override void UpdateLists()
        {
            // A null FunctionalChecklist means the children are not built yet, so there are no
            // answers to carry over the refresh.
            if (FunctionalChecklist == null)
            {
                base.UpdateLists();
                return;
            }
            // The answers leave as nullable PassFailOptions values in throwaway models, so they do
            // not hang on list item objects while base.UpdateLists runs. The maps after the base
            // call turn each value back into a list item.
            var gvi = new GeneralVisualInspection();
            var functionalChecklist = new FunctionalChecklist();
            var ssci = new SystemSafetyChecklist();
            InitializeAutoMapper();
            Mapper.Map<FunctionalChecklistViewModel, FunctionalChecklist>(FunctionalChecklist, functionalChecklist);
            Mapper.Map<GeneralVisualInspectionViewModel, GeneralVisualInspection>(GeneralVisualInspection, gvi);
            Mapper.Map<SystemSafetyChecklistViewModel, SystemSafetyChecklist>(SystemSafetyChecklist, ssci);
            base.UpdateLists();
            Mapper.Map<FunctionalChecklist, FunctionalChecklistViewModel>(functionalChecklist, FunctionalChecklist);
            Mapper.Map<GeneralVisualInspection, GeneralVisualInspectionViewModel>(gvi, GeneralVisualInspection);
            Mapper.Map<SystemSafetyChecklist, SystemSafetyChecklistViewModel>(ssci, SystemSafetyChecklist);

        }

        public override void Save()
        {
            InitializeAutoMapper();
            
            Mapper.Map<FunctionalChecklistViewModel, FunctionalChecklist>(FunctionalChecklist, CurrentCertificate.FunctionalChecklist);
            Mapper.Map<GeneralVisualInspectionViewModel, GeneralVisualInspection>(GeneralVisualInspection, CurrentCertificate.GeneralVisualInspection);
            Mapper.Map<SystemSafetyChecklistViewModel, SystemSafetyChecklist>(SystemSafetyChecklist, CurrentCertificate.SystemSafetyChecklist);
        }
        
        /// <summary>
        /// Sets up the global static Mapper for every caller, which is why it is redone before each
        /// save and each list refresh.
        /// </summary>
        private void InitializeAutoMapper()
        {

            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            // View models hold answers as list items and models hold them as nullable enums. One
            // converter turns an item into its enum, and the other picks the matching item from
            // this view model's PassFailOptions list. ReverseMap gives each checklist map both
            // directions, which the constructor and UpdateLists need.
            Mapper.Initialize(cfg =>
            {
            cfg.CreateMap<PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions>, PassFailOptions?>()
               .ConvertUsing(new EnumListItemToEnumConverter<PassFailOptions>());
            cfg.CreateMap<PassFailOptions, PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions>>()
               .ConvertUsing(new EnumToEnumListItemConverter<PassFailOptions>(PassFailOptions));
        cfg.CreateMap<FunctionalChecklistViewModel, FunctionalChecklist>()
            .ReverseMap();

        cfg.CreateMap<GeneralVisualInspectionViewModel, GeneralVisualInspection>()
            .ReverseMap();

        cfg.CreateMap<SystemSafetyChecklistViewModel, SystemSafetyChecklist>()
            .ReverseMap();

        });
        }

        private void PassAll()
        {
            PassAllForType(GeneralVisualInspection);
            PassAllForType(SystemSafetyChecklist);
            PassAllForType(FunctionalChecklist);

        }

        /// <summary>
        /// Reflection reaches every pass/fail property on the child's type and skips properties of
        /// any other type. First throws InvalidOperationException if PassFailOptions has no entry
        /// whose Value is Pass, and it does so at the first matching property, so this call sets
        /// nothing in that case.
        /// </summary>
        private void PassAllForType(object item)
        {
            Type vmType = item.GetType();
            PropertyInfo[] propInfo = vmType.GetProperties();
            foreach (PropertyInfo propertyInfo in propInfo)
            {
                if (propertyInfo.PropertyType == typeof(PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions>))
                    propertyInfo.SetValue(item, 
                        PassFailOptions.First(pfo => pfo.Value == PRIRONOR.Certificates.XrPv.XrPvEnums.PassFailOptions.Pass), null);
            }
        }

        /// <summary>
        /// Built anew on each read, in the order visual inspection, functional, system safety,
        /// which differs from the order the constructor creates them in.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                return new List<BaseValidatingViewModel>
                {
                      GeneralVisualInspection, 
                    FunctionalChecklist, 
                    SystemSafetyChecklist
                };
            }
        }

        public GeneralVisualInspectionViewModel GeneralVisualInspection { get; set; }
        public FunctionalChecklistViewModel FunctionalChecklist { get; set; }
        public SystemSafetyChecklistViewModel SystemSafetyChecklist { get; set; }
    }
}
