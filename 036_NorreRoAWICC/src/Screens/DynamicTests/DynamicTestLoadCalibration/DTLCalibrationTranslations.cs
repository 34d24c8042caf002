/*
 * Supplies the English default texts for the dynamic test load calibration screens: field labels,
 * target and reading captions, validation messages, a conveyor-change confirmation, and article
 * list and setup messages. Init assigns the defaults, and every property reads and writes only
 * through the inherited Get and Set, with no field of its own. Texts whose names end in Format
 * carry numbered placeholders such as {0} for callers to fill with limits.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration
{
    [Translation("Awicc", "DTL-Calibration")]
    public class DTLCalibrationTranslations : Translation
    {
        /// <summary>
        /// Does nothing itself; the default texts come from the Init override, not from the
        /// constructor.
        /// </summary>
        public DTLCalibrationTranslations() { }

        /// <summary>
        /// Assigns the English defaults in groups that match the screen areas named by the comments
        /// inside.
        /// </summary>
        protected override void Init()
        {
            // Labels for the article's identity, its dimensions and mass, the test weight, belt
            // data and photo.
            ArticleID = "ID";
            ArticleName = "Name";
            Dimensions = "Dimensions";
            Length = "Length";
            Width = "Width";
            Height = "Height";
            MassCharacteristics = "Mass Characteristics";
            MassNominalLoad = "Mass nominal load";
            TareValue = "Tare Value";
            PreWeight = "Article Pre-Weight";
            WeightCharacteristics = "Test Weight Characteristics";
            CorrectionFactor = "Current Correction Factor";
            BeltCharacteristics = "Belt Characteristics";
            ArticlePhoto = "Article Photo";
            LoadMakeup = "Dynamic Load Makeup";
            SelectedBeltSpeed = "Selected Belt Speed";
            SpecifiedBeltSpeed = "Specified Belt Speed";
            Throughput = "Specified Throughput";
            MeasuredBeltSpeed = "Measured Belt Speed";
            // A unit rather than a caption, written in lower case so it can follow a number, as in
            // 30 articles/min.
            ArticlesPerMin = "articles/min";

            // Captions for choosing the calibration target, a conveyor or the external scale, and
            // for the two standard weight readings, the two dynamic test readings and the actual
            // value.
            SelectTarget = "Select Target";
            ExternalScale = "External Scale";
            ChangeConveyor = "Change conveyor";
            SelectConveyor = "Select conveyor";
            StdWeightReading1 = "Std. Weight Reading 1";
            StdWeightReading2 = "Std. Weight Reading 2";
            DynTestReading1 = "Dy. Test Reading 1";
            DynTestReading2 = "Dy. Test Reading 2";
            ActualValue = "Actual Value";
            //VALIDATION
            ValueRequired = "Value required";
            // The {0} placeholder takes the limit, so 100 gives "Value must be smaller than 100";
            // the strict and the OrEqual texts differ only in wording and do not perform any
            // comparison themselves.
            ValueSmallerThanFormat = "Value must be smaller than {0}";
            ValueBiggerThanFormat = "Value must be bigger than {0}";
            // Here {0} is a digit count, so 6 gives "Value must have less than 6 digits".
            ValueLessDigitsThanFormat = "Value must have less than {0} digits";
            ValueSmallerOrEqualThanFormat = "Value must be smaller or equal to {0}";
            ValueBiggerOrEqualThanFormat = "Value must be bigger or equal {0}";

            // Screen header, then the texts for a confirmation whose description warns that
            // changing the calibration conveyor resets all calibrations; the Yes and No texts name
            // the outcome of each choice instead of a plain yes or no.
            Header = "Dynamic Test Load Calibration";
            ChangingConveyorTitle = "BeforeChange calibration conveyor";
            ChangingConveyorDescription =
                "BeforeChange calibration conveyor will reset all calibrations. Do you want to continue?";
            ChangingConveyorYes = "Reset all calibrations";
            ChangingConveyorNo = "Do not change calibration conveyor";
            TransportDirection = "Transport Direction";

            //ARTICLE LIST
            AddArticle = "Add article";
            DeleteArticle = "Delete article";

            //ARTICLE SETUP
            ArticleIDRequired = "Article ID is required";
            // The Format texts in this group take the maximum length as {0}, so 20 gives "Article
            // ID cannot be longer than 20 characters".
            ArticleIDTooLongFormat = "Article ID cannot be longer than {0} characters";
            ArticleIDNotUnique = "Article ID must be unique";
            ArticleNameRequired = "Article Name is required";
            ArticleNameTooLongFormat = "Article Name cannot be longer than {0} characters";
            LengthEmpty = "Length cannot be empty";
            // Range texts take two placeholders, {0} as the lower and {1} as the upper bound:
            // filled with 10 and 500 this reads "Length must be between 10 and 500", and the Width
            // and Height texts follow the same order.
            LengthInRangeFormat = "Length must be between {0} and {1}";
            WidthEmpty = "Width cannot be empty";
            WidthInRangeFormat = "Width must be between {0} and {1}";
            HeightEmpty = "Height cannot be empty";
            HeightInRangeFormat = "Height must be between {0} and {1}";
            // Nominal load and tare have only empty-value messages here, with no range text.
            NominalLoadEmpty = "Nominal Load cannot be empty";
            TareValueEmpty = "Tare Value cannot be empty";
            // Title is the heading for article setup, distinct from Header, which names the
            // calibration screen itself.
            Title = "Dynamic Test Load setup";
        }
        /// <summary>
        /// None of these properties has a field of its own; get and set pass straight to the base
        /// class's Get and Set.
        /// </summary>
        public string Title { get => Get(); set => Set(value); }
        public string ArticleIDRequired { get => Get(); set => Set(value); }
        public string ArticleIDTooLongFormat { get => Get(); set => Set(value); }
        public string ArticleIDNotUnique { get => Get(); set => Set(value); }
        public string ArticleNameRequired { get => Get(); set => Set(value); }
        public string ArticleNameTooLongFormat { get => Get(); set => Set(value); }
        public string LengthEmpty { get => Get(); set => Set(value); }
        public string LengthInRangeFormat { get => Get(); set => Set(value); }
        public string WidthEmpty { get => Get(); set => Set(value); }
        public string WidthInRangeFormat { get => Get(); set => Set(value); }
        public string HeightEmpty { get => Get(); set => Set(value); }
        public string HeightInRangeFormat { get => Get(); set => Set(value); }
        public string NominalLoadEmpty { get => Get(); set => Set(value); }
        public string TareValueEmpty { get => Get(); set => Set(value); }
        public string AddArticle { get => Get(); set => Set(value); }
        public string DeleteArticle { get => Get(); set => Set(value); }
        public string ArticleID { get => Get(); set => Set(value); }
        public string ArticleName { get => Get(); set => Set(value); }
        public string TransportDirection { get => Get(); set => Set(value); }
        public string ChangingConveyorTitle { get => Get(); set => Set(value); }
        public string ChangingConveyorDescription { get => Get(); set => Set(value); }
        public string ChangingConveyorYes { get => Get(); set => Set(value); }
        public string ChangingConveyorNo { get => Get(); set => Set(value); }
        public string Header { get => Get(); set => Set(value); }
        public string ValueInPreWeightRangeFormat { get => Get(); set => Set(value); }
        public string ValueRequired { get => Get(); set => Set(value); }

        public string ValueSmallerThanFormat { get => Get(); set => Set(value); }
        public string ValueSmallerOrEqualThanFormat { get => Get(); set => Set(value); }

        public string ValueBiggerThanFormat { get => Get(); set => Set(value); }
        public string ValueBiggerOrEqualThanFormat { get => Get(); set => Set(value); }

        public string ValueLessDigitsThanFormat { get => Get(); set => Set(value); }

        public string StdWeightReading1 { get => Get(); set => Set(value); }
        public string DynTestReading1 { get => Get(); set => Set(value); }
        public string DynTestReading2 { get => Get(); set => Set(value); }
        public string StdWeightReading2 { get => Get(); set => Set(value); }
        public string ActualValue { get => Get(); set => Set(value); }
        public string Dimensions { get => Get(); set => Set(value); }
        public string Length { get => Get(); set => Set(value); }
        public string Width { get => Get(); set => Set(value); }
        public string Height { get => Get(); set => Set(value); }
        public string MassCharacteristics { get => Get(); set => Set(value); }
        public string MassNominalLoad { get => Get(); set => Set(value); }
        public string TareValue { get => Get(); set => Set(value); }
        public string PreWeight { get => Get(); set => Set(value); }
        public string WeightCharacteristics { get => Get(); set => Set(value); }
        public string CorrectionFactor { get => Get(); set => Set(value); }
        public string BeltCharacteristics { get => Get(); set => Set(value); }
        public string ArticlePhoto { get => Get(); set => Set(value); }
        public string LoadMakeup { get => Get(); set => Set(value); }
        public string SpecifiedBeltSpeed { get => Get(); set => Set(value); }
        public string SelectedBeltSpeed { get => Get(); set => Set(value); }
        public string Throughput { get => Get(); set => Set(value); }
        public string MeasuredBeltSpeed { get => Get(); set => Set(value); }
        public string ArticlesPerMin { get => Get(); set => Set(value); }
        public string SelectTarget { get => Get(); set => Set(value); }
        public string ExternalScale { get => Get(); set => Set(value); }
        public string ChangeConveyor { get => Get(); set => Set(value); }
        public string SelectConveyor { get => Get(); set => Set(value); }
    }
}
