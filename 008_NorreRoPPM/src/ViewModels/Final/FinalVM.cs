/*
 * Backs the final screen of a PPM certificate, holding the comments text and finishing the
 * certificate on save. Before the screen moves on, the certificate's specification checks its
 * changes against this view model. Save runs the base save, copies this view model's values onto
 * the certificate through the type mapper, then sets the option, clears the performed options,
 * marks the certificate complete and stores a checksum of its serialized form.
 */
#region Using directives

using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Factories;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Specification;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Processes;

#endregion

namespace NorreRo.PPM.ViewModels.Final
{
    // FinalVM
     public class FinalVM : BaseVM<IPPMCertificate>
    {
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;

        public FinalVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            this._mapper = mapper;
            this._screenChildFactory = screenChildFactory;


            // Runs each time the screen is about to move next, so the specification always checks
            // changes against this view model's current values.
            this.OnMovingNext += () =>
            {
                this.CurrentCertificate.Specification.VerifyChanges(this);

            };

            this.Header = new HeaderVM(this, this.ScreenName);
            this.Footer =  new FinalFooterVM(this);
        }

        /// <summary>
        /// Passes to the base close only when CanSaveAndClose allows it; otherwise the call does
        /// nothing.
        /// </summary>
        public override void SaveAndClose(object obj)
        {
            if (CanSaveAndClose(obj))
                base.SaveAndClose(obj);
        }

        #region Comments
        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments == value)
                    return;

                _comments = value;
                RaisePropertyChanged(() => Comments);
                // CommentsLength is derived from Comments, so it is notified too; without this the
                // counter would keep showing the old count.
                RaisePropertyChanged(() => CommentsLength);
            }
        }

        /// <summary>
        /// Shows the typed count against the 500 limit that FinalVMValidator enforces: "abc" gives
        /// "3/500", and null or empty gives "0/500".
        /// </summary>
        public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{500}";


        #endregion

        public override bool IsFinalViewModel { get { return true; } }
        protected override void Save()
        {
            base.Save();

            // The mapper copies this view model's values, such as Comments, onto the certificate
            // before the fields below are set.
            _mapper.Map(this, CurrentCertificate);

            CurrentCertificate.CurrentOption = Options.PPM;
            CurrentCertificate.OptionsPerformed = UniqueOption.None;
            CurrentCertificate.Complete = true;
            // The checksum is taken last, so the serialized form already includes every field set
            // above; any later change would not match it.
            CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
        }

        public override System.Collections.Generic.IEnumerable<Core.Models.Message> GetChildMessages()
        {
            // Always returns an empty sequence, so this screen reports no child messages.
            return Enumerable.Empty<Core.Models.Message>();
        }
    }
}
