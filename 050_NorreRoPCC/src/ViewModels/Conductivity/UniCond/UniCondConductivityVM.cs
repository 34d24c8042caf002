using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity.UniCond
{
    /// <summary>
    /// Conductivity VM for instruments which use a UniCond connection
    /// </summary>
    public class UniCondConductivityVM : BaseChildVM<IPCCCertificate, ConductivityVM>, IConductivityDisplayModel
    {
        #region Private Variables
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        #endregion

        #region Public Properties
        public List<PointChannelEntryVM> ChannelReadings { get; } = new List<PointChannelEntryVM>();
        #endregion

        #region Constructors
        public UniCondConductivityVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, ConductivityVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Resumes the stored certificate on top of the Model
        /// </summary>
        /// <param name="data">The <see cref="ConductivityData"/> obtained from the certificate</param>
        public void Resume( ConductivityData data )
        {
            // Field-by-field mapping as PointChannelEntries are a static array.
            for (int i = 0; i < ChannelReadings.Count; i++)
            {
                var pointChannelEntry = data.PointChannels.ElementAtOrDefault(i);
                _mapper.Map(pointChannelEntry, ChannelReadings[i]);
            }
        }

        /// <summary>
        /// Converts the View Model back to a simple POCO to be stored as part
        /// within the main certificate.
        /// </summary>
        /// <RetVal>ConductivityData object</RetVal>
        public ConductivityData ToModel()
        {
            var condData =
            _mapper.Map<UniCondConductivityVM, ConductivityData>(this, _certificateDataFactory.CreateConductivityData());
           
            // The point list is rebuilt from the current readings, one entry per reading in order,
            // whatever the mapper set.
            condData.PointChannels = new List<PointChannelEntry>();
            condData.PointChannels.AddRange(ChannelReadings.Select(r => r.ToModel()));

            return condData;
        }
        #endregion

        #region Override Methods
        public override IEnumerable<Message> GetChildMessages()
        {
            return ChannelReadings.SelectMany(cr => cr.Messages);
        }
        #endregion

        #region IConductivityDisplayModel
        public override bool IsValid {
            // The whole model is valid only when its own rules and every reading pass.
            get { return base.IsValid && ChannelReadings.All(r => r.IsValid); }
        }

        /// <summary>
        /// The interface exposes this model's own message collection, not the aggregated child
        /// messages.
        /// </summary>
        ObservableCollection<Message> IConductivityDisplayModel.Messages {
            get { return base.Messages; }
        }
        #endregion
    }

    #region Validator Class
    /// <summary>
    /// UniCone Conductivity validation class for rules on view-shown properties
    /// </summary>
    public class UniCondConductivityVMValidator : MiraCalBaseValidator<UniCondConductivityVM>
    {

    } 
    #endregion
}
