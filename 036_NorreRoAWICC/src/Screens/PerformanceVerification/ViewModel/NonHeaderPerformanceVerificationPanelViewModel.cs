/*
 * Builds the view model for a panel that has no header and holds only questions. The constructor
 * keeps the panel's position and turns each question DTO into a question view model through the
 * injected factory, keeping the DTO order. The same factory instance releases those view models
 * when the panel is disposed, so it is kept in a field for the panel's whole lifetime.
 */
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
    public class NonHeaderPerformanceVerificationPanelViewModel : FocusableViewModel, IPerformanceVerificationPanelViewModel
    {
        #region Fields

        /// <summary>
        /// Flag para controlar los disposes
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Factory that creates the question view models in the constructor and releases them again
        /// in Dispose; each question goes back to the factory that made it.
        /// </summary>
        private readonly IPerformanceVerificationQuestionViewModelFactory _questionViewModelFactory;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtiene la posición de esta sección respecto a la cabecera
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Obtiene la lista de preguntas
        /// </summary>
        public ObservableCollection<PerformanceVerificationQuestionViewModel> QuestionItems { get; }

        #endregion Properties

        #region Methods

        public NonHeaderPerformanceVerificationPanelViewModel([NotNull] ILogger logger, [NotNull] PerformanceVerificationQuestionPanelDto panelDto, bool isCompleted, PerformanceVerificationTranslations translations, IPerformanceVerificationQuestionViewModelFactory questionViewModelFactory)
            : base(logger, translations)
        {
            // Only panelDto and the factory are checked here; translations goes straight to the
            // base constructor.
            if (panelDto == null)
            {
                throw new ArgumentNullException(nameof(panelDto));
            }

            this._questionViewModelFactory = questionViewModelFactory ?? throw new ArgumentNullException(nameof(questionViewModelFactory));

            Position = panelDto.Position;

            // Select is lazy, but the ObservableCollection constructor enumerates it at once. One
            // view model is therefore created per question DTO during construction, for example
            // three DTOs give three questions in the same order.
            QuestionItems = new ObservableCollection<PerformanceVerificationQuestionViewModel>(panelDto.QuestionItems.Select(this._questionViewModelFactory.CreatePerformanceVerificationQuestion));

            IsCompleted = isCompleted;
        }

        #endregion Methods

        #region Dispose Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose skip the release loop, so no question is released
            // twice, while base.Dispose still runs on every call.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    foreach (var question in this.QuestionItems)
                    {
                        // Questions are handed back to the factory instead of being disposed here.
                        this._questionViewModelFactory.Release(question);
                    }
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose Methods
    }
}
