using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Base for an ALROLIA reading that may be taken with the substitution method: the load's name
    /// and make-up, its substitution type, the small weight ΔL added until the indication changes,
    /// and the substitution load (indication + e/2 − the error carried from the preceding point),
    /// rounded to the readability at that load.
    /// </summary>
    public abstract class AlroLiaWeighingSubstitutionReadingViewModel<TV> : AlroLiaWeighingReadingViewModel<TV>
        where TV : AlroLiaBaseTestViewModel
    {
        private string _loadName;
        private string _makeUpOfLoad;
        private EnumListItem<SubstitutionLoadTypes> _selectedSubstitutionType;
        private double? _deltaL;
        private double? _substitutionLoad;
        private double? _substitutionLoadRounded;
        private double _subPointDeviation;

        protected AlroLiaWeighingSubstitutionReadingViewModel(TV testViewModel) : base(testViewModel)
        {
        }

        public virtual string LoadName
        {
            get { return _loadName; }
            set
            {
                _loadName = value;
                RaisePropertyChanged(() => LoadName);
            }
        }

        public string MakeUpOfLoad
        {
            get { return _makeUpOfLoad; }
            set
            {
                _makeUpOfLoad = value;
                RaisePropertyChanged(() => MakeUpOfLoad);
            }
        }

        public virtual EnumListItem<SubstitutionLoadTypes> SelectedSubstitutionType
        {
            get { return _selectedSubstitutionType; }
            set
            {
                _selectedSubstitutionType = value;
                RaisePropertyChanged(() => SelectedSubstitutionType);
                RefreshDeviation();
            }
        }

        public double? DeltaL
        {
            get { return _deltaL; }
            set
            {
                _deltaL = value;
                RaisePropertyChanged(() => DeltaL);
                RefreshDeviation();
            }
        }

        /// <summary>Setting the substitution load also gives its rounded value.</summary>
        public virtual double? SubstitutionLoad
        {
            get { return _substitutionLoad; }
            set
            {
                _substitutionLoad = value;
                RaisePropertyChanged(() => SubstitutionLoad);
                SubstitutionLoadRounded = value.HasValue
                    ? value.Value.RoundToNearest(CurrentCertificate.Device.GetReadability(value.Value))
                    : null;
            }
        }

        public double? SubstitutionLoadRounded
        {
            get { return _substitutionLoadRounded; }
            set
            {
                _substitutionLoadRounded = value;
                RaisePropertyChanged(() => SubstitutionLoadRounded);
            }
        }

        /// <summary>The error carried over from the preceding test-load point.</summary>
        public double SUBPointDeviation
        {
            get { return _subPointDeviation; }
            set
            {
                _subPointDeviation = value;
                RaisePropertyChanged(() => SUBPointDeviation);
            }
        }

        /// <summary>The verification interval e at the test load.</summary>
        protected double CurrentLoadVerification
        {
            get { return CurrentCertificate.Device.GetVerification(TestLoad); }
        }

        private bool IsType(params SubstitutionLoadTypes[] types)
        {
            return SelectedSubstitutionType != null && System.Array.IndexOf(types, SelectedSubstitutionType.Value) >= 0;
        }

        /// <summary>The applied test load is shown unless the load is a substitution load.</summary>
        public bool IsLoadAppliedVisible
        {
            get { return !IsType(SubstitutionLoadTypes.RoundedSubtitution, SubstitutionLoadTypes.SUB); }
        }

        /// <summary>ΔL is shown for the loads whose deviation uses it.</summary>
        public bool IsDeltaLVisible
        {
            get { return IsType(SubstitutionLoadTypes.NoLoad, SubstitutionLoadTypes.StraightSubstitution, SubstitutionLoadTypes.TestLoad); }
        }

        public bool IsSubstitutionLoadVisible
        {
            get { return IsType(SubstitutionLoadTypes.RoundedSubtitution, SubstitutionLoadTypes.SUB); }
        }

        public void UpdateSUBReadingDeviation(double deviation)
        {
            SUBPointDeviation = deviation;
            RefreshDeviation();
        }
    }
}
