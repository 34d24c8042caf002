/*
 * Lets a user edit the product-specification section of a certificate as a list of product
 * readings, and writes them back to it. The constructor takes the stored product count, which
 * builds the product view models. It then copies the stored products onto them with AutoMapper and
 * replays their named other contaminants. Save clears the certificate's product list and rebuilds
 * it from the view models. Both paths reset and reconfigure AutoMapper's static Mapper first, so
 * the global configuration is this class's whenever they map.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using PRIRONOR.Certificates.XrPv.XrPvModels.ProductSpecification;
using AutoMapper;
using NorreRo.XrPv.AutoMapper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FluentValidation;
using NorreRo.Core.Common;
using System.Windows;
using System.Linq;
using PRIRONOR.Certificates.Common;
using System;

namespace NorreRo.XrPv.ViewModels.Tests {

    public class ProductSpecificationTestViewModel : XrPvBaseTestViewModel {

        #region Constructors

        public ProductSpecificationTestViewModel(BaseTestRunViewModel<IXrPvCertificate> baseViewModel, int position)
            : base(baseViewModel, position) {
            // Products must exist before NumberOfProducts is set, because that setter adds to it.
            Products = new ObservableCollection<ProductViewModel>();

            if (CurrentCertificate != null) {
                // The setter builds one ProductViewModel per stored product. Mapping below then
                // fills them by index, stopping at whichever list is shorter.
                NumberOfProducts = CurrentCertificate.ProductSpecification.NumberOfProducts;
                // The products stored in the certificate (a resumed one's) are shown again, their
                // named other contaminants in slot order, so that the next save keeps them.
                InitializeAutoMapper();
                var stored = CurrentCertificate.ProductSpecification.Products;
                for (int i = 0; i < stored.Count && i < Products.Count; i++) {
                    Product p = stored[i];
                    Mapper.Map(p, Products[i]);
                    // Empty names are filtered out, so stored slots are compacted. With names only
                    // in slots 1 and 3, they come back as the first and second contaminants and
                    // are saved later into slots 1 and 2.
                    foreach (var other in new[] {
                                 Tuple.Create(p.OtherContaminantName1, p.OtherResult1, p.OtherSphereSize1),
                                 Tuple.Create(p.OtherContaminantName2, p.OtherResult2, p.OtherSphereSize2),
                                 Tuple.Create(p.OtherContaminantName3, p.OtherResult3, p.OtherSphereSize3),
                                 Tuple.Create(p.OtherContaminantName4, p.OtherResult4, p.OtherSphereSize4),
                                 Tuple.Create(p.OtherContaminantName5, p.OtherResult5, p.OtherSphereSize5) }.Where(x => !string.IsNullOrEmpty(x.Item1))) {
                        // Setting Name on the last, still empty contaminant appends a fresh one
                        // unless five exist. Each named entry is therefore written into what was
                        // the last entry before it was named.
                        ContaminantViewModel contaminant = Products[i].OtherContaminants.Last();
                        contaminant.Name = other.Item1;
                        // Uses the PassFailOptions map configured in InitializeAutoMapper to turn
                        // the stored enum back into a list item.
                        contaminant.Result = Mapper.Map<PassFailOptions?, EnumListItem<PassFailOptions>>(other.Item2);
                        contaminant.SphereSize = other.Item3;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list of 1 to 20 on every read.
        /// </summary>
        public List<int> NumberOfProductsOptions {
            get {
                List<int> result = new List<int>();
                for (int i = 1; i <= 20; i++) {
                    result.Add(i);
                }
                return result;
            }
        }

        /// <summary>
        /// Same 1 to 20 range as NumberOfProductsOptions, also rebuilt on each read.
        /// </summary>
        public List<int> NumberOfPassesOptions {
            get {
                List<int> result = new List<int>();
                for (int i = 1; i <= 20; i++) {
                    result.Add(i);
                }
                return result;
            }
        }

        private int _numberOfProducts;
        public int NumberOfProducts {
            get { return _numberOfProducts; }
            set {
                // Shrinking removes from the end. Going from 3 to 1 removes indices 2 then 1, and
                // earlier products keep their entries. Setting the same value changes nothing.
                if (value < _numberOfProducts) {
                    //we are removing products
                    for (int i = _numberOfProducts - 1; i >= value; i--) {
                        //remove products
                        Products.RemoveAt(i);
                    }
                } else {
                    //we are adding products
                    for (int i = _numberOfProducts; i < value; i++) {
                        //add product
                        ProductViewModel productViewModel = new ProductViewModel(this) { Number = i + 1 };
                        // The product is added to Products before AttachToParent is called on it.
                        Products.Add(productViewModel);
                        productViewModel.AttachToParent();
                    }
                }
                // The backing field is updated only after the collection matches, because both
                // loops start from the old count.
                _numberOfProducts = value;
            }
        }

        public ObservableCollection<ProductViewModel> Products { get; set; }

        #endregion

        #region Methods

        private void InitializeAutoMapper() {
            // AutoMapper 8 refuses a second Initialize until the static configuration is reset.
            Mapper.Reset();
            Mapper.Initialize(cfg => {
                // Each enum type is mapped both ways: list item to nullable enum for saving, and
                // enum to list item for loading.
                cfg.CreateMap<EnumListItem<PassFailOptions>, PassFailOptions?>().ConvertUsing(new EnumListItemToEnumConverter<PassFailOptions>());
                // The enum-to-item converters are built with the option collections they take as
                // arguments.
                cfg.CreateMap<PassFailOptions, EnumListItem<PassFailOptions>>().ConvertUsing(new EnumToEnumListItemConverter<PassFailOptions>(PassFailOptions));

                cfg.CreateMap<EnumListItem<ConveyorSpeedUomOptions>, ConveyorSpeedUomOptions?>().ConvertUsing(new EnumListItemToEnumConverter<ConveyorSpeedUomOptions>());
                cfg.CreateMap<ConveyorSpeedUomOptions, EnumListItem<ConveyorSpeedUomOptions>>().ConvertUsing(new EnumToEnumListItemConverter<ConveyorSpeedUomOptions>(ConveyorSpeedUomOptions));


                // ReverseMap gives the Product-to-view-model direction used by the constructor,
                // and the view-model-to-Product direction used by Save.
                cfg.CreateMap<ProductViewModel, Product>().ReverseMap();
            });
        }

        private ObservableCollection<EnumListItem<ConveyorSpeedUomOptions>> _conveyorSpeedUomOptions;
        public ObservableCollection<EnumListItem<ConveyorSpeedUomOptions>> ConveyorSpeedUomOptions {
            // Created once and kept, so later Clear and Add calls change the same instance that
            // callers already hold.
            get { return _conveyorSpeedUomOptions ?? (_conveyorSpeedUomOptions = new ObservableCollection<EnumListItem<ConveyorSpeedUomOptions>>()); }
        }

        protected override void UpdateLists() {
            base.UpdateLists();

            // Cleared before refilling, so repeated updates do not duplicate entries. Display
            // texts are looked up in Translations by the enum member's name.
            ConveyorSpeedUomOptions.Clear();
            ConveyorSpeedUomOptions.Add(new EnumListItem<ConveyorSpeedUomOptions>(PRIRONOR.Certificates.XrPv.XrPvEnums.ConveyorSpeedUomOptions.FootPerMinute, Translations[PRIRONOR.Certificates.XrPv.XrPvEnums.ConveyorSpeedUomOptions.FootPerMinute.ToString()]));
            ConveyorSpeedUomOptions.Add(new EnumListItem<ConveyorSpeedUomOptions>(PRIRONOR.Certificates.XrPv.XrPvEnums.ConveyorSpeedUomOptions.MeterPerMinute, Translations[PRIRONOR.Certificates.XrPv.XrPvEnums.ConveyorSpeedUomOptions.MeterPerMinute.ToString()]));
        }


        #endregion

        #region Validation

        public override List<BaseValidatingViewModel> Children {
            // Returns a new list on each call, holding the products in their current order.
            get { return new List<BaseValidatingViewModel>(Products); }
        }

        public override void Save() {
            CurrentCertificate.ProductSpecification.NumberOfProducts = NumberOfProducts;
            InitializeAutoMapper();
            // Stored products are replaced wholesale, so removed products and cleared contaminants
            // do not survive a save.
            CurrentCertificate.ProductSpecification.Products.Clear();
            foreach (ProductViewModel item in Products) {
                Product product = new Product();
                CurrentCertificate.ProductSpecification.Products.Add(product);
                Mapper.Map(item, product);
                // Mapped sphere sizes get the "F4" format when present. A null size is left null.
                if (product.StainlessSteelSphereSize != null) {
                    product.StainlessSteelSphereSize.Format = "F4";
                }
                if (product.GlassSphereSize != null) {
                    product.GlassSphereSize.Format = "F4";
                }

                // Only named (Enabled) contaminants are written. Each one goes to the slot
                // matching its position in the collection, so an unnamed entry leaves its slot
                // unset. The trailing empty entry that naming creates is skipped the same way.
                ContaminantViewModel other = item.OtherContaminants.FirstOrDefault();
                if (other != null && other.Enabled) {
                    product.OtherContaminantName1 = other.Name;
                    product.OtherResult1 = Mapper.Map<PassFailOptions?>(other.Result);
                    // Converts the nullable reading to the display number type before the format
                    // is set on it; a size left empty (a contaminant has no rules) has none to set.
                    product.OtherSphereSize1 = (NumberDisplay)other.SphereSize;
                    if (product.OtherSphereSize1 != null) product.OtherSphereSize1.Format = "F4";
                }
                
                // The Count checks guard positions that don't exist yet. With three named
                // contaminants the collection holds four, slots 1 to 3 are filled and slots 4 and
                // 5 stay unset.
                if (item.OtherContaminants.Count > 1) {
                    other = item.OtherContaminants[1];
                    if (other.Enabled) {
                        product.OtherContaminantName2 = other.Name;
                        product.OtherResult2 = Mapper.Map<PassFailOptions?>(other.Result);
                        product.OtherSphereSize2 = (NumberDisplay)other.SphereSize;
                        if (product.OtherSphereSize2 != null) product.OtherSphereSize2.Format = "F4";
                    }
                }
                if (item.OtherContaminants.Count > 2) {
                    other = item.OtherContaminants[2];
                    if (other.Enabled) {
                        product.OtherContaminantName3 = other.Name;
                        product.OtherResult3 = Mapper.Map<PassFailOptions?>(other.Result);
                        product.OtherSphereSize3 = (NumberDisplay)other.SphereSize;
                        if (product.OtherSphereSize3 != null) product.OtherSphereSize3.Format = "F4";
                    }
                }
                if (item.OtherContaminants.Count > 3) {
                    other = item.OtherContaminants[3];
                    if (other.Enabled) {
                        product.OtherContaminantName4 = other.Name;
                        product.OtherResult4 = Mapper.Map<PassFailOptions?>(other.Result);
                        product.OtherSphereSize4 = (NumberDisplay)other.SphereSize;
                        if (product.OtherSphereSize4 != null) product.OtherSphereSize4.Format = "F4";
                    }
                }
                if (item.OtherContaminants.Count > 4) {
                    other = item.OtherContaminants[4];
                    if (other.Enabled) {
                        product.OtherContaminantName5 = other.Name;
                        product.OtherResult5 = Mapper.Map<PassFailOptions?>(other.Result);
                        product.OtherSphereSize5 = (NumberDisplay)other.SphereSize;
                        if (product.OtherSphereSize5 != null) product.OtherSphereSize5.Format = "F4";
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Declares no rules of its own. Any validation comes from the base validator.
    /// </summary>
    public class ProductSpecificationTestViewModelValidator : MiraCalBaseTestValidator<ProductSpecificationTestViewModel, IXrPvCertificate> {         
    }
}
