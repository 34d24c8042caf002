/*
 * Holds one channel reading: a simulated value, the value actually read back and a unit, from
 * which a pass/fail result is derived. The result is never stored; it is recomputed on each read,
 * so every setter that feeds it also raises a change for ResultValue. ToModel copies the current
 * state through the type mapper onto a fresh entry created by the certificate data factory. When
 * no name has been set, the name falls back to the section of an owning ChannelReadingGroupVM.
 */
using System.Collections.ObjectModel;
using FluentValidation;

using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class ChannelReadingEntryVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
    {
        #region Private Variables
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private string _name;
        private OptionItem<string> _uoM;
        private decimal? _simulatedValue;
        private decimal? _actualReadingValue;
        #endregion

        #region Public Properties
        /// <summary>
        /// Unit choices offered for UoM; the collection starts empty and the constructor adds
        /// nothing to it.
        /// </summary>
        public ObservableCollection<OptionItem<string>> AllUoM { get; } = new ObservableCollection<OptionItem<string>>();
        #endregion

        #region Constructors
        public ChannelReadingEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(
                certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Determines the result
        /// </summary>
        private IndicationResult? CalculateResult()
        {
            // Null until all three inputs are set, so an unfinished row shows no result. Otherwise
            // the reading passes only on exact equality: 12.50 against 12.5 passes because decimal
            // comparison ignores trailing zeros, while 12.5 against 12.51 fails. UoM takes part
            // only in the null check and never changes the outcome.
            return ActualReadingValue != null && SimulatedValue != null && UoM != null
                ? ActualReadingValue == SimulatedValue ? IndicationResult.Pass : IndicationResult.Fail
                : (IndicationResult?)null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts the View Model back to a simple POCO to be stored as part
        /// within the main certificate.
        /// </summary>
        /// <RetVal>ChannelReadingEntry object</RetVal>
        public ChannelReadingEntry ToModel()
        {
            // The mapper fills an entry made by the factory rather than one it allocates itself,
            // so the stored object is whatever type the factory supplies.
            var point = _mapper.Map<ChannelReadingEntryVM, ChannelReadingEntry>(this, _certificateDataFactory.CreateChannelReadingEntry());
            return point;
        }
        #endregion

        #region Public Properties
        public IndicationResult? ResultValue
        {
            get { return CalculateResult(); }
        }

        public string Name
        {
            get
            {
                // An explicit name wins; with none set, the Section of the parent is used, and the
                // result is null when the parent is not a ChannelReadingGroupVM.
                return _name ?? (ParentVM as ChannelReadingGroupVM)?.Section;
            }
            set
            {
                // Compares with the backing field, not the getter, so assigning the inherited
                // section text still stores it as an explicit name.
                if( Equals( value, _name ) )
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged( nameof( Name ) );
            }
        }

        public OptionItem<string> UoM
        {
            get { return _uoM; }
            set
            {
                if( Equals( value, _uoM ) )
                {
                    return;
                }

                _uoM = value;
                RaisePropertyChanged( nameof( UoM ) );
                // ResultValue is derived, so its binding is refreshed whenever one of its inputs
                // changes; the same pair of notifications appears in both value setters below.
                RaisePropertyChanged( nameof( ResultValue ) );
            }
        }
        public decimal? SimulatedValue
        {
            get
            {
                return _simulatedValue;
            }
            set
            {
                if( Equals( value, _simulatedValue ) )
                {
                    return;
                }

                _simulatedValue = value;
                RaisePropertyChanged( nameof( SimulatedValue ) );
                RaisePropertyChanged( nameof( ResultValue ) );
            }
        }

        public decimal? ActualReadingValue
        {
            get
            {
                return _actualReadingValue;
            }
            set
            {
                if( Equals( value, _actualReadingValue ) )
                {
                    return;
                }

                _actualReadingValue = value;
                RaisePropertyChanged( nameof( ActualReadingValue ) );
                RaisePropertyChanged( nameof( ResultValue ) );
            }
        }
        #endregion Public Properties
    }
}
