/*
 * TOC screen view model whose items each carry a list of readings; it builds items and readings on
 * initialization and writes both back into the certificate's TOCMeasurementData on save. A resumed
 * certificate rebuilds them from the stored measurements. Otherwise items come from the configured
 * TOC materials, and each item gets one reading per configured reading ordinal. Saving also stamps
 * format strings, derived from each item's Incrementation, onto the stored values. Validity and
 * messages are gathered from the items and their readings.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.SSTR.LookupFiles;
using NorreRo.SSTR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.ViewModels.TOC
{
    public class TocVM : SSTRBaseVM
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ISSTRScreenChildFactory _screenChildFactory;
        private string _comments;

        public List<TocItemVM> Items { get; } = new List<TocItemVM>();

        public TocVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            ISSTRScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName,
                dateTimeFormatProvider, mapper)
        {
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            if (CurrentCertificate.IsResumed)
            {
                Items.AddRange(
                    CurrentCertificate.TOCMeasurementData?.Measurements.Select(si =>
                    {
                        var item = this._mapper.Map<TOCMeasurementItemBase, TocItemVM>(
                            si, _screenChildFactory.CreateTocItem(this, string.Empty) as TocItemVM);
                        // Readings are restored only when the stored measurement is a
                        // TOCMeasurementItem; otherwise the item gets none. Ordinals are 1-based
                        // by position, so the third stored reading is created with ordinal 3.
                        item.Readings.AddRange(
                            (si as TOCMeasurementItem)?.Readings.Select((r, ordinal) =>
                            {
                                var reading = _screenChildFactory.CreateTocItemReading(item, ordinal + 1) as TocItemReadingVM;
                                // Mapping is skipped when the factory result is not a
                                // TocItemReadingVM.
                                if (reading != null)
                                {
                                    this._mapper.Map(r, reading);
                                }
                                return reading;
                            }) ?? Enumerable.Empty<TocItemReadingVM>());
                        return item;
                    }) ?? Enumerable.Empty<TocItemVM>());
                Comments = CurrentCertificate.TOCMeasurementData?.Comments;
            }
            else
            {
                Items.AddRange(SSTRSettings.GetMaterials(SettingName.TOC, SettingType.General)?.Select(m =>
                {
                    var item = _screenChildFactory.CreateTocItem(this, m) as TocItemVM;
                    // New items get one reading for each entry of the TOC readings setting, using
                    // that entry's own Ordinal rather than its position in the list.
                    item.Readings.AddRange(
                        SSTRSettings.GetReadingsSetting(SettingName.TOC, SettingType.General)?.Readings.Select(
                            r => _screenChildFactory.CreateTocItemReading(item, r.Ordinal) as TocItemReadingVM) ?? Enumerable.Empty
                            <TocItemReadingVM>());
                    return item;
                }) ?? Enumerable.Empty<TocItemVM>());
            }
            // Items are initialized only after every item and its readings exist.
            foreach (var model in this.Items)
            {
                model.InitializeViewModel();
            }
        }

        protected override void Save()
        {
            base.Save();
            if (CurrentCertificate.TOCMeasurementData == null)
            {
                CurrentCertificate.TOCMeasurementData = _certificateDataFactory.CreateTocMeasurementData();
            }
            this._mapper.Map(this, CurrentCertificate.TOCMeasurementData);
            // Cleared before refilling, so after each save the stored measurements match Items in
            // count and order.
            CurrentCertificate.TOCMeasurementData.Measurements.Clear();
            this.CurrentCertificate.TOCMeasurementData.Measurements.AddRange(
                this.Items.Select(si =>
                {
                    var item = this._mapper.Map(si, _certificateDataFactory.CreateTocMeasurementItem());
                    // The average and conductivity values share one format string derived from the
                    // item's Incrementation.
                    item.AverageValue.Format = item.ConductivityValue.Format = si.Incrementation.GetFormatString();
                    item.Readings.AddRange(
                        si.Readings?.Select(r =>
                        {
                            var reading = this._mapper.Map(r, _certificateDataFactory.CreateReadingItem());
                            // Readings without a value keep their format unchanged.
                            if (reading?.ReadingValue != null)
                            {
                                reading.ReadingValue.Format = r.Incrementation.GetFormatString();
                            }
                            return reading;
                        }) ?? Enumerable.Empty<ReadingItem>());
                    return item;
                }));
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Union merges an item's own messages with those of its readings and drops duplicates
            // by equality.
            return this.Items.SelectMany(x => x.Messages.Union(x.Readings.SelectMany(y => y.Messages)));
        }

        /// <summary>
        /// Only item validity adds to the base result; an empty Items list counts as valid.
        /// </summary>
        public override bool IsValid =>
            base.IsValid &&
            this.Items.All(i => i.IsValid);

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;
                    this.RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        public string CommentsLength
        {
            get
            {
                // Shows the comment length against 500, for example "120/500"; a null or empty
                // comment counts as 0.
                var count = Comments.IsNotNullOrEmpty() ? Comments.Length : 0;
                return $"{count}/{500}";
            }
        }
    }
}
