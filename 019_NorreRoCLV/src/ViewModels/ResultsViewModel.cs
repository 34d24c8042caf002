/*
 * Backs the results screen that finishes a certificate. It holds pick lists for the as-found
 * result, inspection result, trade sector, sub-sector and seal status, plus comments, internal
 * notes, four WF number fields, a tech id and a next inspection date. InitializeViewModel fills
 * the lists from the Translations dictionary, picks defaults from the certificate and builds
 * comment text from device test outcomes. Restore reloads saved values, and Save writes them back
 * to the certificate, marks it complete and stamps a checksum. Each sector or sub-sector change
 * re-derives a suggested next inspection date from three fixed sector/sub-sector pair tables. The
 * nested validator enforces required fields, numeric ranges and cross-field rules.
 */
using FluentValidation;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Relies on CurrentCertificate, Translations, RaisePropertyChanged and ValidateProperty from
    /// its base view model. Selectable values are EnumListItem wrappers taken from the option
    /// collections below, so a selection is only meaningful while it is one of the items in its
    /// current collection.
    /// </summary>
    public class ResultsViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// The selection fields hold list item objects rather than bare enum values. Every list
        /// rebuild creates new items, so UpdateTranslationsLocal and UpdateTradeSubSectorList
        /// re-find selections by their Value after rebuilding.
        /// </summary>
        private EnumListItem<AsFoundResults> _asFoundOption;
        private string _commentsSection;
        private EnumListItem<InspectionResults> _inspectionResult;
        /// <summary>
        /// Set from outside this class. The validator requires it to be true, and its setter
        /// triggers validation only when the value actually flips.
        /// </summary>
        private bool _isFocusValid;
        /// <summary>
        /// Stays null until a sector default, saved data or the user sets it. It is required only
        /// while IsNextInspectionDateRequired is true, and the not-in-the-past rule runs only when
        /// it has a value.
        /// </summary>
        private DateTime? _nextInspectionDate;
        private string _oraTechId;
        private EnumListItem<SealStatusOption> _sealStatus;
        private EnumListItem<TradeSector> _tradeSectorSelected;
        /// <summary>
        /// Sub-sectors are values of the same TradeSector enum as sectors. Which sub-sector belongs
        /// to which sector is defined only by the switch in UpdateTradeSubSectorList and by the
        /// pair tables.
        /// </summary>
        private EnumListItem<TradeSector> _tradeSubSectorSelected;
        /// <summary>
        /// The four WF fields are nullable so that an empty input stays distinct from a number.
        /// WF0002 is required, and all four are range-checked against WFMinValue..WFMaxValue only
        /// when set.
        /// </summary>
        private int? _wf0002;
        private int? _wf0003Paper;
        private int? _wf0003Plastic;
        private int? _wf0004;
        private string _internalNotes;

        /// <summary>
        /// Calls only the base constructor. Header, footer and all five option collections stay
        /// null, so the list-building and initialisation methods need an instance made with the
        /// two-argument constructor.
        /// </summary>
        public ResultsViewModel()
            : base()
        {

        }

        /// <summary>
        /// Header and footer receive this instance so they can work against its state. The five
        /// option collections are created empty and later filled by UpdateLists. UpdateLists only
        /// clears and refills them, so the same collection objects stay bound for the life of the
        /// view model.
        /// </summary>
        public ResultsViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FinalFooterViewModel(this);

            InspectionResultsOptions = new ObservableCollection<EnumListItem<InspectionResults>>();
            AsFoundOptions = new ObservableCollection<EnumListItem<AsFoundResults>>();
            TradeSectorOptions = new ObservableCollection<EnumListItem<TradeSector>>();
            TradeSubSectorOptions = new ObservableCollection<EnumListItem<TradeSector>>();
            SealStatuses = new ObservableCollection<EnumListItem<SealStatusOption>>();
        }

        /// <summary>
        /// Reports to the base that this is the final screen. It is also the only screen shown here
        /// whose Save sets Complete and computes the certificate checksum.
        /// </summary>
        public override bool IsFinalViewModel => true;

        /// <summary>
        /// The as-found result chosen by the user or defaulted to Compliant_C in
        /// InitializeViewModel. The validator requires it and forbids Compliant_C together with a
        /// Rejected_R inspection result.
        /// </summary>
        public EnumListItem<AsFoundResults> AsFoundOption
        {
            get
            {
                return _asFoundOption;
            }
            set
            {
                _asFoundOption = value;
                RaisePropertyChanged(() => AsFoundOption);
                // InspectionResult is announced too because the validator ties the two fields
                // together. The Compliant_C / Rejected_R conflict is written as a rule on each
                // property, so both must be re-read when either changes.
                RaisePropertyChanged(() => InspectionResult);
            }
        }

        /// <summary>
        /// Filled by UpdateLists in a fixed order (the DC items, then the DT items, then
        /// NonMeasurement, Installation, UsageInfraction, and Compliant_C last). Each item's text
        /// is looked up in Translations by the enum name.
        /// </summary>
        public ObservableCollection<EnumListItem<AsFoundResults>> AsFoundOptions { get; set; }

        /// <summary>
        /// Free-text comments, seeded by InitializeViewModel with range and device-check text. The
        /// validator caps it at 500 characters. It becomes required when the inspection result is
        /// anything but Verified_V, or when the seal status is Audit_5.
        /// </summary>
        public string CommentsSection
        {
            get
            {
                return _commentsSection;
            }
            set
            {
                _commentsSection = value;
                RaisePropertyChanged(() => CommentsSection);
            }
        }

        /// <summary>
        /// The overall inspection verdict, chosen from Verified_V, Warning_W and Rejected_R.
        /// </summary>
        public EnumListItem<InspectionResults> InspectionResult
        {
            get
            {
                return _inspectionResult;
            }
            set
            {
                _inspectionResult = value;
                RaisePropertyChanged(() => InspectionResult);
                // AsFoundOption and CommentsSection are announced as well because their rules
                // depend on this value. A Rejected_R result conflicts with a Compliant_C as-found
                // result, and any non-Verified_V result makes comments required.
                RaisePropertyChanged(() => AsFoundOption);
                RaisePropertyChanged(() => CommentsSection);
            }
        }

        /// <summary>
        /// Holds the three verdict items built by UpdateLists, in the order Verified_V, Warning_W,
        /// Rejected_R.
        /// </summary>
        public ObservableCollection<EnumListItem<InspectionResults>> InspectionResultsOptions { get; set; }

        /// <summary>
        /// The getter returns true whatever was assigned. The setter still forwards the value to
        /// the base, but this getter never reads it back. As a result, the validator's
        /// SealStatusRequired rule, which is conditioned on this property, applies on every
        /// validation of this screen.
        /// </summary>
        public override bool IsEditingEnabled
        {
            get
            {
                return true;
            }

            set
            {
                base.IsEditingEnabled = value;
            }
        }

        /// <summary>
        /// Exposes the focus flag to the validator, which accepts only true and reports
        /// AllFieldsRequireVerification otherwise.
        /// </summary>
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                // The old value is captured before overwriting so the setter can tell a real
                // change from a repeated assignment of the same value.
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                // Validation runs only on an actual change. Setting the same value again just
                // raises the notification, which avoids re-running the rule on every redundant
                // assignment.
                if (oldValue != value)
                {
                    // IsFocus property value is changed, trigger the validation
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// Computed on each read rather than stored. It is true only when both a sector and a
        /// sub-sector are selected and the pair appears in one of the three date tables. For
        /// example, RetailFood_22 with MeatMarkets_2209 is in the five-year table, so the date is
        /// required. Logging_02 with WoodProducts_203 is in no table, so it is not.
        /// </summary>
        public bool IsNextInspectionDateRequired
        {
            get
            {
                // The null checks must come first, because the three table methods read .Value on
                // both selections without checking for null.
                if (TradeSectorSelected != null && TradeSubSectorSelected != null)
                {
                    if (GetOneYearTradeSectors() ||
                        GetTwoYearsTradeSectors() ||
                        GetFiveYearsTradeSectors())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The setter does not validate. Date validation is triggered from SetDefaultInspectionDate
        /// and by whatever runs the validator over the whole view model.
        /// </summary>
        public DateTime? NextInspectionDate
        {
            get
            {
                return _nextInspectionDate;
            }
            set
            {
                _nextInspectionDate = value;
                RaisePropertyChanged(() => NextInspectionDate);
            }
        }

        /// <summary>
        /// Seeded from the certificate's VerifierId in InitializeViewModel, overridden by
        /// inspection data when that is in use, and reloaded by Restore. The validator requires it
        /// with a length of 1 to 30.
        /// </summary>
        public string ORATechId
        {
            get
            {
                return _oraTechId;
            }
            set
            {
                _oraTechId = value;
                RaisePropertyChanged(() => ORATechId);
            }
        }

        /// <summary>
        /// Seal status item. InitializeViewModel defaults it from the device's type of inspection,
        /// and Save stores it on DeviceUseRun, not on ResultsScreenRun.
        /// </summary>
        public EnumListItem<SealStatusOption> SealStatus
        {
            get
            {
                return _sealStatus;
            }
            set
            {
                _sealStatus = value;
                RaisePropertyChanged(() => SealStatus);
                // CommentsSection is announced because choosing Audit_5 makes comments required
                // under the CommentsSectionAuditReq rule.
                RaisePropertyChanged(() => CommentsSection);
            }
        }

        /// <summary>
        /// The five seal options built by UpdateLists, from Initial_1 to Audit_5.
        /// </summary>
        public ObservableCollection<EnumListItem<SealStatusOption>> SealStatuses { get; set; }

        /// <summary>
        /// The sector list is fixed (sectors 01 to 39, then Mass_90) and rebuilt only when
        /// translations change.
        /// </summary>
        public ObservableCollection<EnumListItem<TradeSector>> TradeSectorOptions { get; set; }

        public EnumListItem<TradeSector> TradeSectorSelected
        {
            get
            {
                return _tradeSectorSelected;
            }
            set
            {
                // The field is stored before the list rebuild, because UpdateTradeSubSectorList
                // switches on TradeSectorSelected and must see the new sector.
                _tradeSectorSelected = value;
                // Setting the sector to null skips the rebuild. The previous sub-sector list and
                // selection stay in place, while SetDefaultInspectionDate sees a null sector and
                // only clears the required flag.
                if (value != null)
                {
                    UpdateTradeSubSectorList();
                }
                RaisePropertyChanged(() => TradeSectorSelected);
                // TradeSubSectorSelected is announced because the rebuild may have replaced it
                // with an item from the new list or with null.
                RaisePropertyChanged(() => TradeSubSectorSelected);
                // Runs even when the sub-sector setter already did so during the rebuild. This
                // keeps the date and the required flag in step with the final pair, including when
                // the sector was set to null.
                SetDefaultInspectionDate();
            }
        }

        /// <summary>
        /// Suggests the next inspection date from the selected pair. It sets now plus 1, 2 or 5
        /// years according to which table contains the pair. When no table matches, the date is
        /// left as it was. Because DateTime.Now is used, the time of day is kept, and the date
        /// validator compares only .Date.
        /// </summary>
        private void SetDefaultInspectionDate()
        {
            if (TradeSectorSelected != null && TradeSubSectorSelected != null)
            {
                // The three tables share no pair, so the order of these checks never changes which
                // interval is picked. A pair in none of them leaves NextInspectionDate untouched.
                if (GetOneYearTradeSectors())
                {
                    NextInspectionDate = DateTime.Now.AddYears(1);
                }
                else if (GetTwoYearsTradeSectors())
                {
                    NextInspectionDate = DateTime.Now.AddYears(2);
                }
                else if (GetFiveYearsTradeSectors())
                {
                    NextInspectionDate = DateTime.Now.AddYears(5);
                }
                // Validation runs whenever both parts are selected, even if no default was
                // applied. This way a required date error (or a past-date error on an old value)
                // appears as soon as the pair is complete.
                ValidateProperty(() => NextInspectionDate);
            }
            // Raised outside the null check so that clearing the sector or sub-sector also
            // refreshes the required flag, which then reads false.
            RaisePropertyChanged(() => IsNextInspectionDateRequired);
        }

        /// <summary>
        /// Tests the one-year table and needs both selections to be non-null. Each condition
        /// `sector != A || sub != B` is true unless the pair is exactly (A, B). Control therefore
        /// falls through every level when nothing matches and reaches return false. An exact match
        /// takes that level's else branch and returns true.
        /// </summary>
        private bool GetOneYearTradeSectors()
        {
            // The Fishing 01 pairs are sub-sectors 116, 117 and 199, which covers every sub-sector
            // that UpdateTradeSubSectorList offers under Fishing. Any complete Fishing selection
            // is therefore one-year.
            if (TradeSectorSelected.Value != TradeSector.FishingandFish_01 ||
                TradeSubSectorSelected.Value != TradeSector.FishProductsIndustry_116)
            {
                if (TradeSectorSelected.Value != TradeSector.FishingandFish_01 ||
                     TradeSubSectorSelected.Value != TradeSector.FishingIndustries_117)
                {
                    if (TradeSectorSelected.Value != TradeSector.FishingandFish_01 ||
                         TradeSubSectorSelected.Value != TradeSector.OtherFishProducts_199)
                    {
                        // The Logging 02 pairs are 202, 206, 207, 214, 215, 216 and 299.
                        // WoodProducts_203, which is also offered under Logging, is in none of the
                        // three tables. Tracing Logging_02 with WoodProducts_203 passes every test
                        // and returns false.
                        if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                             TradeSubSectorSelected.Value != TradeSector.LoggingSubType_202)
                        {
                            if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                 TradeSubSectorSelected.Value != TradeSector.Pulpand_206)
                            {
                                if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                     TradeSubSectorSelected.Value != TradeSector.RetailFuel_207)
                                {
                                    if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                         TradeSubSectorSelected.Value != TradeSector.OtherPaper_214)
                                    {
                                        if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                             TradeSubSectorSelected.Value != TradeSector.WholesalePaper_215)
                                        {
                                            if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                                 TradeSubSectorSelected.Value != TradeSector.WholesaleForest_216)
                                            {
                                                if (TradeSectorSelected.Value != TradeSector.Logging_02 ||
                                                     TradeSubSectorSelected.Value != TradeSector.OtherProducts_299)
                                                {
                                                    // The Grain 03 pairs here are only 303 and 304. The
                                                    // other Grain sub-sectors 305, 306, 308 and 399
                                                    // belong to the two-year table.
                                                    if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                                                         TradeSubSectorSelected.Value != TradeSector.CanadianGrainCommission_303)
                                                    {
                                                        if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                                                             TradeSubSectorSelected.Value != TradeSector.GrainElevatorand_304)
                                                        {
                                                            // The only RetailGasolineIndustry_18 pair in this
                                                            // table is PropaneBottleFill_1823.
                                                            // RetailPetroleumand_1801 is two-year, and the other
                                                            // sub-sectors under sector 18 appear in no table.
                                                            if (TradeSectorSelected.Value != TradeSector.RetailGasolineIndustry_18 ||
                                                                 TradeSubSectorSelected.Value != TradeSector.PropaneBottleFill_1823)
                                                            {
                                                                // Reached only when the pair matched none of the
                                                                // thirteen one-year pairs checked above.
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        return true;
                                                    }
                                                }
                                                else
                                                {
                                                    return true;
                                                }
                                            }
                                            else
                                            {
                                                return true;
                                            }
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tests the two-year table with the same nested not-this-pair pattern and the same
        /// non-null precondition. Its thirteen pairs are: Grain 03 with 305, 306, 308 and 399;
        /// Mining 05 with 502 and 599; Downstream Petroleum 06 with 601 and 603; Dairy 15 with
        /// 1501, 1504, 1507 and 1599; and RetailGasoline 18 with 1801.
        /// </summary>
        private bool GetTwoYearsTradeSectors()
        {
            if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                TradeSubSectorSelected.Value != TradeSector.FieldCropFarm_305)
            {
                if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                    TradeSubSectorSelected.Value != TradeSector.FeedIndustry_306)
                {
                    if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                        TradeSubSectorSelected.Value != TradeSector.SeedIndustry_308)
                    {
                        if (TradeSectorSelected.Value != TradeSector.Grainand_03 ||
                            TradeSubSectorSelected.Value != TradeSector.OtherGrainand_399)
                        {
                            // For Mining 05, MetalsIndustries_504 is offered as a sub-sector but
                            // is not in this or any other table, so that pair yields no default
                            // date and no date requirement.
                            if (TradeSectorSelected.Value != TradeSector.MiningandMetals_05 ||
                                TradeSubSectorSelected.Value != TradeSector.MiningIndustries_502)
                            {
                                if (TradeSectorSelected.Value != TradeSector.MiningandMetals_05 ||
                                    TradeSubSectorSelected.Value != TradeSector.OtherMining_599)
                                {
                                    if (TradeSectorSelected.Value != TradeSector.DownstreamPetroleumIndustry_06 ||
                                        TradeSubSectorSelected.Value != TradeSector.WholesalePetroleumand_601)
                                    {
                                        if (TradeSectorSelected.Value != TradeSector.DownstreamPetroleumIndustry_06 ||
                                            TradeSubSectorSelected.Value != TradeSector.WholesaleLiquefiedPetroleum_603)
                                        {
                                            // All four Dairy 15 sub-sectors that
                                            // UpdateTradeSubSectorList offers are in this table,
                                            // so any complete Dairy selection is two-year.
                                            if (TradeSectorSelected.Value != TradeSector.DairyFarms_15 ||
                                                TradeSubSectorSelected.Value != TradeSector.DairyIndustries_1501)
                                            {
                                                if (TradeSectorSelected.Value != TradeSector.DairyFarms_15 ||
                                                    TradeSubSectorSelected.Value != TradeSector.FluidMilkIndustry_1504)
                                                {
                                                    if (TradeSectorSelected.Value != TradeSector.DairyFarms_15 ||
                                                        TradeSubSectorSelected.Value != TradeSector.DairyProductsIndustries_1507)
                                                    {
                                                        if (TradeSectorSelected.Value != TradeSector.DairyFarms_15 ||
                                                            TradeSubSectorSelected.Value != TradeSector.OtherDairyProducts_1599)
                                                        {
                                                            if (TradeSectorSelected.Value != TradeSector.RetailGasolineIndustry_18 ||
                                                                TradeSubSectorSelected.Value != TradeSector.RetailPetroleumand_1801)
                                                            {
                                                                // Reached only when the pair matched none of the
                                                                // two-year pairs. SetDefaultInspectionDate then goes
                                                                // on to the five-year table.
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        return true;
                                                    }
                                                }
                                                else
                                                {
                                                    return true;
                                                }
                                            }
                                            else
                                            {
                                                return true;
                                            }
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tests the five-year table with the same pattern and non-null precondition. All six pairs
        /// use RetailFood_22, and they are exactly the six sub-sectors UpdateTradeSubSectorList
        /// offers for that sector. Any complete RetailFood_22 selection therefore gets a five-year
        /// date and a required date.
        /// </summary>
        private bool GetFiveYearsTradeSectors()
        {
            if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                TradeSubSectorSelected.Value != TradeSector.CanadianSupermarketsand_2201)
            {
                if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                    TradeSubSectorSelected.Value != TradeSector.CandyandNut_2205)
                {
                    if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                        TradeSubSectorSelected.Value != TradeSector.FruitandVegetableStores_2207)
                    {
                        if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                            TradeSubSectorSelected.Value != TradeSector.MeatMarkets_2209)
                        {
                            if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                                TradeSubSectorSelected.Value != TradeSector.OtherFoodSpecialty_2215)
                            {
                                if (TradeSectorSelected.Value != TradeSector.RetailFood_22 ||
                                    TradeSubSectorSelected.Value != TradeSector.OtherRetailFood_2299)
                                {
                                    // Reached when the pair is in none of the six RetailFood_22
                                    // pairs. By this point SetDefaultInspectionDate has also ruled
                                    // out the one- and two-year tables.
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Holds the sub-sectors of the currently selected sector only. UpdateTradeSubSectorList
        /// clears and refills it on each non-null sector change and on each translation refresh
        /// that reselects a sector.
        /// </summary>
        public ObservableCollection<EnumListItem<TradeSector>> TradeSubSectorOptions { get; set; }

        /// <summary>
        /// Unlike the sector setter, this one does not touch any list. It stores the item,
        /// announces it and re-derives the suggested date and the required flag for the new pair.
        /// </summary>
        public EnumListItem<TradeSector> TradeSubSectorSelected
        {
            get
            {
                return _tradeSubSectorSelected;
            }
            set
            {
                _tradeSubSectorSelected = value;
                RaisePropertyChanged(() => TradeSubSectorSelected);
                // Called on every assignment, including the one made inside
                // UpdateTradeSubSectorList. A sub-sector change alone can therefore set a new
                // default date that overwrites a date the user entered.
                SetDefaultInspectionDate();
            }
        }

        /// <summary>
        /// Required by the validator, and when set it must lie between WFMinValue and WFMaxValue
        /// inclusive.
        /// </summary>
        public int? WF0002
        {
            get
            {
                return _wf0002;
            }
            set
            {
                _wf0002 = value;
                RaisePropertyChanged(() => WF0002);
            }
        }

        /// <summary>
        /// Optional. When set, it is range-checked against WFMinValue..WFMaxValue in the same way
        /// as WF0004 and WF0003Plastic.
        /// </summary>
        public int? WF0003Paper
        {
            get
            {
                return _wf0003Paper;
            }
            set
            {
                _wf0003Paper = value;
                RaisePropertyChanged(() => WF0003Paper);
            }
        }

        public int? WF0003Plastic
        {
            get
            {
                return _wf0003Plastic;
            }
            set
            {
                _wf0003Plastic = value;
                RaisePropertyChanged(() => WF0003Plastic);
            }
        }

        public int? WF0004
        {
            get
            {
                return _wf0004;
            }
            set
            {
                _wf0004 = value;
                RaisePropertyChanged(() => WF0004);
            }
        }

        /// <summary>
        /// Upper bound for the WF fields. The validator compares each int WF value against it as a
        /// double, so 30 passes and 31 fails.
        /// </summary>
        public double WFMaxValue
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Lower bound for the WF fields, so 0 passes and -1 fails.
        /// </summary>
        public double WFMinValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Internal notes are never seeded by InitializeViewModel and never required. The validator
        /// only limits them to 500 characters, and Save and Restore carry them through
        /// ResultsScreenRun.
        /// </summary>
        public string InternalNotes
        {
            get
            {
                return _internalNotes;
            }
            set
            {
                _internalNotes = value;
                RaisePropertyChanged(() => InternalNotes);
            }
        }

        /// <summary>
        /// FluentValidation rules for this screen. The message arguments are keys such as
        /// "WF0002Required". Several rules use When with ApplyConditionTo.AllValidators so their
        /// Must lambdas run only once the guarded values are known to be non-null.
        /// </summary>
        public class ResultsViewModelValidator : MiraCalBaseValidator<ResultsViewModel>
        {
            public ResultsViewModelValidator()
            {
                // Fails until IsFocusValid is true. The IsFocusValid setter re-runs this rule when
                // the flag flips.
                RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
                // Only WF0002 is required. The three other WF fields are checked only for range
                // when they have a value.
                RuleFor(x => x.WF0002).NotEmpty().WithMessage("WF0002Required");

                // The HasValue condition applies to the Must check, so field.Value is read only
                // when a number exists. A null WF0002 is left to the NotEmpty rule above. For
                // example, 12 passes, while 45 fails with WF0002Length.
                RuleFor(x => x.WF0002).Must((vm, field) => field.Value >= vm.WFMinValue && field.Value <= vm.WFMaxValue)
                    .When(y => y.WF0002.HasValue, ApplyConditionTo.AllValidators).WithMessage("WF0002Length");

                // Same inclusive 0..30 pattern as WF0002 but without a required rule, so a null
                // WF0004 produces no error.
                RuleFor(x => x.WF0004).Must((vm, field) => field.Value >= vm.WFMinValue && field.Value <= vm.WFMaxValue)
                    .When(y => y.WF0004.HasValue, ApplyConditionTo.AllValidators).WithMessage("WF0004Length");

                // Same optional range check, applied to WF0003Plastic.
                RuleFor(x => x.WF0003Plastic).Must((vm, field) => field.Value >= vm.WFMinValue && field.Value <= vm.WFMaxValue)
                   .When(y => y.WF0003Plastic.HasValue, ApplyConditionTo.AllValidators).WithMessage("WF0003PlasticLength");

                // Same optional range check, applied to WF0003Paper.
                RuleFor(x => x.WF0003Paper).Must((vm, field) => field.Value >= vm.WFMinValue && field.Value <= vm.WFMaxValue)
                   .When(y => y.WF0003Paper.HasValue, ApplyConditionTo.AllValidators).WithMessage("WF0003PaperLength");

                // FluentValidation's length rule passes a null string, so this rule only enforces
                // the 500-character cap. Whether comments must be present is decided by the
                // conditional NotEmpty rules further down.
                RuleFor(x => x.CommentsSection).Length(0, 500).WithMessage("CommentsSectionLength");
                // Length(1, 30) and NotEmpty overlap. An empty string fails both and reports two
                // messages, while null passes the length rule and fails only NotEmpty.
                RuleFor(x => x.ORATechId).Length(1, 30).WithMessage("ORATechIdLength");
                RuleFor(x => x.ORATechId).NotEmpty().WithMessage("ORATechIdRequired");

                // The date must be present only while the selected pair is in one of the three
                // tables. Otherwise a null date is accepted.
                RuleFor(x => x.NextInspectionDate).NotNull().When(x => x.IsNextInspectionDateRequired).WithMessage("NextInspectionDateRequired");

                // Compares calendar dates only, so today passes, yesterday fails, and a default
                // built from DateTime.Now plus some years passes regardless of its time of day.
                // The rule is skipped when no date is set.
                RuleFor(x => x.NextInspectionDate).Must((vm, p) => vm.NextInspectionDate.HasValue && vm.NextInspectionDate.Value.Date >= DateTime.Now.Date)
                    .When(vm => vm.NextInspectionDate.HasValue, ApplyConditionTo.AllValidators).WithMessage("NextInspectionDateCannotBeFromThePast");

                // The item must be selected. InitializeViewModel pre-selects Compliant_C unless
                // the certificate has failed or its as-found tests were skipped.
                RuleFor(x => x.AsFoundOption).NotEmpty().WithMessage("AsFoundRequired");
                // A null verdict fails this rule, which also turns off the comments rule at 633,
                // since that rule needs a result to be set.
                RuleFor(x => x.InspectionResult).NotEmpty().WithMessage("InspectionResultsReqired");

                // Comments become mandatory for any chosen verdict other than Verified_V. For
                // example, Warning_W with empty comments fails, while Verified_V with empty
                // comments passes.
                RuleFor(x => x.CommentsSection).NotEmpty().When(y => y.InspectionResult != null && y.InspectionResult.Value != InspectionResults.InspectionResultVerified_V).WithMessage("CommentsSectionRequired");

                // IsEditingEnabled always returns true here, so a missing seal status is reported
                // on every validation of this screen.
                RuleFor(x => x.SealStatus).NotEmpty().When(x => x.IsEditingEnabled).WithMessage("SealStatusRequired");
                // For initial inspection types (InitialFactory_A1, InitialField_A2, Initial_M1,
                // Initial_M2), only Initial_1 or Audit_5 is accepted, and null fails as well.
                // InitializeViewModel defaults these types to Initial_1, which satisfies the rule.
                // The rule is skipped when the device has no type of inspection.
                RuleFor(x => x.SealStatus).Must((vm, m) => m != null && (m.Value == SealStatusOption.SealStatusInitial_1 || m.Value == SealStatusOption.SealStatusAudit_5)).When(x => x.CurrentCertificate.Device.TypeOfInspection.HasValue && (x.CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialFactory_A1 || x.CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialField_A2 || x.CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Initial_M1 || x.CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Initial_M2), ApplyConditionTo.AllValidators).WithMessage("SealStatusForInitialInspection");

                // Compliant_C as found cannot stand with a Rejected_R verdict. The condition
                // checks both for null before the Must reads x.Value.
                RuleFor(x => x.AsFoundOption).Must((vm, x) => x.Value != AsFoundResults.Compliant_C).When(y => y.AsFoundOption != null && y.InspectionResult != null && y.InspectionResult.Value == InspectionResults.InspectionResultRejected_R, ApplyConditionTo.AllValidators)
                    .WithMessage("AsFoundCInspectionResultR");

                // Mirror of the previous rule on the other property, under the same message key,
                // so the conflict is flagged on whichever field is being validated.
                RuleFor(x => x.InspectionResult).Must((vm, x) => x.Value != InspectionResults.InspectionResultRejected_R).When(y => y.InspectionResult != null && y.AsFoundOption != null && y.AsFoundOption.Value == AsFoundResults.Compliant_C, ApplyConditionTo.AllValidators)
                    .WithMessage("AsFoundCInspectionResultR");

                // Only a length cap. Null passes, as with CommentsSection.
                RuleFor(x => x.InternalNotes).Length(0, 500).WithMessage("InternalNotesLength");

                // An Audit_5 seal status requires comments whatever the verdict is. The SealStatus
                // setter announces CommentsSection so that this rule is re-evaluated.
                RuleFor(x => x.CommentsSection).NotEmpty().When(y => y.SealStatus != null && y.SealStatus.Value == SealStatusOption.SealStatusAudit_5)
                    .WithMessage("CommentsSectionAuditReq");
            }
        }

        /// <summary>
        /// This screen contributes no child messages to the base.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Builds the screen's starting state, and the order of steps matters. It sets the current
        /// option, runs base initialisation, builds translated lists, then picks defaults
        /// (as-found, tech id, seal status). Sectors and the date come from inspection data or the
        /// specification, and then CommentsSection gets range and device-check text appended.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Receives the parsed strain-load value in whichever strain branch below runs.
            double span;
            // Set before the base initialisation runs. The comment at the end of Save also relies
            // on the current option being Option1 on this screen.
            CurrentCertificate.CurrentOption = PRIRONOR.Certificates.Common.Models.Options.Option1;
            base.InitializeViewModel();
            // Nothing is selected yet, so UpdateTranslationsLocal falls back to the values saved
            // in ResultsScreenRun and DeviceUseRun while it builds the lists and reselects items.
            UpdateTranslationsLocal();
            // Subscribed after the first build, so later edits to the translation dictionary
            // rebuild the lists and reselect the current items by value.
            Translations.CollectionChanged += TranslationsCollectionChanged;
            // Rebuilds the lists again with fresh items. The default lookups below search these
            // new items.
            UpdateLists();
            // Compliant_C is pre-selected only when the certificate has not failed and the
            // as-found tests were not skipped. Otherwise the as-found choice is left to the user
            // or to any saved value.
            if (!CurrentCertificate.IsCertificateFailed && !CurrentCertificate.SkipAsFoundTests) AsFoundOption = AsFoundOptions.FirstOrDefault(y => y.Value == AsFoundResults.Compliant_C);
            ORATechId = CurrentCertificate.VerifierId;
            // Seal status defaults depend on the inspection type: Subsequent_A3 and
            // Reeximination_A7 get Intact_2, and the four initial types get Initial_1. For any
            // other type, or when no type is set, the selection from UpdateTranslationsLocal is
            // kept.
            if (CurrentCertificate.Device.TypeOfInspection.HasValue)
            {
                if (CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Subsequent_A3 || CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Reeximination_A7)
                {
                    SealStatus = SealStatuses.FirstOrDefault(y => y.Value == SealStatusOption.SealStatusIntact_2);
                }
                else if (CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialFactory_A1 || CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialField_A2 || CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Initial_M1 || CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.Initial_M2)
                {
                    SealStatus = SealStatuses.FirstOrDefault(y => y.Value == SealStatusOption.SealStatusInitial_1);
                }
            }
            // Inspection data takes precedence over the specification, and only one of the two
            // sources is used.
            if (CurrentCertificate.InspectionData.UseInspectionData)
            {
                // Setting the sector rebuilds the sub-sector list before the next line looks up
                // the stored sub-sector in it. If the order were reversed, the lookup would search
                // the previous sector's list.
                TradeSectorSelected = TradeSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.InspectionData.TradeSector);
                TradeSubSectorSelected = TradeSubSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.InspectionData.TradeSubSector);
                // Assigned after both sector setters, so the stored date replaces any default they
                // suggested. A null stored date clears that default.
                NextInspectionDate = CurrentCertificate.InspectionData.NextInspectionDate;
                ORATechId = CurrentCertificate.InspectionData.ORATechIdNumber;
            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                // Only the sectors come from the specification. The next inspection date therefore
                // stays as suggested by the setters' pair tables.
                TradeSectorSelected = TradeSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.TradeSector);
                TradeSubSectorSelected = TradeSubSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.TradeSubSector);
            }

            // Multi-range devices get a summary of each range's capacity and verification value
            // appended to the comments.
            if (CurrentCertificate.Device.Ranges.Count > 1)
            {
                // The opening phrase is the MultiScale template, filled with the MultiRange text
                // for devices of type RangeType.Divisions and with the MultiInterval text
                // otherwise.
                var ranges = string.Format(Translations["MultiScale"], CurrentCertificate.Device.InstrumentType == RangeType.Divisions ? this.Translations["MultiRange"] : this.Translations["MultiInterval"]);
                for (int i = 0; i < CurrentCertificate.Device.Ranges.Count; i++)
                {
                    var range = CurrentCertificate.Device.Ranges[i];
                    // Each range adds " <Range text> n <max><unit> x <verification><unit>,". With
                    // two ranges, a max of 30 and a verification of 0.01 in kg, the first piece
                    // reads " Range 1 30kg x 0.01kg,".
                    ranges += " " + this.Translations["Range"] + " " + (i + 1) + " " + range.MaxCapacity.ActualValue + CurrentCertificate.Device.UnitOfMeasure + " x " + range.Verification.ActualValue + CurrentCertificate.Device.UnitOfMeasure + ",";
                }

                // Drops the trailing comma left by the last range. Count is greater than 1 here,
                // so the loop has appended at least one comma to remove.
                ranges = ranges.Remove(ranges.Length - 1);
                CommentsSection += " " + ranges;
            }


            // Each device-check flag that is set appends its translated sentence in this fixed
            // order. The portable-unit sentence is formatted with the date one year from today, in
            // the current culture's short date format.
            if (CurrentCertificate.DeviceCommentsRun.PortableUnitNotMeetsReq)
                CommentsSection += " " + String.Format(Translations["PortableUnitNotMeetsReq"],
                    DateTime.Today.AddYears(1).ToShortDateString());
            if (CurrentCertificate.DeviceCommentsRun.LeversAdequateNotMeetsReq)
                CommentsSection += " " + Translations["LeversAdequateNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.DeviceProtectedNotMeetsReq)
                CommentsSection += " " + Translations["DeviceProtectedNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.ApproachDepartNotMeetsReq)
                CommentsSection += " " + Translations["ApproachDepartNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.ScaleMarksNotMeetsReq)
                CommentsSection += " " + Translations["ScaleMarksNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.WordsSymbolsNotMeetsReq)
                CommentsSection += " " + Translations["WordsSymbolsNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.ReturnToZeroNotMeetsReq)
                CommentsSection += " " + Translations["ReturnToZeroNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.DisplayWorkingNotMeetsReq)
                CommentsSection += " " + Translations["DisplayWorkingNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.DisplayIndicationNotMeetsReq)
                CommentsSection += " " + Translations["DisplayIndicationNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.PositionedForCustomerNotMeetsReq)
                CommentsSection += " " + Translations["PositionedForCustomerNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.PrinterPresentNotMeetsReq)
                CommentsSection += " " + Translations["PrinterPresentNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.RegisterTapeNotMeetsReq)
                CommentsSection += " " + Translations["RegisterTapeNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.PrintNewTicketNotMeetsReq)
                CommentsSection += " " + Translations["PrintNewTicketNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.PrinterValuesNotMeetsRequirement)
                CommentsSection += " " + Translations["PrinterValuesNotMeetsRequirement"];
            if (CurrentCertificate.DeviceCommentsRun.ReceivingElementNotMeetsReq)
                CommentsSection += " " + Translations["ReceivingElementNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.DeviceInstalledNotMeetsReq)
                CommentsSection += " " + Translations["DeviceInstalledNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.IntendedUseNotMeetsReq)
                CommentsSection += " " + Translations["IntendedUseNotMeetsReq"];
            if (CurrentCertificate.DeviceCommentsRun.SleepModeNotMeetsReq)
                CommentsSection += " " + Translations["SleepModeNotMeetsReq"];
            // This is the last of the device-check flags. Every piece starts with a space, which
            // is why the final TrimStart is needed.
            if (CurrentCertificate.DeviceCommentsRun.TareWorkingNotMeetsReq)
                CommentsSection += " " + Translations["TareWorkingNotMeetsReq"];

            // The vehicle-device strain check needs the strain load to be performed and both
            // StrainLoad and its Test to exist. Non-vehicle devices go to the
            // ErrorOfIndicationStrain branch instead.
            if (CurrentCertificate.Device.IsVehicleDevice && CurrentCertificate.PerformStrainLoad && CurrentCertificate.StrainLoad != null && CurrentCertificate.StrainLoad.Test != null)
            {
                // At least one result set must exist. That guarantees the AsFound fallback on the
                // next line is reached only when AsFoundResults is non-null.
                if (CurrentCertificate.StrainLoad.Test.AsLeftResults != null || CurrentCertificate.StrainLoad.Test.AsFoundResults != null)
                {
                    // The heaviest applied weight across the strain test points is compared with
                    // the parsed scale-blanks value.
                    var max = CurrentCertificate.StrainLoad.Test.TestPoints.Max(x => x.WeightsApplied);
                    // The as-left text is preferred, and the as-found text is used only when no
                    // as-left results exist. The note is appended only if the text parses as a
                    // double and the maximum weight is not almost equal to it.
                    if ((CurrentCertificate.StrainLoad.Test.AsLeftResults != null ? double.TryParse(CurrentCertificate.StrainLoad.Test.AsLeftResults.ScaleBlanksSTP18Text, out span) : double.TryParse(CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Text, out span))
                        && !max.ActualValue.AlmostEqual(span))
                    {
                        // The DeviceInspected template receives the maximum weight and the device
                        // unit.
                        CommentsSection += " " + string.Format(Translations["DeviceInspected"], max.ActualValue, CurrentCertificate.Device.UnitOfMeasure);
                    }
                }
            }
            else if (!CurrentCertificate.Device.IsVehicleDevice && CurrentCertificate.ErrorOfIndicationStrain != null && CurrentCertificate.ErrorOfIndicationStrain.Test.PerformStrainLoad && CurrentCertificate.ErrorOfIndicationStrain.StrainLoadTestPoints > 0
                && (CurrentCertificate.ErrorOfIndicationStrain.Test.AsLeftResults != null || CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults != null))
            {
                // Reached only for non-vehicle devices whose ErrorOfIndicationStrain test performs
                // strain load, has more than zero strain test points and has at least one result
                // set.
                var max = CurrentCertificate.ErrorOfIndicationStrain.Test.StrainTestPoints.Max(x => x.WeightsApplied);
                // Chooses the as-left or as-found text as in the vehicle branch. Here the operands
                // are joined with the non-short-circuit &, so AlmostEqual is evaluated even when
                // parsing fails (span is then 0). The comment is added only when both operands are
                // true.
                if ((CurrentCertificate.ErrorOfIndicationStrain.Test.AsLeftResults != null ? double.TryParse(CurrentCertificate.ErrorOfIndicationStrain.Test.AsLeftResults.ScaleBlanksSTP18Text, out span) : double.TryParse(CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.ScaleBlanksSTP18Text, out span))
                    & !max.ActualValue.AlmostEqual(span))
                {
                    // Same DeviceInspected note as the vehicle branch, using the maximum of
                    // StrainTestPoints.
                    CommentsSection += " " + String.Format(Translations["DeviceInspected"], max.ActualValue, CurrentCertificate.Device.UnitOfMeasure);
                }
            }

            // Removes the single leading space from the first appended piece. The check skips the
            // trim when nothing was appended and the text is still null or empty.
            if (!string.IsNullOrEmpty(CommentsSection))
                CommentsSection = CommentsSection.TrimStart();
        }

        /// <summary>
        /// Restores the saved screen values after the base restore. Setting the sector before the
        /// sub-sector matters, because the sector setter rebuilds the sub-sector list.
        /// NextInspectionDate is read back after the sector setters, so the saved date replaces
        /// the suggested default date.
        /// </summary>
        public override void Restore(PRIRONOR.Certificates.Common.Models.Options option)
        {
            base.Restore(option);
            // Each lookup yields null when the saved value is null or is not in the current list,
            // because FirstOrDefault finds no match.
            AsFoundOption = AsFoundOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ResultsScreenRun.AsFoundOption);
            InspectionResult = InspectionResultsOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ResultsScreenRun.InspectionResult);
            // The sector setter rebuilds the sub-sector list, so the sub-sector lookup on the next
            // line searches the list for the restored sector.
            TradeSectorSelected = TradeSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ResultsScreenRun.TradeSector);
            TradeSubSectorSelected = TradeSubSectorOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ResultsScreenRun.TradeSubSector);
            NextInspectionDate = CurrentCertificate.ResultsScreenRun.NextInspectionDate;
            // Replaces whatever comment text is present, including any text InitializeViewModel
            // built, with the saved comments.
            CommentsSection = CurrentCertificate.ResultsScreenRun.CommentsSection;
            WF0002 = CurrentCertificate.ResultsScreenRun.WF0002;
            WF0003Paper = CurrentCertificate.ResultsScreenRun.WF0003Paper;
            WF0003Plastic = CurrentCertificate.ResultsScreenRun.WF0003Plastic;
            WF0004 = CurrentCertificate.ResultsScreenRun.WF0004;
            ORATechId = CurrentCertificate.ResultsScreenRun.ORATechId;
            // Seal status is read from DeviceUseRun, the same place Save writes it and
            // UpdateTranslationsLocal falls back to.
            SealStatus = SealStatuses.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceUseRun.SealStatus);
            InternalNotes = CurrentCertificate.ResultsScreenRun.InternalNotes;
        }

        /// <summary>
        /// Intentionally propagates nothing to a parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// Like UpdateParentErrors, this hook passes nothing up.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Rebuilds the sub-sector list for the selected sector and keeps the current sub-sector
        /// when the new list still offers it. For example, moving from Grain_03 with
        /// SeedIndustry_308 to Logging_02 finds no 308 item, so the sub-sector becomes null.
        /// </summary>
        public void UpdateTradeSubSectorList()
        {
            // The value is captured before the list is cleared. With nothing selected yet, it
            // falls back to the saved ResultsScreenRun sub-sector, which lets initial loads
            // reselect it.
            var currentTradeSubSector = TradeSubSectorSelected != null ? TradeSubSectorSelected.Value : CurrentCertificate.ResultsScreenRun.TradeSubSector;

            TradeSubSectorOptions.Clear();
            if (TradeSectorSelected != null)
            {
                // Each case adds that sector's fixed sub-sectors, with text from Translations
                // keyed by the enum name. A sector value with no case leaves the list empty.
                switch (TradeSectorSelected.Value)
                {
                    // All three Fishing sub-sectors are in the one-year date table.
                    case TradeSector.FishingandFish_01:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FishProductsIndustry_116, Translations[TradeSector.FishProductsIndustry_116.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FishingIndustries_117, Translations[TradeSector.FishingIndustries_117.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherFishProducts_199, Translations[TradeSector.OtherFishProducts_199.ToString()]));
                        break;
                    // Seven of these eight Logging sub-sectors are one-year. WoodProducts_203 is
                    // in no date table.
                    case TradeSector.Logging_02:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LoggingSubType_202, Translations[TradeSector.LoggingSubType_202.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WoodProducts_203, Translations[TradeSector.WoodProducts_203.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Pulpand_206, Translations[TradeSector.Pulpand_206.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RetailFuel_207, Translations[TradeSector.RetailFuel_207.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherPaper_214, Translations[TradeSector.OtherPaper_214.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WholesalePaper_215, Translations[TradeSector.WholesalePaper_215.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WholesaleForest_216, Translations[TradeSector.WholesaleForest_216.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherProducts_299, Translations[TradeSector.OtherProducts_299.ToString()]));
                        break;
                    // 303 and 304 are one-year, while 305, 306, 308 and 399 are two-year.
                    case TradeSector.Grainand_03:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CanadianGrainCommission_303, Translations[TradeSector.CanadianGrainCommission_303.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.GrainElevatorand_304, Translations[TradeSector.GrainElevatorand_304.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FieldCropFarm_305, Translations[TradeSector.FieldCropFarm_305.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FeedIndustry_306, Translations[TradeSector.FeedIndustry_306.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SeedIndustry_308, Translations[TradeSector.SeedIndustry_308.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherGrainand_399, Translations[TradeSector.OtherGrainand_399.ToString()]));
                        break;
                    // None of these Upstream Petroleum pairs is in a date table, so picking them
                    // sets no default date and no date requirement.
                    case TradeSector.UpstreamPetroleumIndustry_04:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CrudePetroleum_408, Translations[TradeSector.CrudePetroleum_408.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ServicesIncidentalto_410, Translations[TradeSector.ServicesIncidentalto_410.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PipelineTransportIndustries_411, Translations[TradeSector.PipelineTransportIndustries_411.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherUpstreamPetroleum_499, Translations[TradeSector.OtherUpstreamPetroleum_499.ToString()]));
                        break;
                    // MiningIndustries_502 and OtherMining_599 are two-year. MetalsIndustries_504
                    // has no date rule.
                    case TradeSector.MiningandMetals_05:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MiningIndustries_502, Translations[TradeSector.MiningIndustries_502.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MetalsIndustries_504, Translations[TradeSector.MetalsIndustries_504.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherMining_599, Translations[TradeSector.OtherMining_599.ToString()]));
                        break;
                    // Both Downstream Petroleum sub-sectors are two-year.
                    case TradeSector.DownstreamPetroleumIndustry_06:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WholesalePetroleumand_601, Translations[TradeSector.WholesalePetroleumand_601.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WholesaleLiquefiedPetroleum_603, Translations[TradeSector.WholesaleLiquefiedPetroleum_603.ToString()]));
                        break;
                    case TradeSector.LivestockandPoultry_07:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LivestockIndustry_701, Translations[TradeSector.LivestockIndustry_701.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PoultryIndustries_703, Translations[TradeSector.PoultryIndustries_703.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LivestockProductsIndustries_719, Translations[TradeSector.LivestockProductsIndustries_719.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherLivestockIndustries_799, Translations[TradeSector.OtherLivestockIndustries_799.ToString()]));
                        break;
                    case TradeSector.ElectricityIndustry_08:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ElectricityIndustrySubType_801, Translations[TradeSector.ElectricityIndustrySubType_801.ToString()]));
                        break;
                    case TradeSector.FoodandBeverage_09:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.BakeryProductsIndustries_903, Translations[TradeSector.BakeryProductsIndustries_903.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SugarandChocolate_905, Translations[TradeSector.SugarandChocolate_905.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FoodWholesale_910, Translations[TradeSector.FoodWholesale_910.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.VegetableOilMills_914, Translations[TradeSector.VegetableOilMills_914.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SoftDrinkIndustry_920, Translations[TradeSector.SoftDrinkIndustry_920.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Caneand_922, Translations[TradeSector.Caneand_922.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherFoodProducts_999, Translations[TradeSector.OtherFoodProducts_999.ToString()]));
                        break;
                    case TradeSector.ChemicalProductsIndustry_10:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Pharmaceuticaland_1002, Translations[TradeSector.Pharmaceuticaland_1002.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.IndustrialChemicalsIndustries_1004, Translations[TradeSector.IndustrialChemicalsIndustries_1004.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PaintsandVarnishes_1006, Translations[TradeSector.PaintsandVarnishes_1006.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PrintingInkIndustry_1008, Translations[TradeSector.PrintingInkIndustry_1008.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AgriculturalChemicalIndustries_1010, Translations[TradeSector.AgriculturalChemicalIndustries_1010.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherAgricultural_1012, Translations[TradeSector.OtherAgricultural_1012.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SoapsandCleaning_1020, Translations[TradeSector.SoapsandCleaning_1020.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CosmeticandToiletries_1030, Translations[TradeSector.CosmeticandToiletries_1030.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherChemicalProducts_1099, Translations[TradeSector.OtherChemicalProducts_1099.ToString()]));
                        break;
                    case TradeSector.NaturalGasDistribution_11:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.NaturalGasDistributionSubType_1101, Translations[TradeSector.NaturalGasDistributionSubType_1101.ToString()]));
                        break;
                    case TradeSector.TextileIndustries_12:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TextileIndustriesSubType_1203, Translations[TradeSector.TextileIndustriesSubType_1203.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherTextile_1299, Translations[TradeSector.OtherTextile_1299.ToString()]));
                        break;
                    case TradeSector.TelecommunicationIndustry_13:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TelecommunicationIndustrySubType_1301, Translations[TradeSector.TelecommunicationIndustrySubType_1301.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherTelecommunicationIndustry_1399, Translations[TradeSector.OtherTelecommunicationIndustry_1399.ToString()]));
                        break;
                    case TradeSector.SteamIndustry_14:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SteamIndustrySubType_1401, Translations[TradeSector.SteamIndustrySubType_1401.ToString()]));
                        break;
                    // All four Dairy sub-sectors are two-year.
                    case TradeSector.DairyFarms_15:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DairyIndustries_1501, Translations[TradeSector.DairyIndustries_1501.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FluidMilkIndustry_1504, Translations[TradeSector.FluidMilkIndustry_1504.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DairyProductsIndustries_1507, Translations[TradeSector.DairyProductsIndustries_1507.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherDairyProducts_1599, Translations[TradeSector.OtherDairyProducts_1599.ToString()]));
                        break;
                    case TradeSector.FurandSkin_16:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FurStores_1601, Translations[TradeSector.FurStores_1601.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FursandSkins_1603, Translations[TradeSector.FursandSkins_1603.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherManufacturedProducts_1699, Translations[TradeSector.OtherManufacturedProducts_1699.ToString()]));
                        break;
                    case TradeSector.WaterIndustry_17:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WaterUtilities_1701, Translations[TradeSector.WaterUtilities_1701.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WaterBulkDeliveries_1703, Translations[TradeSector.WaterBulkDeliveries_1703.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SepticServices_1705, Translations[TradeSector.SepticServices_1705.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherWaterIndustries_1709, Translations[TradeSector.OtherWaterIndustries_1709.ToString()]));
                        break;
                    // RetailPetroleumand_1801 is two-year and PropaneBottleFill_1823 is one-year.
                    // The other seven sub-sectors here carry no date rule.
                    case TradeSector.RetailGasolineIndustry_18:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RetailPetroleumand_1801, Translations[TradeSector.RetailPetroleumand_1801.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AutomotivePropaneRetailers_1804, Translations[TradeSector.AutomotivePropaneRetailers_1804.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FuelDispensersat_1805, Translations[TradeSector.FuelDispensersat_1805.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Servicestationswith_1808, Translations[TradeSector.Servicestationswith_1808.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TruckMetersUsed_1809, Translations[TradeSector.TruckMetersUsed_1809.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RefuellersatLocal_1813, Translations[TradeSector.RefuellersatLocal_1813.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FuelDispensersatLocalAirports_1815, Translations[TradeSector.FuelDispensersatLocalAirports_1815.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PropaneBottleFill_1823, Translations[TradeSector.PropaneBottleFill_1823.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherRetailPetroleum_1899, Translations[TradeSector.OtherRetailPetroleum_1899.ToString()]));
                        break;
                    case TradeSector.FruitAndVegetable_19:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FruitandVegetableSubSector_1901, Translations[TradeSector.FruitandVegetableSubSector_1901.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FruitandOther_1903, Translations[TradeSector.FruitandOther_1903.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PotatoFarms_1905, Translations[TradeSector.PotatoFarms_1905.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.HorticulturalSpecialties_1907, Translations[TradeSector.HorticulturalSpecialties_1907.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherFruitand_1999, Translations[TradeSector.OtherFruitand_1999.ToString()]));
                        break;
                    case TradeSector.MetalScrapIndustry_20:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AutomobileWrecking_2006, Translations[TradeSector.AutomobileWrecking_2006.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherScrapMetal_2099, Translations[TradeSector.OtherScrapMetal_2099.ToString()]));
                        break;
                    case TradeSector.TransportationIndustry_21:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PostalandCourier_2101, Translations[TradeSector.PostalandCourier_2101.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AirCargoTransportation_2103, Translations[TradeSector.AirCargoTransportation_2103.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TruckTransportIndustry_2107, Translations[TradeSector.TruckTransportIndustry_2107.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RailwayTransportIndustry_2109, Translations[TradeSector.RailwayTransportIndustry_2109.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ShipTransportationIndustry_2111, Translations[TradeSector.ShipTransportationIndustry_2111.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherTransportationIndustries_2199, Translations[TradeSector.OtherTransportationIndustries_2199.ToString()]));
                        break;
                    // All six RetailFood sub-sectors are five-year.
                    case TradeSector.RetailFood_22:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CanadianSupermarketsand_2201, Translations[TradeSector.CanadianSupermarketsand_2201.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CandyandNut_2205, Translations[TradeSector.CandyandNut_2205.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FruitandVegetableStores_2207, Translations[TradeSector.FruitandVegetableStores_2207.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MeatMarkets_2209, Translations[TradeSector.MeatMarkets_2209.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherFoodSpecialty_2215, Translations[TradeSector.OtherFoodSpecialty_2215.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherRetailFood_2299, Translations[TradeSector.OtherRetailFood_2299.ToString()]));
                        break;
                    case TradeSector.WasteCollectiona_23:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WasteCollectionandSubType_2301, Translations[TradeSector.WasteCollectionandSubType_2301.ToString()]));
                        break;
                    case TradeSector.TaxiCabIndustry_24:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TaxiCabIndustrySubSector_2401, Translations[TradeSector.TaxiCabIndustrySubSector_2401.ToString()]));
                        break;
                    case TradeSector.ParkingLots_25:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ParkingLotsSubSector_2501, Translations[TradeSector.ParkingLotsSubSector_2501.ToString()]));
                        break;
                    case TradeSector.TobaccoIndustry_26:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TobaccoProductsIndustry_2601, Translations[TradeSector.TobaccoProductsIndustry_2601.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LeafTobaccoIndustry_2603, Translations[TradeSector.LeafTobaccoIndustry_2603.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherTobaccoIndustries_2699, Translations[TradeSector.OtherTobaccoIndustries_2699.ToString()]));
                        break;
                    case TradeSector.QuarriesNadSand_27:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Quarries_2701, Translations[TradeSector.Quarries_2701.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SandandGravel_2704, Translations[TradeSector.SandandGravel_2704.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Other_2799, Translations[TradeSector.Other_2799.ToString()]));
                        break;
                    case TradeSector.NonMettalicMinerals_28:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ConcreteProductsIndustry_2806, Translations[TradeSector.ConcreteProductsIndustry_2806.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherNonMetallicMinerals_2899, Translations[TradeSector.OtherNonMetallicMinerals_2899.ToString()]));
                        break;
                    case TradeSector.TradeContractorWater_29:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TradeContractorWaterSubType_2901, Translations[TradeSector.TradeContractorWaterSubType_2901.ToString()]));
                        break;
                    case TradeSector.HoneyandOther_30:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.HoneyandOtherSubType_3001, Translations[TradeSector.HoneyandOtherSubType_3001.ToString()]));
                        break;
                    case TradeSector.AlcoholicBeverages_31:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AlcoholicBeveragesWholesale_3101, Translations[TradeSector.AlcoholicBeveragesWholesale_3101.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DistilleryProductsIndustry_3103, Translations[TradeSector.DistilleryProductsIndustry_3103.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.BreweryProductsIndustry_3105, Translations[TradeSector.BreweryProductsIndustry_3105.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WineIndustry_3107, Translations[TradeSector.WineIndustry_3107.ToString()]));
                        break;
                    case TradeSector.CarAndTruck_32:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CarAndTruckSubType_3201, Translations[TradeSector.CarAndTruckSubType_3201.ToString()]));
                        break;
                    case TradeSector.PreciusMetalsStones_33:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.JewelryandPrecious_3301, Translations[TradeSector.JewelryandPrecious_3301.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherPreciousMetals_3399, Translations[TradeSector.OtherPreciousMetals_3399.ToString()]));
                        break;
                    case TradeSector.PieceGoodsWholesale_34:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PieceGoodsWholesaleSubType_3401, Translations[TradeSector.PieceGoodsWholesaleSubType_3401.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FloorCoveringsWholesale_3403, Translations[TradeSector.FloorCoveringsWholesale_3403.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FloorCoveringStores_3404, Translations[TradeSector.FloorCoveringStores_3404.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FabricandYarn_3405, Translations[TradeSector.FabricandYarn_3405.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DraperyStores_3407, Translations[TradeSector.DraperyStores_3407.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherPieceGoods_3499, Translations[TradeSector.OtherPieceGoods_3499.ToString()]));
                        break;
                    case TradeSector.LaundriesAndCleaners_35:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LaundriesAndCleanersSubType_3505, Translations[TradeSector.LaundriesAndCleanersSubType_3505.ToString()]));
                        break;
                    case TradeSector.GeneralMerchandiseWholesale_36:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.GeneralMerchandiseWholesaleSubType_3601, Translations[TradeSector.GeneralMerchandiseWholesaleSubType_3601.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherGeneralMerchandise_3699, Translations[TradeSector.OtherGeneralMerchandise_3699.ToString()]));
                        break;
                    case TradeSector.RubberProducts_37:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RubberProductsManufacturing_3701, Translations[TradeSector.RubberProductsManufacturing_3701.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherRubberProducts_3799, Translations[TradeSector.OtherRubberProducts_3799.ToString()]));
                        break;
                    case TradeSector.VendingMachines_38:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.VendingMachinesSubType_3801, Translations[TradeSector.VendingMachinesSubType_3801.ToString()]));
                        break;
                    case TradeSector.HardwareStores_39:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.HardwareStoresSubType_3901, Translations[TradeSector.HardwareStoresSubType_3901.ToString()]));
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.OtherHardwareProducts_3999, Translations[TradeSector.OtherHardwareProducts_3999.ToString()]));
                        break;
                    // Mass_90 is the one sector numbered outside the 01 to 39 run, and it has a
                    // single sub-sector.
                    case TradeSector.Mass_90:
                        TradeSubSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MassSubType_9001, Translations[TradeSector.MassSubType_9001.ToString()]));
                        break;
                }
            }
            // Reselects by value among the new items. The sub-sector setter then re-derives the
            // suggested date and the required flag for the resulting pair.
            TradeSubSectorSelected = TradeSubSectorOptions.FirstOrDefault(x => x.Value == currentTradeSubSector);
        }

        /// <summary>
        /// Stores the screen's values on the certificate, then finalises it. The completion flag
        /// and the checksum come last so that they cover everything written before them.
        /// </summary>
        protected override void Save()
        {
            // The base save runs first. Everything after it writes into CurrentCertificate.
            base.Save();
            // The casts to nullable give both branches of each conditional the same type, so an
            // unset selection is stored as null.
            CurrentCertificate.ResultsScreenRun.AsFoundOption = AsFoundOption != null ? (AsFoundResults?)AsFoundOption.Value : null;
            CurrentCertificate.ResultsScreenRun.InspectionResult = InspectionResult != null ? (InspectionResults?)InspectionResult.Value : null;
            CurrentCertificate.ResultsScreenRun.TradeSector = TradeSectorSelected != null ? (TradeSector?)TradeSectorSelected.Value : null;
            CurrentCertificate.ResultsScreenRun.TradeSubSector = TradeSubSectorSelected != null ? (TradeSector?)TradeSubSectorSelected.Value : null;
            // Seal status is stored on DeviceUseRun rather than ResultsScreenRun. Restore and
            // UpdateTranslationsLocal read it back from the same place.
            CurrentCertificate.DeviceUseRun.SealStatus = SealStatus != null ? (SealStatusOption?)SealStatus.Value : (SealStatusOption?)null;
            
            CurrentCertificate.ResultsScreenRun.CommentsSection = CommentsSection;
            CurrentCertificate.ResultsScreenRun.WF0002 = WF0002;
            CurrentCertificate.ResultsScreenRun.WF0003Paper = WF0003Paper;
            CurrentCertificate.ResultsScreenRun.WF0003Plastic = WF0003Plastic;
            CurrentCertificate.ResultsScreenRun.WF0004 = WF0004;
            CurrentCertificate.ResultsScreenRun.ORATechId = ORATechId;
            CurrentCertificate.ResultsScreenRun.NextInspectionDate = NextInspectionDate;
            CurrentCertificate.ResultsScreenRun.InternalNotes = InternalNotes;
            // The summary (verdict and uncertainty) of the passes performed (the current option is
            // Option1 here): as left once the decision went on to it; then the certificate is
            // complete and its checksum is taken over it as saved.
            CurrentCertificate.SaveSummaryInformation(CurrentCertificate.OptionsPerformed == UniqueOption.OptionAsLeft ? Options.AsLeft : Options.AsFound);
            // Set before serialising, so the checksum is computed over a certificate that is
            // already marked complete.
            CurrentCertificate.Complete = true;
            // The checksum covers the whole serialised certificate as it stands here. Any change
            // made to the certificate after this line is not reflected in it.
            CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
            // Keeps a clone of this view model as it was when saved.
            PreviousCopy = this.Clone<ResultsViewModel>();
        }

        /// <summary>
        /// Called when the base hands over a new translation dictionary. The lists are rebuilt only
        /// when Translations is non-null, since UpdateLists indexes into it.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        /// <summary>
        /// Handles in-place edits to the translation dictionary subscribed in InitializeViewModel.
        /// It rebuilds every list and reselects current values.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Clears and refills all four fixed lists with new items whose text comes from
        /// Translations by enum name. Existing selections then point at discarded items until
        /// UpdateTranslationsLocal reselects them.
        /// </summary>
        private void UpdateLists()
        {
            InspectionResultsOptions.Clear();
            InspectionResultsOptions.Add(new EnumListItem<InspectionResults>(InspectionResults.InspectionResultVerified_V, Translations[InspectionResults.InspectionResultVerified_V.ToString()]));
            InspectionResultsOptions.Add(new EnumListItem<InspectionResults>(InspectionResults.InspectionResultWarning_W, Translations[InspectionResults.InspectionResultWarning_W.ToString()]));
            InspectionResultsOptions.Add(new EnumListItem<InspectionResults>(InspectionResults.InspectionResultRejected_R, Translations[InspectionResults.InspectionResultRejected_R.ToString()]));

            AsFoundOptions.Clear();
            // As-found items are listed from DC9 down to DC1, then DT9 down to DT1, then N, I, U,
            // and finally Compliant_C.
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC9_D9, Translations[AsFoundResults.DC9_D9.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC8_D8, Translations[AsFoundResults.DC8_D8.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC7_D7, Translations[AsFoundResults.DC7_D7.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC6_D6, Translations[AsFoundResults.DC6_D6.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC5_D5, Translations[AsFoundResults.DC5_D5.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC4_D4, Translations[AsFoundResults.DC4_D4.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC3_D3, Translations[AsFoundResults.DC3_D3.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC2_D2, Translations[AsFoundResults.DC2_D2.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DC1_D1, Translations[AsFoundResults.DC1_D1.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT9_9, Translations[AsFoundResults.DT9_9.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT8_8, Translations[AsFoundResults.DT8_8.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT7_7, Translations[AsFoundResults.DT7_7.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT6_6, Translations[AsFoundResults.DT6_6.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT5_5, Translations[AsFoundResults.DT5_5.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT4_4, Translations[AsFoundResults.DT4_4.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT3_3, Translations[AsFoundResults.DT3_3.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT2_2, Translations[AsFoundResults.DT2_2.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.DT1_1, Translations[AsFoundResults.DT1_1.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.NonMeasurement_N, Translations[AsFoundResults.NonMeasurement_N.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.Installation_I, Translations[AsFoundResults.Installation_I.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.UsageInfraction_U, Translations[AsFoundResults.UsageInfraction_U.ToString()]));
            AsFoundOptions.Add(new EnumListItem<AsFoundResults>(AsFoundResults.Compliant_C, Translations[AsFoundResults.Compliant_C.ToString()]));

            TradeSectorOptions.Clear();
            // Sectors are listed in numeric order from 01 to 39, then Mass_90. Each has a matching
            // case in UpdateTradeSubSectorList.
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FishingandFish_01, Translations[TradeSector.FishingandFish_01.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Logging_02, Translations[TradeSector.Logging_02.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Grainand_03, Translations[TradeSector.Grainand_03.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.UpstreamPetroleumIndustry_04, Translations[TradeSector.UpstreamPetroleumIndustry_04.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MiningandMetals_05, Translations[TradeSector.MiningandMetals_05.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DownstreamPetroleumIndustry_06, Translations[TradeSector.DownstreamPetroleumIndustry_06.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LivestockandPoultry_07, Translations[TradeSector.LivestockandPoultry_07.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ElectricityIndustry_08, Translations[TradeSector.ElectricityIndustry_08.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FoodandBeverage_09, Translations[TradeSector.FoodandBeverage_09.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ChemicalProductsIndustry_10, Translations[TradeSector.ChemicalProductsIndustry_10.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.NaturalGasDistribution_11, Translations[TradeSector.NaturalGasDistribution_11.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TextileIndustries_12, Translations[TradeSector.TextileIndustries_12.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TelecommunicationIndustry_13, Translations[TradeSector.TelecommunicationIndustry_13.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.SteamIndustry_14, Translations[TradeSector.SteamIndustry_14.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.DairyFarms_15, Translations[TradeSector.DairyFarms_15.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FurandSkin_16, Translations[TradeSector.FurandSkin_16.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WaterIndustry_17, Translations[TradeSector.WaterIndustry_17.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RetailGasolineIndustry_18, Translations[TradeSector.RetailGasolineIndustry_18.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.FruitAndVegetable_19, Translations[TradeSector.FruitAndVegetable_19.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.MetalScrapIndustry_20, Translations[TradeSector.MetalScrapIndustry_20.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TransportationIndustry_21, Translations[TradeSector.TransportationIndustry_21.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RetailFood_22, Translations[TradeSector.RetailFood_22.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.WasteCollectiona_23, Translations[TradeSector.WasteCollectiona_23.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TaxiCabIndustry_24, Translations[TradeSector.TaxiCabIndustry_24.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.ParkingLots_25, Translations[TradeSector.ParkingLots_25.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TobaccoIndustry_26, Translations[TradeSector.TobaccoIndustry_26.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.QuarriesNadSand_27, Translations[TradeSector.QuarriesNadSand_27.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.NonMettalicMinerals_28, Translations[TradeSector.NonMettalicMinerals_28.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.TradeContractorWater_29, Translations[TradeSector.TradeContractorWater_29.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.HoneyandOther_30, Translations[TradeSector.HoneyandOther_30.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.AlcoholicBeverages_31, Translations[TradeSector.AlcoholicBeverages_31.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.CarAndTruck_32, Translations[TradeSector.CarAndTruck_32.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PreciusMetalsStones_33, Translations[TradeSector.PreciusMetalsStones_33.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.PieceGoodsWholesale_34, Translations[TradeSector.PieceGoodsWholesale_34.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.LaundriesAndCleaners_35, Translations[TradeSector.LaundriesAndCleaners_35.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.GeneralMerchandiseWholesale_36, Translations[TradeSector.GeneralMerchandiseWholesale_36.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.RubberProducts_37, Translations[TradeSector.RubberProducts_37.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.VendingMachines_38, Translations[TradeSector.VendingMachines_38.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.HardwareStores_39, Translations[TradeSector.HardwareStores_39.ToString()]));
            TradeSectorOptions.Add(new EnumListItem<TradeSector>(TradeSector.Mass_90, Translations[TradeSector.Mass_90.ToString()]));

            SealStatuses.Clear();
            // These five seal statuses are the set the validator and the inspection-type defaults
            // choose from.
            SealStatuses.Add(new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusInitial_1, Translations[SealStatusOption.SealStatusInitial_1.ToString()]));
            SealStatuses.Add(new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusIntact_2, Translations[SealStatusOption.SealStatusIntact_2.ToString()]));
            SealStatuses.Add(new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusBroken_3, Translations[SealStatusOption.SealStatusBroken_3.ToString()]));
            SealStatuses.Add(new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusMissing_4, Translations[SealStatusOption.SealStatusMissing_4.ToString()]));
            SealStatuses.Add(new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusAudit_5, Translations[SealStatusOption.SealStatusAudit_5.ToString()]));
        }

        /// <summary>
        /// Rebuilds the lists in the current language without losing selections. It reads the
        /// current values first and falls back to the saved certificate values when nothing is
        /// selected, then rebuilds and re-finds each item by value.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // With no current selection, the saved value from ResultsScreenRun is used. This is
            // how the first call in InitializeViewModel picks up saved choices.
            var currentAsFoundOption = AsFoundOption != null ? (AsFoundResults?)AsFoundOption.Value : CurrentCertificate.ResultsScreenRun.AsFoundOption;
            var currentInspectionResult = InspectionResult != null ? (InspectionResults?)InspectionResult.Value : CurrentCertificate.ResultsScreenRun.InspectionResult;
            var currentTradeSector = TradeSectorSelected != null ? (TradeSector?)TradeSectorSelected.Value : CurrentCertificate.ResultsScreenRun.TradeSector;
            // The seal status falls back to DeviceUseRun, the field Save writes.
            var currentScaleStatus = SealStatus != null ? (SealStatusOption?)SealStatus.Value : (SealStatusOption?)CurrentCertificate.DeviceUseRun.SealStatus;
            // This replaces every item, so the reselection below is required for the selections to
            // match items in the lists.
            UpdateLists();
            AsFoundOption = currentAsFoundOption.HasValue ? AsFoundOptions.FirstOrDefault(x => x.Value == currentAsFoundOption) : null;
            InspectionResult = currentInspectionResult.HasValue ? InspectionResultsOptions.FirstOrDefault(x => x.Value == currentInspectionResult) : null;
            SealStatus = currentScaleStatus.HasValue ? SealStatuses.FirstOrDefault(y => y.Value == currentScaleStatus) : null;
            // The sector is reselected last because its setter rebuilds the sub-sector list with
            // the new translations and reselects the sub-sector by value. A null sector skips that
            // rebuild and leaves the sub-sector list as it was.
            TradeSectorSelected = currentTradeSector.HasValue ? TradeSectorOptions.FirstOrDefault(x => x.Value == currentTradeSector) : null;
        }
    }
}
