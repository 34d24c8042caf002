/*
 * Backs the solution screen: it holds a list of solution-item child view models and a comment, and
 * writes both back to the certificate's solution data on save. On initialization, a resumed
 * certificate's stored solutions are mapped into new items. Otherwise one item is created for each
 * material named in the settings. Save creates the solution data if it is absent, copies this view
 * model's fields into it, and then replaces the stored solution list with items mapped afresh.
 * Validity and messages combine this screen's own with those of every item.
 */
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.SSTR.LookupFiles;
using NorreRo.SSTR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.SSTR.ViewModels.Solution
{
    public class SolutionVM : SSTRBaseVM
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ISSTRScreenChildFactory _screenChildFactory;

        #region コンストラクタ

        public SolutionVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, ISSTRScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper)
        {
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }
        #endregion

        #region Public メソッド,プロパティ

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // 子コレクションの初期化、再構築は必ずInitializeViewModelで行う
            if (this.CurrentCertificate.IsResumed)
            {
                // Each stored solution is mapped onto a child created with an empty name; null
                // solution data gives no items.
                this.Items.AddRange((CurrentCertificate.SolutionData?.Solutions.Select(si => _mapper.Map(si, _screenChildFactory.CreateSolutionItem(this, string.Empty) as SolutionItemVM)) ?? Enumerable.Empty<SolutionItemVM>()));
                this.Comments = this.CurrentCertificate.SolutionData?.Comments;
            }
            else
            {
                // New certificate: one item is created per material name from the settings, and a
                // null result adds none.
                this.Items.AddRange(SSTRSettings.GetMaterials(SettingName.Solution, SettingType.General)?.Select(m => _screenChildFactory.CreateSolutionItem(this, m) as SolutionItemVM) ?? Enumerable.Empty<SolutionItemVM>());
            }

            // Children are initialized only after the list is complete.
            foreach (var item in this.Items)
            {
                item.InitializeViewModel();
            }
        }


        public List<SolutionItemVM> Items { get; } = new List<SolutionItemVM>();

        /// <summary>
        /// The stored list is rebuilt from Items on every save, so the certificate reflects the
        /// screen as it stands at save time.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            if (CurrentCertificate.SolutionData == null)
            {
                CurrentCertificate.SolutionData = _certificateDataFactory.CreateSolutionData();
            }
            _mapper.Map(this, CurrentCertificate.SolutionData);

            // Clearing first makes the stored list match the current items instead of appending to
            // the previous save.
            CurrentCertificate.SolutionData.Solutions.Clear();
            CurrentCertificate.SolutionData.Solutions.AddRange(Items.Select(si =>
            {
                var solution = _mapper.Map(si, _certificateDataFactory.CreateSolutionItem());
                // Each stored concentration takes its format string from the item's
                // Incrementation.
                solution.ConcentrationValue.Format = si.Incrementation.GetFormatString();
                return solution;
            }));
        }

        /// <summary>
        /// Flattens the messages of all items, in list order.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return this.Items.SelectMany(x => x.Messages);
        }

        /// <summary>
        /// An empty Items list counts as valid, because All returns true.
        /// </summary>
        public override bool IsValid => base.IsValid && this.Items.All(i => i.IsValid);

        public string Comments
        {
            get { return this._comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;
                    // Comments and CommentsLength are raised here, so the text and the counter
                    // refresh as the text changes.
                    this.RaisePropertyChanged(() => this.Comments);
                    this.RaisePropertyChanged(() => this.CommentsLength);
                }
            }
        }
        /// <summary>
        /// Example: a 42-character comment shows "42/500"; a null or empty comment shows "0/500".
        /// The limit matches the validator's 500.
        /// </summary>
        public string CommentsLength { get { return string.Format("{0}/{1}", this.Comments.IsNotNullOrEmpty() ? this.Comments.Length : 0, 500); } }

        private string _comments;
        #endregion

    }
}
