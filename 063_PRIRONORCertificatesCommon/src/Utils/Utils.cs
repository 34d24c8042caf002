/*
 * Supports localized text and unit handling. It provides event arguments that carry a property's
 * old and new values, and a translation dictionary that returns placeholder text instead of
 * failing on unknown keys and can hide entries marked as substitutes. It also holds shared
 * converter instances and a base for unit converters that derives a power-of-ten factor from a
 * unit's first character.
 */
namespace PRIRONOR.Certificates.Common.Utils
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Adds the values from before and after the change to the standard property-change arguments,
    /// typed as object so any property can use it.
    /// </summary>
    public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
    {
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public PropertyChangedExtendedEventArgs(string propertyName, object oldValue, object newValue)
           : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// Pairs a phrase with a flag that marks it as a substitute rather than a real translation for
    /// its key.
    /// </summary>
    public class Translation
    {
        public string TranslatedPhrase { get; }
        public bool IsSubstitute { get; }

        public Translation(string translatedPhrase, bool isSubstitute)
        {
            this.TranslatedPhrase = translatedPhrase;
            this.IsSubstitute = isSubstitute;
        }
    }

    public class TranslationDictionary : ObservableDictionary<string, string>
    {
        /// <summary>
        /// Keys whose phrase is a substitute. It is filled only by the constructor that takes
        /// Translation values, and assigning through the indexer does not change it.
        /// </summary>
        private readonly HashSet<string> _substitutes; 

        public TranslationDictionary() : base()
        {
            _substitutes = new HashSet<string>();
        }

        public TranslationDictionary(IDictionary<string, string> dictionary)
            : base(dictionary) => _substitutes = new HashSet<string>();

        public TranslationDictionary(IDictionary<string, Translation> dictionary)
            : base(dictionary.ToDictionary(o => o.Key, o => o.Value.TranslatedPhrase))
        {
            // Phrases go to the base map and flagged keys go here, so at construction every
            // substitute key is also a dictionary key.
            _substitutes = new HashSet<string>(dictionary.Where(o => o.Value.IsSubstitute).Select(o=> o.Key));
        }

        public TranslationDictionary(IEqualityComparer<string> comparer)
            : base(comparer)
        {
            _substitutes = new HashSet<string>();
        }

        public TranslationDictionary(IDictionary<string, string> dictionary, IEqualityComparer<string> comparer)
            :base(dictionary, comparer)
        {
            _substitutes = new HashSet<string>();
        }

        /// <summary>
        /// Reading never throws: a missing key "Pump" yields "Missing Translation Key: Pump".
        /// Substitute phrases are returned like real ones.
        /// </summary>
        public override string this[string key]
        {
            get
            {
                string value;
                if(this.TryGetValue(key, out value))
                {
                    return value;
                }
                else
                {
                    return "Missing Translation Key: " + key;
                }
            }
            set
            {
                base[key] = value;
            }
        }

        /// <summary>
        /// Treats a substitute entry as absent and returns the same placeholder as a missing key,
        /// so a caller gets a phrase only when it is a genuine translation.
        /// </summary>
        public string GetIgnoringSubstitutes(string key)
        {
            string value;
            if(this.TryGetValue(key, out value))
            {
                if(!_substitutes.Contains(key))
                {
                    return value;
                }
            }

            return "Missing Translation Key: " + key;
        }
    }

    /// <summary>
    /// Each converter is created once when this type is initialized and is shared by every caller.
    /// </summary>
    public static class UnitConversionInstance
    {
        public static readonly IElectricalResistanceConversion ElectricalResistanceConverter = new ElectricalResistanceConversion();
        public static readonly ILengthUnitConversion LengthConverter = new LengthUnitConversion();
        public static readonly ITemperatureUnitConversion TemperatureConverter = new TemperatureUnitConversion();
        public static readonly IWeightUnitConversion WeightConverter = new WeightUnitConversion();
    }

    [Serializable()]
    public abstract class UnitConversion
    {       
        public abstract decimal Convert(decimal value, string fromUnit, string toUnit);
        public abstract double Convert(double value, string fromUnit, string toUnit);
        public abstract bool IsImperial(string unit);
        /// <summary>
        /// Returns 10 raised to the value of the Denominators member named by the unit's first
        /// character. Units shorter than two characters, and first characters that match no member,
        /// give 1.
        /// </summary>
        public double GetDenominatorValue(string unitOfMeasure)
        {
            double denominator = 1d;
            if (unitOfMeasure.Length < 2)
            {
                return denominator;
            }

            var firstChar = unitOfMeasure.First().ToString();
            ////Hack to ensure compatibility when the encoding doesn't support the Greek letter Mu.
            if (firstChar == "u")
            {
                firstChar = Denominators.μ.ToString();
            }

            Denominators operationPower;
            int power = 0;
            // The parse is case-sensitive. A digit parses as a number, so "3x" gives 10^3.
            if (Enum.TryParse<Denominators>(firstChar, false, out operationPower))
            {
                power = (int)operationPower;
            }

            return Math.Pow(10d, power);
        }       
    }
}
