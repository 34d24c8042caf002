/*
 * Holds a nominal value for display as three fields: a base value, a display value and a unit of
 * measure, each raising a change notification when set. Text joins the display value and the unit
 * into one string, using a format built from the display value. The copy constructor duplicates
 * all three fields through the chained constructors.
 */
using System;
using System.Diagnostics;
using System.Text;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class NominalDisplayViewModel : NotifyPropertyBase
    {
        public const string DefaultDisplayFormat = "##########.##########";
        private double? _nominalBaseValue;
        private double? _nominalDisplayValue;
        private string _nominalUom;

        public NominalDisplayViewModel()
        {
        }

        public NominalDisplayViewModel(string nominalUom)
            : this()
        {
            NominalUom = nominalUom;
        }

        public NominalDisplayViewModel(string nominalUom, double? nominalBaseValue, double? nominalDisplayValue)
            : this(nominalUom)
        {
            NominalBaseValue = nominalBaseValue;
            NominalDisplayValue = nominalDisplayValue;
        }

        public NominalDisplayViewModel(NominalDisplayViewModel nominal)
            : this(nominal.NominalUom, nominal.NominalBaseValue, nominal.NominalDisplayValue)
        {
        }

        public double? NominalBaseValue
        {
            get { return _nominalBaseValue; }
            set
            {
                // Equal values, including null to null, return here before any notification is
                // raised.
                if (value == _nominalBaseValue) return;
                var oldValue = _nominalBaseValue;
                _nominalBaseValue = value;
                RaisePropertyChanged(()=>NominalBaseValue,oldValue,_nominalBaseValue);
                //When the base value has been updated the display value should be updated as well.
                RaisePropertyChanged(() => NominalDisplayValue, NominalDisplayValue, NominalDisplayValue);
            }
        }

        public double? NominalDisplayValue
        {
            get
            {
                return _nominalDisplayValue;
            }
            set
            {
                // Unlike NominalBaseValue, this setter and the NominalUom setter notify on every
                // assignment, even when the value is unchanged.
                var oldValue = _nominalDisplayValue;
                _nominalDisplayValue = value;
                RaisePropertyChanged(()=>NominalDisplayValue,oldValue,_nominalDisplayValue);
            }
        }

        public string NominalUom
        {
            get { return _nominalUom; }
            set
            {
                var oldValue = _nominalUom;
                _nominalUom = value;
                RaisePropertyChanged(()=>NominalUom,oldValue,_nominalUom);
            }
        }

        public string Text
        {
            get
            {
                // Builds the composite format '{0:' + spec + '} {1}', where spec comes from
                // GetFullFormatString on the display value, or is '0' when there is none. With a
                // null display value, String.Format renders that argument as empty, so a unit of
                // "mg" yields " mg", with a leading space.
                var sb = new StringBuilder("{0:");
                sb.Append(NominalDisplayValue == null
                              ? "0"
                              : NominalDisplayValue.Value.GetFullFormatString());
                sb.Append("} {1}");

                return String.Format(sb.ToString(), NominalDisplayValue, NominalUom);
            }
        }

        /// <summary>
        /// Feeds the DebuggerDisplay attribute on the class, so all three fields show in one line
        /// in the debugger.
        /// </summary>
        private string DebuggerDisplay
        {
            get
            {
                return string.Format("NominalBaseValue = {0} NominalUom = {1} NominalDisplayValue = {2}", NominalBaseValue, NominalUom, NominalDisplayValue);
            }
        }
    }
}
