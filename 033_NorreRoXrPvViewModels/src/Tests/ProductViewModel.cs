/*
 * Models one product row, its readings and up to five other named contaminants, and validates
 * them. A product starts with a single empty contaminant. Naming the last contaminant appends
 * another empty one until there are five, which keeps a blank entry ready for input. Contaminants
 * hand error and message updates up to their product. The product exposes its contaminants'
 * messages as its child messages.
 */
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.XrPv.ViewModels.Tests;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using NorreRo.Core.Models;
using System.Linq;

namespace NorreRo.XrPv.ViewModels.Tests {
    public class ProductViewModel : XrPvBaseReadingViewModel<ProductSpecificationTestViewModel> {
        public ProductViewModel(ProductSpecificationTestViewModel testViewModel)
            : base(testViewModel) {
            ContaminantViewModel contaminantViewModel = new ContaminantViewModel(this);
            // Registers the product as a listener for the contaminant's validity, matching what
            // Name does for contaminants added later.
            contaminantViewModel.AddIsValidListener(this);
            OtherContaminants = new ObservableCollection<ContaminantViewModel> { contaminantViewModel};
            // Defaults to feet per minute from the parent's list. This is null if that list is
            // empty when the product is created.
            ConveyorSpeedUom = TestViewModel.ConveyorSpeedUomOptions.FirstOrDefault(x => x.Value == ConveyorSpeedUomOptions.FootPerMinute);
        }

        public int Number { get; set; }
        private string _productName;
        public string ProductName {
            get { return _productName; }
            set {
                _productName = value;
                RaisePropertyChanged(() => ProductName);
            }
        }
        public string ProductNumber { get; set; }

        public string ConveyorSpeed { get; set; }
        public EnumListItem<ConveyorSpeedUomOptions> ConveyorSpeedUom { get; set; }

        public int? NumberOfPasses { get; set; }

        public double? StainlessSteelSphereSize { get; set; }

        public double? GlassSphereSize { get; set; }

        private EnumListItem<PassFailOptions> _stainlessSteelResult;
        public EnumListItem<PassFailOptions> StainlessSteelResult {
            get { return _stainlessSteelResult; }
            set {
                if (Equals(value, _stainlessSteelResult)) return;
                _stainlessSteelResult = value;
                RaisePropertyChanged(() => StainlessSteelResult);
                // Sphere-size validation depends on the result, so a change event for the size is
                // raised as well, letting its rule be re-evaluated.
                RaisePropertyChanged(() => StainlessSteelSphereSize);
            }
        }

        private EnumListItem<PassFailOptions> _glassResult;
        public EnumListItem<PassFailOptions> GlassResult {
            get { return _glassResult; }
            set {
                if (Equals(value, _glassResult)) return;
                _glassResult = value;
                RaisePropertyChanged(() => GlassResult);
                RaisePropertyChanged(() => GlassSphereSize);
            }
        }

        public ObservableCollection<ContaminantViewModel> OtherContaminants { get; set; }

        public override IEnumerable<Message> GetChildMessages() {
            return OtherContaminants.SelectMany(x => x.Messages);
        }
    }
    public class ProductViewModelValidator : XrPvReadingValidator<ProductViewModel, ProductSpecificationTestViewModel> {
        public ProductViewModelValidator() {
            RuleFor(x => x.ProductName).Length(1, 25).WithMessage("ProductNameValidation");
            RuleFor(x => x.ProductNumber).Length(1, 25).WithMessage("ProductNumberValidation");
            RuleFor(x => x.ConveyorSpeed).Length(1, 25).WithMessage("ConveyorSpeedValidation");

            RuleFor(x => x.NumberOfPasses).NotNull().WithMessage("NumberOfPassesValidation");

            // A size in (0, 100] is required unless the result is NotApplicable, including when no
            // result is chosen. For example, NotApplicable with no size passes, while Pass with
            // size 0 fails.
            RuleFor(x => x.StainlessSteelSphereSize).Must(ss => ss.HasValue && ss > 0 && ss <= 100).When(vm => vm.StainlessSteelResult == null || vm.StainlessSteelResult.Value != PassFailOptions.NotApplicable).WithMessage("StainlessSteelSphereSizeValidation");
            RuleFor(x => x.StainlessSteelResult).NotNull().WithMessage("StainlessSteelResultValidation");

            RuleFor(x => x.GlassSphereSize).Must((vm, ss) => ss.HasValue && ss > 0 && ss <= 100).When(vm => vm.GlassResult == null || vm.GlassResult.Value != PassFailOptions.NotApplicable).WithMessage("GlassSphereSizeValidation");
            RuleFor(x => x.GlassResult).NotNull().WithMessage("GlassResultValidation");

            // The product is valid only if every contaminant, including the empty trailing one,
            // reports valid.
            RuleFor(x => x.OtherContaminants).Must(x => x.All(y => y.IsValid));
        }
    }

    public class ContaminantViewModel : XrPvBaseReadingViewModel<ProductSpecificationTestViewModel> {
        private ProductViewModel _productViewModel;
        public ContaminantViewModel(ProductViewModel productViewModel)
            :base(productViewModel.TestViewModel){
            _productViewModel = productViewModel;
        }
        private double? _sphereSize;
        public double? SphereSize {
            get { return _sphereSize; }
            set {
                // Repeated assignment of the same value raises no change event.
                if (Equals(value, _sphereSize)) return;
                _sphereSize = value;
                RaisePropertyChanged(() => SphereSize);
            }
        }

        private EnumListItem<PassFailOptions> _result;
        public EnumListItem<PassFailOptions> Result {
            get { return _result; }
            set {
                if (Equals(value, _result)) return;
                _result = value;
                RaisePropertyChanged(() => Result);
                // Raised for SphereSize too, since the size's validity may depend on the result.
                RaisePropertyChanged(() => SphereSize);
            }
        }

        public bool Enabled { get { return !string.IsNullOrEmpty(Name); } }
        private string _name;
        public string Name {
            get { return _name; }
            set {
                // Clearing the name also clears size and result, but the entry stays in the
                // collection and becomes disabled.
                if (string.IsNullOrEmpty(value)) {
                    SphereSize = null;
                    Result = null;
                }
                else if (string.IsNullOrEmpty(_name) && IsLastContaminant && ! IsFifthContaminant) {
                    var other = new ContaminantViewModel(_productViewModel);
                    other.AddIsValidListener(_productViewModel);
                    _productViewModel.OtherContaminants.Add(other);
                }
                _name = value;
                // Enabled is derived from Name, so its change is raised alongside the name and the
                // dependent values.
                RaisePropertyChanged(() => Enabled);
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => Result);
                RaisePropertyChanged(() => SphereSize);
            }
        }

        private bool IsLastContaminant {
            get { return _productViewModel.OtherContaminants.Last().Equals(this); }
        }

        public bool IsFifthContaminant {
            // True only for the last entry when exactly five exist. This is what caps the
            // collection at five.
            get { return _productViewModel.OtherContaminants.Count == 5 && IsLastContaminant; }
        }

        public override void UpdateParentErrors() {
            // Errors and messages are routed to the owning product rather than to the test view
            // model passed to the base constructor.
            _productViewModel.UpdateParentErrors();
        }
        public override void UpdateParentMessages() {
            _productViewModel.UpdateParentMessages();
        }
    }
}
