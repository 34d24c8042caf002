/*
 * Sets up a UniCond conductivity view model with a fixed layout of six point channel entries.
 * ApplyProfile empties the existing list, asks the screen child factory for six new entries bound
 * to the view model, then gives each the same limit and the same three unit options. Resume on the
 * view model maps stored entries by index onto this list, so the count and order set here decide
 * which stored entries are restored and where.
 */
using System.Collections.Generic;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity.UniCond.ConfigProfiles
{
    /// <summary>
    /// View Model configuration profile for the UniCond Conductivity VM
    /// used by all views containing a UniCond instrument type
    /// </summary>
    public class UniCondConductivityProfile : IViewModelConfigProfile<UniCondConductivityVM>
    {

        #region Private Variables
        private readonly IPCCCertificate _certificate;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ITypeMapper _mapper;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;
        private readonly IScreenChildFactory _screenChildFactory;
        #endregion

        #region Constructors
        public UniCondConductivityProfile(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        #endregion

        #region Public Methods
        public void ApplyProfile(UniCondConductivityVM viewModel)
        {
            // Clearing first keeps a repeated call from growing the list past six entries.
            viewModel.ChannelReadings.Clear();

            // One list of option items shared by all six channels, so every channel offers the
            // same instances.
            var UoM = new List<OptionItem<string>>
            {
                new OptionItem<string>("MΩ", viewModel, "Label_Mo"),
                new OptionItem<string>("KΩ", viewModel, "Label_Ko"),
                new OptionItem<string>("Ω", viewModel, "Label_o")
            };

            viewModel.ChannelReadings.AddRange(new[]
            {
                _screenChildFactory.CreatePointChannel(viewModel),
                _screenChildFactory.CreatePointChannel(viewModel),
                _screenChildFactory.CreatePointChannel(viewModel),
                _screenChildFactory.CreatePointChannel(viewModel),
                _screenChildFactory.CreatePointChannel(viewModel),
                _screenChildFactory.CreatePointChannel(viewModel)
            });

            viewModel.ChannelReadings.ForEach(ch =>
            {
                // The limit key makes LimitDescription look up the translation
                // "Label_0.5_PERCENT", and LimitVal 0.5 lets an entry pass when its percentage
                // error lies between -0.5 and 0.5 inclusive.
                ch.Limit = "0.5_PERCENT";
                ch.LimitVal = 0.5M;

                // Cleared before filling so each channel holds exactly these three options.
                ch.AllPointTypes.Clear();
                ch.AllPointTypes.AddRange(UoM);
            });
        }

        #endregion
    }
}
