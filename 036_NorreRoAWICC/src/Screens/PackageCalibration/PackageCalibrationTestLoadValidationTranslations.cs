using JetBrains.Annotations;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.PackageCalibration
{
    /// <summary>
    /// Clase de traducciones de las validaciones de las cargas de prueba en Package calibration
    /// </summary>
    [Translation("Awicc", "PackageCalibration-TestLoad-Validation")]
    public class PackageCalibrationTestLoadValidationTranslations : AwiccTestLoadValidationTranslations
    {
        #region ctor

        /// <summary>
        /// Parameterless constructor for creating the translations without a shared source.
        /// </summary>
        public PackageCalibrationTestLoadValidationTranslations()
        {
        }

        /// <summary>
        /// Copies the decimal-places text from the common translations; with null input the value
        /// is set to null.
        /// </summary>
        public PackageCalibrationTestLoadValidationTranslations([CanBeNull]CommonValidationTranslations commonValidationTranslations)
        {
            this.MaximumNumberOfDecimalPlaces = commonValidationTranslations?.MaximumNumberOfDecimalPlaces;
        }
        
        #endregion ctor

        #region Methods

        /// <inheritdoc />
        protected override void Init()
        {
            // Base defaults load first so that the value set afterwards overrides them.
            base.Init();
         
            // Default English text, used when no translation replaces it.
            NominalValueOutOfRange = "There must be a Nominal Value within the range displayed";            
        }
        #endregion Methods

        #region Extended Traslations
        
        /// <summary>
        /// Obtiene o establece el texto de validación fuera de rango del valor nominal 
        /// </summary>
        public string NominalValueOutOfRange
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Obtiene o establece el texto de validación para el número máximo de decimales.
        /// </summary>
        public string MaximumNumberOfDecimalPlaces
        {
            get { return Get(); }
            set { Set(value); }
        }

        #endregion
    }
}
