/*
 * Holds the English default texts for the NAWI control instrument pre-test screen: headings for
 * setup, execution and results, column labels for the indication table, and one message used when
 * the standard deviation is too large. The class is tied to the "Awicc" /
 * "NAWIControlInstrumentPreTest" pair by its attribute, and Init assigns every default through the
 * property setters. Each property forwards both accessors to the inherited Get and Set without
 * arguments, so the property itself is the only thing that tells the entries apart at the call
 * site.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest
{
    /// <summary>
    /// The two attribute strings identify this set of texts; keep them as they are unless every
    /// lookup that uses the same pair changes with them.
    /// </summary>
    [Translation("Awicc", "NAWIControlInstrumentPreTest")]
	public class NAWIControlInstrumentPreTestTranslations : Translation
    {
        /// <summary>
        /// Init is where the defaults are set: it assigns all twelve properties through their
        /// setters, so a new text needs both a property below and an assignment here.
        /// </summary>
        protected override void Init()
        {
            // The first four values are section headings, and each heading except Title ends with
            // a colon.
            Title = "NAWI Control Instrument Pre Test";
            TestSetup = "Test Setup:";
            TestExecution = "Test Execution:";
            TestResults = "Test Results:";
            
            // The ArticleTitle property carries a label about the heaviest defined dynamic test
            // load, so its name and its text do not match.
            ArticleTitle = "Heaviest Defined Dynamic Test Load:";
            NominalGrossWeight = "Nominal Gross Weight:";

            // This label is written without a space, unlike the other column labels in this group.
            TestLoad = "TestLoad";
            Indication = "Indication";
            Deviation = "Deviation";
            MeanValue = "Mean Value";
            StandardDeviation = "Standard Deviation";

            // This is the only full sentence here; it tells the user to repair or replace the
            // device when the spread of readings is too large.
            StandardDeviationExpectedValue = "Standard deviation larger than required. Repair or look for another NAWI device.";



		}

        /// <summary>
        /// Every property below has the same shape, with a getter that returns base.Get() and a
        /// setter that calls base.Set(value).
        /// </summary>
        public string Title
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }
        public string TestSetup
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string TestExecution
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string TestResults
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string ArticleTitle
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }
        public string NominalGrossWeight
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string TestLoad
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }
        public string Indication
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string Deviation
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string MeanValue
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        public string StandardDeviation
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }

        
        /// <summary>
        /// Holds the text of the message for a standard deviation that is too large, not a numeric
        /// expected value.
        /// </summary>
        public string StandardDeviationExpectedValue
        {
            get
            {
                return base.Get();
            }
            set
            {
                base.Set(value);
            }
        }
    }
}
