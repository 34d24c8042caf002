/*
 * Presents one clipping-zone test point as a choice of pass, fail and, for some points, N/A, and
 * converts that choice back into a test point model. The static factory picks the as-left or
 * as-found reading and decides whether N/A is offered. It maps the stored result onto the option
 * list and registers the parent as the listener for validity changes. The parent's translations
 * are read lazily, and an update event refreshes the labels. The validator blocks an empty choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel.ClippingZone
{
    public class ClippingZoneReadingViewModel : BaseTestReadingItemViewModel
    {
        private readonly Func<TranslationDictionary> translationDictionary;
        private PassFailNaOption? selectedResult;

        public static ClippingZoneReadingViewModel InitializeClippingZoneReadingViewModel(DimensioningBaseTestViewModel parentListener,
            bool isAsLeft, TestPoint<ClippingZoneOption> testPoint)
        {
            var reading = isAsLeft ? testPoint.AsLeftReading : testPoint.AsFoundReading;
            // N/A is offered only when the device is a static dimensioner and the point is one of
            // the two belt clearance keys; every other point gets pass and fail only.
            var includeNa = parentListener.CurrentCertificate.Device.Configuration.IsStaticDimensioner && 
                (testPoint.TestPointName.TranslationKey == "BeltHorizontalClearance" || 
                testPoint.TestPointName.TranslationKey == "BeltVerticalClearance");

            // A stored N/A becomes Na only where N/A is offered, otherwise null, so the validator
            // forces a fresh choice; Pass maps to Pass and any other result to Fail.
            var screenVM = new ClippingZoneReadingViewModel(parentListener, isAsLeft, testPoint.TestPointOrderNumber, testPoint.TestPointName.Value, 
                reading.StatusOfCollectedReadings == IndicationResult.Na ?
                    (includeNa ? PassFailNaOption.Na : null) : reading.StatusOfCollectedReadings == IndicationResult.Pass ? PassFailNaOption.Pass : PassFailNaOption.Fail, includeNa);
            screenVM.AddIsValidListener(parentListener);
            return screenVM;
        }

        private ClippingZoneReadingViewModel(DimensioningBaseTestViewModel parentListener, bool isAsLeft, int testPointOrder,
            ClippingZoneOption testPointName, PassFailNaOption? selectedResult, bool includeNa)
            : base(parentListener, isAsLeft, testPointOrder)
        {
            IncludeNa = includeNa;
            TestPointName = testPointName;
            SelectedResult = selectedResult;
            // The options come from the enum's string values, with Na removed when includeNa is
            // false.
            PassFailOptions =
                new ObservableCollection<EnumListItem<PassFailNaOption>>(
                    PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof (PassFailNaOption)).Select(
                        x => new EnumListItem<PassFailNaOption>((PassFailNaOption) x.Key, x.Value))
                        .Where(x => x.Value != PassFailNaOption.Na || includeNa)
                );

            translationDictionary = () => parentListener.Translations;
            // Subscribing here keeps the test point label and the option labels in step with
            // translation changes made on the base view model.
            parentListener.BaseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
        }

        public bool IncludeNa { get; }

        public ObservableCollection<EnumListItem<PassFailNaOption>> PassFailOptions { get; }

        public PassFailNaOption? SelectedResult
        {
            get { return selectedResult; }
            set
            {
                selectedResult = value;
                RaisePropertyChanged("SelectedResult");
            }
        }

        public ClippingZoneOption TestPointName { get; }

        public string TestPointNameTranslation => translationDictionary()[TestPointName.ToString()];

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public TestPoint<ClippingZoneOption> ToModel()
        {
            // A null selection falls through both comparisons and is stored as Fail, so callers
            // rely on the validator having rejected null first.
            return TestPoint<ClippingZoneOption>.InitializeClippingZoneTestPointForOption(IsAsLeft, TestPointOrder,
                TestPointName, SelectedResult == PassFailNaOption.Pass ? IndicationResult.Pass :
                    SelectedResult == PassFailNaOption.Na ? IndicationResult.Na : IndicationResult.Fail);
        }

        private void TranslationsUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged("TestPointNameTranslation");
            // The option labels are rewritten in place, so a bound selector keeps its items and
            // the current selection.
            PassFailOptions.UpdateEnumListTranslations(translationDictionary());
        }
    }

    public class
        ClippingZoneReadingViewModelValidator : BaseValidator<ClippingZoneReadingViewModel>
    {
        public ClippingZoneReadingViewModelValidator()
        {
            // A null selection fails with the message key "StatusValidation"; Pass, Fail and Na
            // all satisfy the rule.
            RuleFor(x => x.SelectedResult).NotNull().WithMessage("StatusValidation");
        }
    }
}
