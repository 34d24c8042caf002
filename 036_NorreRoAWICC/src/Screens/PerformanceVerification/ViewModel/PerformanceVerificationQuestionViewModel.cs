/*
 * Presents one question with translated text and a fixed set of four answers: fail, not
 * applicable, pass, and pass but needs attention. Each option pairs the answer's Name string,
 * which is the value held and compared, with a translated label. The constructor selects the
 * option whose value equals the answer stored in the DTO, so the view opens on the saved answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using JetBrains.Annotations;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PerformanceVerification.ViewModel
{
    /// <summary>
    /// View model for a single question. The panel view models create it through the question
    /// factory and release it through that factory.
    /// </summary>
    public class PerformanceVerificationQuestionViewModel : HubValidableModel
    {
        #region Fields

        private bool _isDisposed;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtiene la clave de la pregunta
        /// </summary>
        public string QuestionKey { get; }

        /// <summary>
        /// Obtiene la pregunta
        /// </summary>
        public IChangeableString Question { get; }

        /// <summary>
        /// Obtiene la respuesta a esta pregunta
        /// </summary>
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Answer { get; }

        /// <summary>
        /// Obtiene la lista de posibles respuestas a esta pregunta
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<string>> AvailableAnswers { get; }

        /// <summary>
        /// Obtiene la posición de la respuesta dentro de su sección
        /// </summary>
        public int Position { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Constructor de inicialización
        /// </summary>
        public PerformanceVerificationQuestionViewModel([NotNull] ILogger logger, [NotNull] PerformanceVerificationQuestionDto questionDto, [NotNull] PerformanceVerificationTranslations translations)
            : base(logger, translations)
        {
            if (questionDto == null)
            {
                throw new ArgumentNullException(nameof(questionDto));
            }

            if (translations == null)
            {
                throw new ArgumentNullException(nameof(translations));
            }

            // Position, the key and the translated question text are all taken from the DTO; the
            // text is looked up by the key and not copied.
            Position = questionDto.Position;
            QuestionKey = questionDto.QuestionKey;
            Question = translations.GetChangeable(questionDto.QuestionKey);

            // Answer holds the selected option as a named view model property built with the
            // translations.
            Answer = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Answer), translations);

            // The order of this list is the order in which the options are offered. Only the label
            // comes from translations, so a language change alters the label and never the stored
            // value.
            AvailableAnswers = new List<ChangeableOptionItem<string>>(new[]
            {
                new ChangeableOptionItem<string>(PerformanceVerificationAnswer.Fail.Name, ChangeableString.Create(translations, x => x.Fail)),
                new ChangeableOptionItem<string>(PerformanceVerificationAnswer.NotApplicable.Name, ChangeableString.Create(translations, x => x.NotApplicable)),
                new ChangeableOptionItem<string>(PerformanceVerificationAnswer.Pass.Name, ChangeableString.Create(translations, x => x.Pass)),
                new ChangeableOptionItem<string>(PerformanceVerificationAnswer.PassButNeedsAttention.Name, ChangeableString.Create(translations, x => x.PassButNeedsAttention)),
            });

            // First throws InvalidOperationException if no option's value equals
            // questionDto.Answer under ordinal string comparison, for example for a null or
            // unrecognised answer string. Such a DTO makes construction fail.
            this.Answer.Value = this.AvailableAnswers.First(x => x.Value == questionDto.Answer);
        }

        #endregion Methods

        #region Dispose Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Nothing of this class's own is released here. The flag only records the disposal,
            // and the base Dispose still runs on every call.
            if (!this._isDisposed)
            {
                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose Methods
    }
}
