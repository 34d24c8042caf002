/*
 * Abstract base for a TOC measurement screen that builds its list of item view models when
 * initialized and writes them back into the certificate's TOCMeasurementData on save. A resumed
 * certificate rebuilds its items from the saved measurements; otherwise one item is created for
 * each material configured in the TOC settings. Subclasses decide how each item becomes a model
 * through MapItemToModel. Screen validity and child messages are gathered from the items.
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
    public abstract class TocTOCiVM : SSTRBaseVM
    {
        protected readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ISSTRScreenChildFactory _screenChildFactory;
        private string _comments;

        public List<TocItemTOCiVM> Items { get; } = new List<TocItemTOCiVM>();

        public TocTOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            ISSTRScreenChildFactory screenChildFactory)
            : base(
                certificate, proxy, navigation, language, screenName,
                dateTimeFormatProvider, mapper)
        {
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // On resume, each saved measurement is mapped onto a fresh factory item created with
            // an empty material. A missing TOCMeasurementData or Measurements list produces no
            // items.
            if (CurrentCertificate.IsResumed)
            {
                Items.AddRange(
                    CurrentCertificate.TOCMeasurementData?.Measurements?.Select(
                        si => this._mapper.Map<TOCMeasurementItemBase, TocItemTOCiVM>(
                            si, _screenChildFactory.CreateTocItem(this, string.Empty) as TocItemTOCiVM))
                                     ?? Enumerable.Empty<TocItemTOCiVM>());
                Comments = CurrentCertificate.TOCMeasurementData?.Comments;
            }
            else
            {
                Items.AddRange(
                    SSTRSettings.
                        GetMaterials(SettingName.TOC, SettingType.General)?.Select(
                            m => _screenChildFactory.CreateTocItem(this, m) as TocItemTOCiVM) ?? Enumerable.Empty<TocItemTOCiVM>());
            }
            // Children are initialized only after the whole list has been filled, on both paths.
            foreach (var model in Items)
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
            // Clearing first makes the saved list match Items in count and order, so repeated
            // saves do not append duplicates.
            CurrentCertificate.TOCMeasurementData.Measurements.Clear();
            this.CurrentCertificate.TOCMeasurementData.Measurements.AddRange(this.Items.Select(MapItemToModel));
        }

        protected abstract TOCMeasurementItemBase MapItemToModel(TocItemTOCiVM si);

        public override IEnumerable<Message> GetChildMessages()
        {
            return this.Items.SelectMany(x => x.Messages);
        }

        /// <summary>
        /// An empty Items list does not make the screen invalid, because All returns true when
        /// there are no elements.
        /// </summary>
        public override bool IsValid => 
            base.IsValid &&
            this.Items.All(i => i.IsValid);

        public string Comments
        {
            get { return this._comments; }
            set
            {
                if (this._comments != value)
                {
                    this._comments = value;
                    this.RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        /// <summary>
        /// Shows the comment length against 100: a 42-character comment gives "42/100", and a null
        /// or empty one gives "0/100".
        /// </summary>
        public string CommentsLength
        {
            get
            {
                var count = !string.IsNullOrEmpty(Comments) ? Comments.Length : 0;
                return $"{count}/{100}";
            }
        }
    }
}
