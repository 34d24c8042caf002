/*
 * Base for the DCSR question pages. Each page shows one area, chosen by ScreenName, of one
 * question type for the report's device type, and writes its answers back into the report. The
 * question type is fixed at construction. InitializeViewModel builds CurrentArea from the report's
 * question catalog, which is loaded on first need, and the static DeviceTypeChanged event rebuilds
 * it. Save marks the screen touched or untouched and merges the area's answers into the result set
 * named after the question type. Restore copies saved answers back onto the area's questions by
 * QuestionId.
 */
using NorreRo.Core.LookupFiles;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DCSR.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Core.ViewModels.Dcsr
{
    [Serializable]
	public abstract class QuestionsAndAnswersViewModel<TCertificate> : MiraCalDcsrBaseViewModel<TCertificate> where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        /// <summary>
        /// Matched against catalog question type names in GetCurrentArea and against ResultSet
        /// names in FillReportByArea.
        /// </summary>
        protected string QuestionType;

        private AreaViewModel _currentArea;
        public AreaViewModel CurrentArea
        {
            get { return _currentArea; }
            set
            {
                if (_currentArea != value)
                {
                    _currentArea = value;
                    RaisePropertyChanged("CurrentArea");
                }
            }
        }
        /// <summary>
        /// Returns null when there is no report or device type, or when no question type or area
        /// matches. Otherwise it builds a fresh AreaViewModel each call, with this page as its
        /// parent.
        /// </summary>
        private AreaViewModel GetCurrentArea()
        {
            if (DcsrReport == null || DcsrReport.DeviceType == null)
                return null;

            // The catalog is loaded in the current language and stored on the report, so later
            // pages reuse it instead of loading it again.
            if (DcsrReport.AllQuestions == null || !DcsrReport.AllQuestions.Any())
                DcsrReport.AllQuestions = DeviceConditionsAndServiceRecommendations.GetAllDeviceQuestions(Language.CurrentLanguage.Code);

            var questionType = DcsrReport.AllQuestions
                .FirstOrDefault(x => x.DeviceType == DcsrReport.DeviceType.Value).QuestionTypes.FirstOrDefault(qt => qt.Name.Equals(QuestionType));

            if (questionType == null)
                return null;

            // The area is chosen by exact, case-sensitive equality between AreaName and this
            // page's ScreenName.
            var area = questionType.Areas.FirstOrDefault(a => a.AreaName.Equals(ScreenName));
            if (area != null)
            {
                var currentArea = new AreaViewModel(this);
                currentArea.FromModel(area, Translations);
                return currentArea;
            }

            return null;
        }

        public QuestionsAndAnswersViewModel() { }
        public QuestionsAndAnswersViewModel(TCertificate certificate, string screenName, string questionType) 
            : base(certificate, screenName)
        {
            Initialize(questionType);
        }
        public QuestionsAndAnswersViewModel(TCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, string questionType)
            : base(certificate, proxy, navigation, language, screenName)
        {
            Initialize(questionType);
        }

        private void Initialize(string questionType)
        {
            QuestionType = questionType;
            ShowMessageManagementPanel = true;
            // This subscribes to a static event shared by every page instance; Dispose unsubscribes.
            DcsrReportPopUpViewModel<TCertificate>.DeviceTypeChanged += DeviceTypeChanged;
        }

        /// <summary>
        /// Only pages that already show an area rebuild it. A page whose area is still null waits
        /// for InitializeViewModel.
        /// </summary>
        private void DeviceTypeChanged()
        {
            if(CurrentArea != null)
                CurrentArea = GetCurrentArea();            
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
                DcsrReportPopUpViewModel<TCertificate>.DeviceTypeChanged -= DeviceTypeChanged;
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// The touched flag is computed before the report is filled. CurrentArea must be set here,
        /// because FillReportByArea and the PreviousAnswers step dereference it.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            StoredOption = Options.Persistent;

            ScreenValue = AnswersWereModified() ? ScreenValues.Touched : ScreenValues.Untouched;

            DcsrReport = FillReportByArea(DcsrReport);

            // Keyed by QuestionId across all groups of the area, so a repeated QuestionId makes
            // ToDictionary throw. An unanswered question maps to null.
            PreviousAnswers = CurrentArea.Groups.SelectMany(x => x.Questions).ToDictionary(x => x.QuestionId, y => y?.SelectedAnswer?.AnswerText);
        }

        private Dictionary<string, string> PreviousAnswers;

        /// <summary>
        /// True when any question has a selected answer that is not the default and has non-empty
        /// text. For example, a default answer, or a non-default one with empty text, counts as
        /// unmodified. With no area or no questions the result is false.
        /// </summary>
        private bool AnswersWereModified()
        {
            var answers = CurrentArea?.Groups?.SelectMany(x => x.Questions)?.ToList();
            if (answers != null && answers.Any())
            {
                var modified = answers.Where(x => x.SelectedAnswer != null &&
                                     !x.SelectedAnswer.IsDefault &&
                                     !string.IsNullOrEmpty(x.SelectedAnswer.AnswerText));
                if (modified.Any())
                    return true;
            }       

            return false;
        }
        public override void InitializeViewModel()
		{
			base.InitializeViewModel();            
            // The area is built only after the base initialization has run.
            CurrentArea = GetCurrentArea();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);

            // Runs after the base restore, so it reads the report as the base left it.
            RestoreAllAnswers();
        }

        private void RestoreAllAnswers()
        {
            // Set on every restore, even when nothing is copied back.
            DcsrReport.DefaultAnswersPopupShown = true;
            
            if (CurrentArea != null && DcsrReport.ResultSets != null && DcsrReport.ResultSets.Any())
            {
                var storageQuestions = DcsrReport.ResultSets.SelectMany(x => x.Questions).ToList();
                var currentQuestions = CurrentArea.Groups.SelectMany(x => x.Questions).ToList();
                foreach (var currentQuestion in currentQuestions)
                {
                    // Saved questions from all result sets are searched, and the first with the
                    // same QuestionId wins.
                    var savedQuestion = storageQuestions.FirstOrDefault(q => q.QuestionId == currentQuestion.QuestionId);
                    if (savedQuestion?.SelectedAnswer != null)
                    {
                        // A saved answer without AnswerId is free text, so only its text is
                        // copied, and only onto an existing selected answer.
                        if (string.IsNullOrEmpty(savedQuestion.SelectedAnswer.AnswerId))
                        {
                            if (currentQuestion.SelectedAnswer != null)
                                currentQuestion.SelectedAnswer.AnswerText = savedQuestion.SelectedAnswer.AnswerText;
                        }
                        else
                        {
                            // If no offered answer has the saved AnswerId, FirstOrDefault yields
                            // null and the question becomes unanswered.
                            var selectedAnswer = currentQuestion.Answers.FirstOrDefault(x => x.AnswerId == savedQuestion.SelectedAnswer.AnswerId);
                            currentQuestion.SelectedAnswer = selectedAnswer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds result sets for every question type of the report's device type from the catalog
        /// questions, not from the on-screen area. It appends a new set per type on each call, even
        /// when a set with that name exists. A report without a device type is returned with no
        /// sets. AllQuestions must already hold that device type.
        /// </summary>
        public virtual Report FillReport(Report report, bool shouldRemoveEmptyAnswers = false)
        {
            if (report == null)
                report = new Report();
            if (report.DeviceType == null)
                return report;

            if (report.ResultSets == null)
                report.ResultSets = new List<ResultSet>();

            foreach (var qt in report.AllQuestions.First(x => x.DeviceType == report.DeviceType.Value).QuestionTypes)
            {
                var resultSet = new ResultSet
                {
                    Name = qt.Name
                };

                var questions = qt.Areas.SelectMany(a => a.Groups.SelectMany(g => g.Questions)).ToList();
                foreach (var question in questions)
                {
                    SaveQuestion(resultSet, question, shouldRemoveEmptyAnswers);
                }

                report.ResultSets.Add(resultSet);
            }
            return report;
        }

        /// <summary>
        /// Finds or creates the single result set named QuestionType and merges in the current
        /// area's questions. For example, a set holding Q1 and Q2 merged with an area of Q2 and Q3
        /// ends as Q1, the new Q2 and Q3.
        /// </summary>
        public virtual Report FillReportByArea(Report report, bool shouldRemoveEmptyAnswers = false)
        {
            if (report == null)
                report = new Report();
            if (report.ResultSets == null)
                report.ResultSets = new List<ResultSet>();

            var resultSet = report.ResultSets.FirstOrDefault(qt => qt.Name.Equals(QuestionType));

            if (resultSet == null)
            {
                resultSet = new ResultSet
                {
                    Name = QuestionType
                };

                report.ResultSets.Add(resultSet);
            }

            var questions = CurrentArea.Groups.SelectMany(g => g.Questions).ToList();
            foreach (var question in questions)
            {
                SaveQuestion(resultSet, QuestionViewModel.ToModel(question), shouldRemoveEmptyAnswers);
            }

            return report;
        }

        /// <summary>
        /// Upserts by QuestionId: an existing entry is replaced in place, so its position is kept,
        /// and a new one is appended.
        /// </summary>
        private void SaveQuestion(ResultSet resultSet, Question question, bool shouldRemoveEmptyAnswers)
        {
            if (resultSet.Questions == null)
                resultSet.Questions = new List<Question>();

            // With the flag on, an answer whose AnswerId and AnswerText are both blank or
            // whitespace is cleared on the passed question itself.
            if (shouldRemoveEmptyAnswers && question.SelectedAnswer != null &&
                                            string.IsNullOrWhiteSpace(question.SelectedAnswer.AnswerId) &&
                                            string.IsNullOrWhiteSpace(question.SelectedAnswer.AnswerText))
                question.SelectedAnswer = null;

            var index = resultSet.Questions.FindIndex(rs => rs.QuestionId == question.QuestionId);
            if (index == -1)
                resultSet.Questions.Add(question);
            else
                resultSet.Questions[index] = question;
        }

        protected override bool HaveChangesBeenMade()
        {
            return true;
        }
        

        public override bool IsValid
        {
            get
            {
                // A null area counts as valid, because null?.IsValid is null and null != false is
                // true.
                return base.IsValid && CurrentArea?.IsValid != false;
            }
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }

        public override void UpdateParentErrors()
        {
            RefreshMessages();
        }
        public override void UpdateParentMessages()
        {
            RefreshMessages();
        }
        public override IEnumerable<Message> GetChildMessages()
        {
            // A page with no area contributes no messages.
            if (CurrentArea == null)
                return Enumerable.Empty<Message>();

            var messages = CurrentArea.Messages;
            return messages;
        }
	}
}
