using System;
using System.Collections.ObjectModel;
using System.Linq;
using Castle.Core.Logging;
using JetBrains.Annotations;
using NorreRo.AWICC.Screens.CommonElements;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PerformanceVerification.ViewModel
{
    /// <summary>
    /// Clase que representa una sección de verificación de rendimiento desde la interfaz gráfica
    /// </summary>
    public class HeaderPerformanceVerificationPanelViewModel : FocusableViewModel, IPerformanceVerificationPanelViewModel
    {
        #region Fields

        /// <summary>
        /// Flag para controlar los disposes
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Factoría para los casos de uso de consulta a la tabla de preguntas de verificación de rendimientos.
        /// </summary>
        private readonly IPerformanceVerificationQuestionViewModelFactory _questionViewModelFactory;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtiene la clave de la cabecera
        /// </summary>
        public string HeaderKey { get; }

        /// <summary>
        /// Obtiene la cabecera
        /// </summary>
        public IChangeableString Header { get; }

        /// <summary>
        /// Obtiene la posición de la cabecera
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Obtiene la lista de preguntas
        /// </summary>
        public ObservableCollection<PerformanceVerificationQuestionViewModel> QuestionItems { get; }

        /// <summary>
        /// Obtiene subpaneles
        /// </summary>
        public ObservableCollection<IPerformanceVerificationPanelViewModel> SubPanels { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds a header panel from its DTO: the position, the header key and its translatable
        /// text, and one question view model per question in the DTO, created through the factory.
        /// SubPanels starts as an empty collection.
        /// </summary>
        public HeaderPerformanceVerificationPanelViewModel([NotNull] ILogger logger, [NotNull] PerformanceVerificationQuestionPanelDto panelDto, bool isCompleted, [NotNull] PerformanceVerificationTranslations translations, [NotNull] IPerformanceVerificationQuestionViewModelFactory questionViewModelFactory)
            : base(logger, translations)
        {
            // Logger and the null checks shown are the only guards; questionViewModelFactory is
            // checked below, at assignment.
            if (panelDto == null)
            {
                throw new ArgumentNullException(nameof(panelDto));
            }

            if (translations == null)
            {
                throw new ArgumentNullException(nameof(translations));
            }

            _questionViewModelFactory = questionViewModelFactory ?? throw new ArgumentNullException(nameof(questionViewModelFactory));

            Position = panelDto.Position;
            HeaderKey = panelDto.HeaderKey;
            // The header text is resolved through the translations, so a missing key depends on
            // how GetChangeable treats it.
            Header = translations.GetChangeable(panelDto.HeaderKey);

            // Questions keep the DTO order; nothing here sorts by Position. An empty list gives a
            // panel with no questions.
            QuestionItems = new ObservableCollection<PerformanceVerificationQuestionViewModel>(panelDto.QuestionItems.Select(this._questionViewModelFactory.CreatePerformanceVerificationQuestion));
            SubPanels = new ObservableCollection<IPerformanceVerificationPanelViewModel>();

            // Set after the questions exist, so the completed state applies to a fully built
            // panel.
            IsCompleted = isCompleted;
        }

        #endregion Methods

        #region Dispose Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Questions were created by the factory, so they are handed back to it rather
                    // than disposed directly; this keeps container ownership in one place.
                    foreach (var question in this.QuestionItems)
                    {
                        this._questionViewModelFactory.Release(question);
                    }
                }

                // Marked disposed even when disposing is false, so a later managed dispose will
                // not release the questions.
                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose Methods
    }
}
