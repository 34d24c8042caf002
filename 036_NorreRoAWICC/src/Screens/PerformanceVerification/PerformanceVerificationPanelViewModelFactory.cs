/*
 * Builds panel view models from panel DTOs and turns them back into DTOs. A DTO with sub panels
 * becomes a parent panel, which is handed this factory along with the logger and translations. A
 * DTO with a non-blank header key becomes a header panel. Any other DTO becomes a non-header
 * panel. CreateDto reverses this by matching on the concrete view model type, calling itself for
 * each sub panel and converting questions one by one.
 */
using System;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.AWICC.Screens.PerformanceVerification.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;

namespace NorreRo.AWICC.Screens.PerformanceVerification
{
    public class PerformanceVerificationPanelViewModelFactory : IPerformanceVerificationPanelViewModelFactory
    {
        private readonly ILogger _logger;
        private readonly PerformanceVerificationTranslations _translations;
        /// <summary>
        /// Passed only to header and non-header panels; parent panels get this factory instead.
        /// </summary>
        private readonly IPerformanceVerificationQuestionViewModelFactory _questionViewModelFactory;

        public PerformanceVerificationPanelViewModelFactory(ILogger logger, PerformanceVerificationTranslations translations, IPerformanceVerificationQuestionViewModelFactory questionViewModelFactory)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _questionViewModelFactory = questionViewModelFactory ?? throw new ArgumentNullException(nameof(questionViewModelFactory));
        }

        /// <summary>
        /// Checks run in a fixed order, so sub panels win over a header key: a DTO with HeaderKey
        /// "X" and two sub panels yields a parent panel. A DTO with null SubPanels and a whitespace
        /// HeaderKey yields a non-header panel.
        /// </summary>
        public IPerformanceVerificationPanelViewModel CreatePerformanceVerificationPanel(PerformanceVerificationQuestionPanelDto panelDto, bool isCompleted)
        {
            if (panelDto == null)
                throw new ArgumentNullException(nameof(panelDto));

            if (panelDto.SubPanels != null && panelDto.SubPanels.Count > 0)
            {
                // The factory passes itself here, unlike the other two branches, which get the
                // question factory.
                return new PerformanceVerificationParentPanelViewModel(_logger, panelDto, isCompleted, this, _translations);
            }

            if (!string.IsNullOrWhiteSpace(panelDto.HeaderKey))
            {
                return new HeaderPerformanceVerificationPanelViewModel(_logger, panelDto, isCompleted, _translations, _questionViewModelFactory);
            }

            return new NonHeaderPerformanceVerificationPanelViewModel(_logger, panelDto, isCompleted, _translations, _questionViewModelFactory);
        }

        /// <summary>
        /// Null sub panel or question lists on the view model become empty DTO lists rather than
        /// null.
        /// </summary>
        public PerformanceVerificationQuestionPanelDto CreateDto(IPerformanceVerificationPanelViewModel vm)
        {
            if (vm == null)
                throw new ArgumentNullException(nameof(vm));

            switch (vm)
            {
                // Parent DTOs carry only sub panels, each converted by a recursive CreateDto call;
                // QuestionItems is left unset.
                case PerformanceVerificationParentPanelViewModel parentPanel:
                    return new PerformanceVerificationQuestionPanelDto
                    {
                        HeaderKey = parentPanel.HeaderKey,
                        Position = parentPanel.Position,
                        SubPanels = (parentPanel.SubPanels ?? Enumerable.Empty<IPerformanceVerificationPanelViewModel>()).Select(CreateDto).ToList()
                    };
                // The blank HeaderKey keeps a rebuilt DTO out of the header branch of
                // CreatePerformanceVerificationPanel.
                case NonHeaderPerformanceVerificationPanelViewModel nonHeaderPanel:
                    return new PerformanceVerificationQuestionPanelDto
                    {
                        HeaderKey = string.Empty,
                        Position = nonHeaderPanel.Position,
                        QuestionItems = (nonHeaderPanel.QuestionItems ?? Enumerable.Empty<PerformanceVerificationQuestionViewModel>()).Select(QuestionToDto).ToList()
                    };
                // Header panels are the only kind that emit both sub panels and question items.
                case HeaderPerformanceVerificationPanelViewModel headerPanel:
                    return new PerformanceVerificationQuestionPanelDto
                    {
                        HeaderKey = headerPanel.HeaderKey,
                        Position = headerPanel.Position,
                        SubPanels = (headerPanel.SubPanels ?? Enumerable.Empty<IPerformanceVerificationPanelViewModel>()).Select(CreateDto).ToList(),
                        QuestionItems = (headerPanel.QuestionItems ?? Enumerable.Empty<PerformanceVerificationQuestionViewModel>()).Select(QuestionToDto).ToList()
                    };
                // Any other IPerformanceVerificationPanelViewModel implementation cannot be mapped
                // and throws.
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// The explicit cast turns a null answer into a null string; a non-string answer value
        /// makes it throw InvalidCastException.
        /// </summary>
        private static PerformanceVerificationQuestionDto QuestionToDto(PerformanceVerificationQuestionViewModel q) =>
            new PerformanceVerificationQuestionDto(q.QuestionKey, q.Position, (string)q.Answer.Value);
    }
}
