/*
 * Builds the fixed questionnaire for a performance verification as a tree of panel candidates.
 * Each panel holds either nested sub-panels or question candidates, and every question starts with
 * the name of the default answer. CreateQuestions is the only public entry point. It calls one
 * builder per top-level panel, and those builders call private helpers for the reusable
 * sub-panels. Positions come from local counters that are post-incremented in the order the
 * initializers are written, so the order in the source sets the order of the output. Every call
 * creates new objects, so no state is kept between calls.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Services
{
    /// <summary>
    /// Has no fields and no constructor logic. All of its output comes from the method bodies
    /// below, so two calls to CreateQuestions give equal but separate trees that callers can fill
    /// in without affecting each other.
    /// </summary>
    public class PerformanceVerificationQuestionService : IPerformanceVerificationQuestionService
    {
        #region IPerformanceVerificationQuestionService Member

        /// <summary>
        /// Returns the five top-level panels in display order: dynamic weighing at 0, electrical
        /// and sensor at 1, product sorting devices at 2, combination systems at 3, software
        /// options at 4. The result is a List exposed as IEnumerable. It is already fully built, so
        /// iterating it more than once yields the same objects.
        /// </summary>
        public IEnumerable<PerformanceVerificationQuestionPanelCandidate> CreateQuestions()
        {
            // Starts at zero. Each builder below receives the current value and then the counter
            // moves up by one, so the first panel gets 0 and the last gets 4.
            var panelCounter = default(int);

            // C# evaluates collection initializer elements from left to right, so the
            // post-increments happen in the order written. Moving an entry up or down changes its
            // Position and the Position of every panel after it.
            var questionPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                                 {
                                     CreateDynamicWeighingPanel(panelCounter++),
                                     CreateElectricalAndSensorPanel(panelCounter++),
                                     CreateProductSortingDevicesPanel(panelCounter++),
                                     CreateCombinationSystemsPanel(panelCounter++),
                                     CreateSoftwareOptionsPanel(panelCounter++),
                                 };
            // The list is handed out as built. A caller that casts it back to List can change this
            // instance, but later calls are not affected.
            return questionPanels;
        }

        /// <summary>
        /// Builds the three-question sub-panel under the weighing light barrier header. The caller
        /// decides where it sits among its siblings through subPanelPosition, and the question
        /// numbering inside restarts at zero no matter what that position is.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateWeighingLightBarrierSubPanel(int subPanelPosition)
        {
            // A counter local to this helper, so its questions are numbered 0, 1, 2 whatever panel
            // or position they are placed under.
            var questionCounter = default(int);

            // The sub-panel gets QuestionItems and no SubPanels, so it is a leaf of the tree. Its
            // Position is the value passed in, not a value from the local counter.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.WeighingLightBarrierHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // The post-increment gives this first question
                                                       // Position 0; the next two get 1 and 2. Every
                                                       // question in this file starts with
                                                       // PerformanceVerificationAnswer.DefaultAnswer.Name,
                                                       // so a fresh tree reads as unanswered in the same
                                                       // way everywhere.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.InhibitTime,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.JamDetection,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.BackupAction,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                               }
                           };

            // Returns a new instance on every call, so the software options builder can add it to
            // its list without sharing objects with any other tree.
            return subPanel;
        }

        /// <summary>
        /// Builds a two-question sub-panel under the multi-evaluation header, with its own question
        /// numbering starting at zero.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateMultiEvaluationSubPanel(int subPanelPosition)
        {
            // Local to this helper, so the two questions get Positions 0 and 1 however many
            // sub-panels come before this one.
            var questionCounter = default(int);

            // A leaf sub-panel. Only its own Position depends on the caller; everything inside is
            // fixed.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.MultiEvaluationHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Contacts takes Position 0 and BarcodeScanner takes
                                                       // 1. The BarcodeScanner key is also used in the
                                                       // interface sub-panel, so a key alone does not
                                                       // identify one question in the full tree; the
                                                       // enclosing sub-panel has to be taken into account
                                                       // too.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.Contacts,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.BarcodeScanner,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer
                                                           .DefaultAnswer.Name
                                                   },

                                               }
                           };

            // Handed back to CreateSoftwareOptionsPanel, which places it directly after the
            // weighing light barrier sub-panel.
            return subPanel;
        }

        /// <summary>
        /// Builds the sub-panel under the extended successive-errors header, with six questions
        /// numbered 0 to 5.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateExtendedSuccErrSubPanel(int subPanelPosition)
        {
            // Starts at zero for this helper only. Adding a question at the end gives it Position
            // 6 without shifting any other sub-panel.
            var questionCounter = default(int);

            // A leaf sub-panel whose Position is the argument and whose six items are numbered by
            // the local counter.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.ExtendedSuccErrHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // The six keys follow in a fixed order, which sets
                                                       // their positions: conveyor stop 0, conveyor stop
                                                       // PFC 1, PFC 2, XY conveyor stop 3, XY conveyor stop
                                                       // PFC 4, XY PFC 5.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsConveyorStop,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsConveyorStopPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsXYConveyorStop,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsXYConveyorStopPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SuccesiveErrorsXYPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                               }

                           };

            // Returned to the software options builder, which places it third, at sub-panel
            // Position 2.
            return subPanel;
        }


        /// <summary>
        /// Builds the feedback control sub-panel, with six questions numbered 0 to 5 by a counter
        /// local to this method.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateFeedbackControlSubPanel(int subPanelPosition)
        {
            // Because this counter is local, the software options builder's own questionCounter is
            // untouched when this helper runs, which is why that builder has to reset its counter
            // separately before its next inline panel.
            var questionCounter = default(int);

            // A leaf sub-panel. The header key and the six question keys are fixed; only Position
            // varies with the caller.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.FeedbackControlHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // FeedbackControl is Position 0, then control factor
                                                       // boost factor 1, optimal overfill 2, combination
                                                       // statistics 3, boost mode 4 and FBC read 5, in the
                                                       // order written.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FeedbackControl,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .ControlFactorBoostFactor,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .OptimalOverfill,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .CombinationStatistics,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.BoostMode,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FBCRead,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   }
                                               }

                           };

            // Becomes sub-panel Position 4 under software options, between product error detection
            // and process optimization.
            return subPanel;
        }


        /// <summary>
        /// Builds the first of two sub-panels that share the log-in server header. This one holds
        /// four questions numbered 0 to 3.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateLoginServerSubPanel(int subPanelPosition)
        {
            // Local numbering: login server 0, local audit trail 1, domain log-in 2, audit trail
            // transfer 3.
            var questionCounter = default(int);

            // The LogInServerHeader key is also used by CreateSecondLoginServerSubPanel, so two
            // sibling sub-panels under software options carry the same header and are told apart
            // only by Position (6 here and 11 there) and by their questions.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.LogInServerHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // AuditTrailTransfer, the last item here, is also
                                                       // the third item of the transfer sub-panel under the
                                                       // same parent, so that key appears twice among the
                                                       // software options sub-panels.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.LoginServer,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList.LocalAuditTrail,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.DomainLogIn,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList.AuditTrailTransfer,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                               }
                           };

            // Returned to the software options builder, which gives it sub-panel Position 6.
            return subPanel;
        }

        /// <summary>
        /// Builds the tare and gross sub-panel with three questions numbered 0 to 2.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateTareGrossSubPanel(int subPanelPosition)
        {
            // Starts at zero for this helper, independent of the counter reset in the caller just
            // before it runs.
            var questionCounter = default(int);

            // A leaf sub-panel. The caller places it at Position 9 under software options.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.TareGrossHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Tare communicated to the gross weigher is 0, tare
                                                       // received by the gross weigher is 1 and queue size
                                                       // setting correct is 2. The trailing comma after the
                                                       // last Answer is allowed in C# object initializers
                                                       // and changes nothing.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .TareCommunicatedToGrossWeigher,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .TareReceivedByGrossWeigher,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .QueueSizeSettingCorrect,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name,
                                                   },
                                               }
                           };

            // New instance per call; nothing is cached between calls.
            return subPanel;
        }

        /// <summary>
        /// Builds the motor control sub-panel with seven questions numbered 0 to 6.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateMotorControlSubPanel(int subPanelPosition)
        {
            // Local to this helper, so the seven positions stay 0 to 6 wherever the sub-panel is
            // placed.
            var questionCounter = default(int);

            // A leaf sub-panel; the caller puts it at Position 13 under software options.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.MotorControlHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Order sets numbering: delayed stop 0, delayed
                                                       // start 1, external motor control 2, external
                                                       // conveyor controlled 3, external start/stop 4,
                                                       // delayed start prepare 5, advanced motor control 6.
                                                       // Inserting a key in the middle shifts the positions
                                                       // of every key after it.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .DelayedMotorStop,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .DelayedMotorStart,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .ExternalMotorControl,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .ExternalConveyorControlledCW,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .ExternalStartStop,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .DelayedMotorStartPrepare,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .AdvancedMotorControl,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                               }
                           };

            // Returned to the software options builder, followed directly by the inline product
            // separation sub-panel.
            return subPanel;
        }


        /// <summary>
        /// Builds the shape compensation sub-panel with three questions numbered 0 to 2.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateShapeCompensationSubPanel(int subPanelPosition)
        {
            // Local counter, so the numbering restarts at zero for this sub-panel.
            var questionCounter = default(int);

            // A leaf sub-panel placed by the caller at Position 16 under software options.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.ShapeCompensationHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Shape adjustment 0, reduced pitch 1, extended
                                                       // weigh timing 2.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.ShapeAdjustment,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.ReducedPitch,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList.ExtendedWeighTiming,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                               }

                           };

            // Returned for the software options builder, which follows it with the backup
            // sub-panel.
            return subPanel;
        }

        /// <summary>
        /// Builds the sub-panel under the PackML machine status header with eight questions
        /// numbered 0 to 7.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreatePackMLMachineStatusSubPanel(int subPanelPosition)
        {
            // Local numbering from zero, independent of the caller's counter.
            var questionCounter = default(int);

            // A leaf sub-panel placed by the caller at Position 19, the second to last under
            // software options.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.PackMLMachineStatusHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Seven of these eight keys (potential-free contact,
                                                       // reset counter input, batch end input, end of
                                                       // production hour, end of statistic interval, end of
                                                       // batch, after final evaluation output) also appear
                                                       // in the line integration sub-panel of the
                                                       // electrical and sensor panel, where they have
                                                       // different positions.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .PotentialFreeContact,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .FinalEvaluationInputPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .ResetCounterInputPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .BatchEndInputPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .EndOfProductionHour,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .EndOfStatisticInterval,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.EndOfBatch,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .AfterFinalEvaluationOutputPFC,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                               }
                           };

            // New instance per call, handed to the software options builder.
            return subPanel;
        }


        /// <summary>
        /// Builds the interface sub-panel, the largest helper here, with sixteen questions numbered
        /// 0 to 15. The parameter is named panelPosition, but it is used the same way as
        /// subPanelPosition in the other helpers.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate CreateInterfaceSubPanel(int panelPosition)
        {
            // Local counter, so the sixteen positions run from 0 to 15 for this sub-panel alone.
            var questionCounter = default(int);

            // A leaf sub-panel placed by the caller at Position 10 under software options, between
            // tare/gross and the second log-in server sub-panel.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = panelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.InterfaceHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // Order sets numbering: OPCServer 0 through
                                                       // FieldbusProfibusDP 15. BarcodeScanner, the fifth
                                                       // item at Position 4, is the same key used in the
                                                       // multi-evaluation sub-panel.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.OPCServer,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.Weihenstephan,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.ProdX,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.GaReCo,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList.BarcodeScanner,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer
                                                           .DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .DalrirexMESInterface,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .EthernetWeighData,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList
                                                           .SerialWeighData,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.VNCServer,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FreeWeigh,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FAWEMAProtocol,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList.SartoriusProControl,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FieldbusDeviceNet,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FieldbusPROFINET,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FieldbusEthernetIP,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.FieldbusProfibusDP,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                               }
                           };

            // Returned to the caller; all sixteen answers are the default answer name.
            return subPanel;
        }


        /// <summary>
        /// Builds the second sub-panel that uses the log-in server header, with two questions
        /// numbered 0 and 1.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateSecondLoginServerSubPanel(int subPanelPosition)
        {
            // Local counter: audit trail 0, domain server 1.
            var questionCounter = default(int);

            // Uses the same header key as CreateLoginServerSubPanel. Code that groups or finds
            // sub-panels by HeaderKey gets two matches under software options, at Positions 6 and
            // 11.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = subPanelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.LogInServerHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // AuditTrail here is a different key from
                                                       // AuditTrailTransfer in the first log-in server
                                                       // sub-panel.
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.AuditTrail,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },

                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey = PerformanceVerificationQuestionKeyList.DomainServer,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   }
                                               }
                           };

            // Returned to the caller, which adds the inline reject sub-panel right after it.
            return subPanel;
        }

        /// <summary>
        /// Builds the belt speed comparison sub-panel with twelve questions numbered 0 to 11. It is
        /// the only helper used by the dynamic weighing panel.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateBeltSpeedComparisonSubPanel(int panelPosition)
        {
            // Local counter for the twelve items, separate from the counter the dynamic weighing
            // builder uses for its inline sub-panel.
            var questionCounter = default(int);

            // A leaf sub-panel. The dynamic weighing builder places it first, at Position 0.
            var subPanel = new PerformanceVerificationQuestionPanelCandidate
                           {
                               Position = panelPosition,
                               HeaderKey = PerformanceVerificationQuestionKeyList.BeltSpeedComparisonTerminalHeader,
                               QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                               {
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       // The first six keys (change of throughput, external
                                                       // signal, fieldbus, external guide voltage, zone
                                                       // setting, manual adjustment) take 0 to 5. Their
                                                       // zone counterparts follow in the same order at 6 to
                                                       // 11.
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedChangeOfThroughput,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedExternalSignal,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedFieldbus,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedExternalGuideVoltage,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneSetting,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedManualAdjustment,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneChangeOfThroughput,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneExternalSignal,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneFieldbus,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneExternalGuideVoltage,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneZoneSetting,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   },
                                                   new PerformanceVerificationQuestionCandidate
                                                   {
                                                       QuestionKey =
                                                           PerformanceVerificationQuestionKeyList
                                                               .CheckSpeedZoneManualAdjustment,
                                                       Position = questionCounter++,
                                                       Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                                   }
                                               }
                           };

            // Returned to CreateDynamicWeighingPanel as the first entry of its SubPanels list.
            return subPanel;
        }

        /// <summary>
        /// Builds the top-level dynamic weighing panel. It has no questions of its own and holds
        /// two sub-panels: belt speed comparison at 0 and product handling at 1.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateDynamicWeighingPanel(int panelPosition)
        {
            // Numbers this panel's sub-panels. The post-increment in the helper call gives belt
            // speed comparison 0, and the inline product handling panel then gets 1.
            var panelCounter = default(int);
            // Used only by the inline product handling sub-panel. The helper before it has its own
            // counter, so this one is still 0 when product handling starts and its questions get 0
            // and 1.
            var questionCounter = default(int);

            // Sets SubPanels and not QuestionItems, which makes this a branch of the tree. Its
            // Position is the value CreateQuestions passes in, 0.
            var panel = new PerformanceVerificationQuestionPanelCandidate
                        {
                            HeaderKey = PerformanceVerificationQuestionKeyList.DynamicWeighingHeader,
                            Position = panelPosition,
                            SubPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                                        {
                                            CreateBeltSpeedComparisonSubPanel(panelCounter++),
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                HeaderKey = PerformanceVerificationQuestionKeyList.ProductHandlingHeader,
                                                Position = panelCounter++,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Sidegrip conveyor parallelism is Position 0 and
                                                                        // belt conveyor parallelism is 1. Both read from the
                                                                        // shared questionCounter of this method, not from
                                                                        // the helper's counter.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ParalelitySidegripConveyors,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ParalelityBeltConveyors,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    }
                                                                }
                                            }
                                        }
                        };
            // Returned to CreateQuestions as the first top-level panel.
            return panel;
        }

        /// <summary>
        /// Builds the top-level software options panel from twenty-one sub-panels, which it appends
        /// in a fixed order to a local list before wrapping them. Some sub-panels come from helpers
        /// and others are written inline. The position counter runs from 0 to 20 across all of
        /// them, and the question counter is set back to zero before each inline sub-panel.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateSoftwareOptionsPanel(int panelPosition)
        {
            // Sub-panel positions for this panel. Each call to Add takes the current value, so the
            // order of the Add calls below sets the order from 0 (weighing light barrier) to 20
            // (customized options).
            var panelCounter = default(int);
            // Question numbering for the inline sub-panels only. Helper sub-panels number their
            // own questions, so this counter matters only where the question candidates are
            // created in this method.
            var questionCounter = default(int);

            // The list starts with the weighing light barrier sub-panel at Position 0; the rest
            // are added one by one so the counter can be reset between them.
            var subPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                            {
                                CreateWeighingLightBarrierSubPanel(panelCounter++)
                            };
            // Sets the counter to zero before the first inline sub-panel, product error detection,
            // so its questions start at 0.
            questionCounter = default(int);
            // Multi-evaluation becomes sub-panel Position 1.
            subPanels.Add(CreateMultiEvaluationSubPanel(panelCounter++));
            // Extended successive errors becomes sub-panel Position 2.
            subPanels.Add(CreateExtendedSuccErrSubPanel(panelCounter++));
            // Product error detection is written inline at sub-panel Position 3 and numbers its
            // questions with this method's questionCounter.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.ProductErrorDetectionHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // With the counter at zero, the SIKO numeric indicator
                                            // gets 0 and product length gets 1, which leaves the
                                            // counter at 2 until the next reset.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.SikoNumericIndicator,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ProductLength,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        }
                                    }
                });
            // Resets to zero so the next inline sub-panel, process optimization, does not continue
            // from 2.
            questionCounter = default(int);
            // Feedback control, from a helper, becomes sub-panel Position 4.
            subPanels.Add(CreateFeedbackControlSubPanel(panelCounter++));
            // Process optimization is written inline at sub-panel Position 5.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.ProcessOptimizationHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // The eight keys get 0 to 7 in order, from gliding
                                            // limits to SPC trend. Without the reset before them
                                            // they would have started at 2.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.GlidingLimits,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.MeanValueTrend,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.VolumeFilling,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.CountingPcs,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.IPT,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.SamplRejecter,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.Spotcheck,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.SPCTrend,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            // Resets before statistics, the next inline sub-panel, after process optimization left
            // the counter at 8.
            questionCounter = default(int);
            // The first log-in server sub-panel becomes Position 6.
            subPanels.Add(CreateLoginServerSubPanel(panelCounter++));
            // Statistics is written inline at sub-panel Position 7.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.StatisticsHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // General statistics 0, fill head test 1, box
                                            // statistics 2.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.GeneralStatistics,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.FillHeadTest,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.BoxStatistics,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },

                                    }
                });
            // Resets before transfer, after statistics left the counter at 3.
            questionCounter = default(int);
            // Transfer is written inline at sub-panel Position 8 and follows statistics directly,
            // with no helper between them.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.TransferHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // Update 0, backup files 1, audit trail 2, print files
                                            // 3. The audit trail transfer key is also used in the
                                            // log-in server sub-panel at Position 6.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.UpdateTransfer,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.BackupFilesTransfer,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.AuditTrailTransfer,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.PrintFilesTransfer,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            // Resets before the next inline sub-panel, reject, which comes after three helper
            // sub-panels.
            questionCounter = default(int);
            // Tare and gross becomes sub-panel Position 9.
            subPanels.Add(CreateTareGrossSubPanel(panelCounter++));
            // Interface becomes sub-panel Position 10.
            subPanels.Add(CreateInterfaceSubPanel(panelCounter++));
            // The second log-in server sub-panel becomes Position 11 and shares its header key
            // with Position 6.
            subPanels.Add(CreateSecondLoginServerSubPanel(panelCounter++));
            // Reject is written inline at sub-panel Position 12.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.RejectHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // Seven questions numbered 0 to 6, from reject verify
                                            // to product length reject. PreSelection, at Position
                                            // 5, appears again at Position 1 in the customized
                                            // options sub-panel.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.RejectVerify,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey =
                                                PerformanceVerificationQuestionKeyList.CountercheckUpstreamWLB,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.CountercheckGOODPath,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ClearUpBelts,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.RejectOnStart,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.PreSelection,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ProductLengthReject,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            // Resets before product separation, after reject left the counter at 7.
            questionCounter = default(int);
            // Motor control becomes sub-panel Position 13.
            subPanels.Add(CreateMotorControlSubPanel(panelCounter++));
            // Product separation is written inline at sub-panel Position 14.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.ProductSeparationHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // The separation belt, timing screw, external contact
                                            // and infeed timing control keys get 0 to 3.
                                            QuestionKey = PerformanceVerificationQuestionKeyList
                                                .InfeedTimingSeparationBelt,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList
                                                .InfeedTimingInfeedTimingScrew,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList
                                                .InfeedTimingExternalContact,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.InfeedTimingControl,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },

                                    }
                });
            // Resets before reports, after product separation left the counter at 4.
            questionCounter = default(int);
            // Reports is written inline at sub-panel Position 15, directly after product
            // separation.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.ReportsHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // Nine questions numbered 0 to 8, from test load
                                            // coding to the USB printer.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.TestLoadCoding,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ZoneLights,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ExtraCounterAction,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.MessageAction,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.GenericNetworkPrinterDriver,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.PrintingDevicePrintstick,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.AdditionalPrintstick,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.TicketPrinter,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.USBPrinter,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            // Resets before backup, after reports left the counter at 9.
            questionCounter = default(int);
            // Shape compensation becomes sub-panel Position 16.
            subPanels.Add(CreateShapeCompensationSubPanel(panelCounter++));
            // Backup is written inline at sub-panel Position 17.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.BackupHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // Latest backup taken 0, backup taken to the
                                            // customer's storage medium 1.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.LatestBackupTaken,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey =
                                                PerformanceVerificationQuestionKeyList
                                                    .BackupTakenToCustomerStorageMedium,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            // Resets before remote VGA, after backup left the counter at 2.
            questionCounter = default(int);
            // Remote VGA is written inline at sub-panel Position 18 and holds a single question.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.RemoteVGAHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // The only question here, so it gets Position 0.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.RemoteVGA,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        }
                                    }
                });
            // Resets before customized options, after remote VGA left the counter at 1.
            questionCounter = default(int);
            // PackML machine status becomes sub-panel Position 19.
            subPanels.Add(CreatePackMLMachineStatusSubPanel(panelCounter++));
            // Customized options is written inline at sub-panel Position 20, the last one, leaving
            // panelCounter at 21.
            subPanels.Add(
                new PerformanceVerificationQuestionPanelCandidate
                {
                    Position = panelCounter++,
                    HeaderKey = PerformanceVerificationQuestionKeyList.CustomizedOptionsHeader,
                    QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                    {
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            // Eight questions numbered 0 to 7, from action
                                            // counters to motor slumber. PreSelection at Position
                                            // 1 is the same key used in the reject sub-panel.
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ActionCounters,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.PreSelection,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.Produktpuls,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ExternalBackup,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.EvenNumberOfRejects,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ZoneConditionalRejects,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.ErrorInput,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                        new PerformanceVerificationQuestionCandidate
                                        {
                                            QuestionKey = PerformanceVerificationQuestionKeyList.MotorSlumber,
                                            Position = questionCounter++,
                                            Answer = PerformanceVerificationAnswer.DefaultAnswer.Name
                                        },
                                    }
                });
            questionCounter = default(int);
            // Wraps the twenty-one sub-panels under the software options header. The list built
            // above is used directly as SubPanels.
            var panel = new PerformanceVerificationQuestionPanelCandidate
                        {
                            Position = panelPosition,
                            HeaderKey = PerformanceVerificationQuestionKeyList.SoftwareOptionsHeader,
                            SubPanels = subPanels
                        };
            // Returned to CreateQuestions, which gives it top-level Position 4.
            return panel;
        }

        /// <summary>
        /// Builds the combination systems panel with two sub-panels, metal detector at 0 and vision
        /// at 1. One question counter covers both and is never reset.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate
            CreateCombinationSystemsPanel(int panelPosition)
        {
            // Numbers the two sub-panels 0 and 1 in the order they are written.
            var panelCounter = default(int);
            // Shared by both sub-panels. Metal detector's four questions get 0 to 3, and vision's
            // four continue from there with 4 to 7, because the counter is not set back to zero
            // between them.
            var questionCounter = default(int);

            // A branch panel at the Position passed by CreateQuestions, 3.
            var panel = new PerformanceVerificationQuestionPanelCandidate
                        {
                            HeaderKey = PerformanceVerificationQuestionKeyList.CombinationSystemsHeader,
                            Position = panelPosition,
                            SubPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                                        {
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                // The first sub-panel, so it takes 0. Position comes
                                                // before HeaderKey here, but that order does not
                                                // change the result.
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList
                                                    .MetalDetectorHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Monitoring 0, input 1, connection 2, product
                                                                        // changeover 3. This leaves questionCounter at 4
                                                                        // when the vision sub-panel starts.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .MetalDetectorMonitoring,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .MetalDetectorInput,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .MetalDetectorCon,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ProductChangeOver,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    }
                                                                }
                                            },
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList.VisionHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Numbering continues from the metal detector
                                                                        // sub-panel: bottom inspection 4, 360 label
                                                                        // inspection 5, label inspection 6, camera data
                                                                        // valid 7.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BottomInspection,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .LabelInspection360,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .LabelInspection,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CameraDataValid,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    }
                                                                }
                                            }
                                        }
                        };
            // Returned to CreateQuestions as top-level Position 3.
            return panel;
        }

        /// <summary>
        /// Builds the product sorting devices panel, which holds one sub-panel of six sorting
        /// checks.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate CreateProductSortingDevicesPanel(int panelPosition)
        {
            // Numbers the six sorting questions 0 to 5. This method has no sub-panel counter.
            var questionCounter = default(int);

            // A branch panel at the Position passed in, 2.
            var panel = new PerformanceVerificationQuestionPanelCandidate
                        {
                            HeaderKey = PerformanceVerificationQuestionKeyList.ProductSortingDevicesHeader,
                            Position = panelPosition,
                            SubPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                                        {
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                // This sub-panel's initializer sets no Position, so
                                                // it keeps whatever value the candidate type has
                                                // after construction.
                                                HeaderKey = PerformanceVerificationQuestionKeyList.SortingHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Unlock bins 0, underload reject 1, overload reject
                                                                        // 2, load cell error reject 3, spacing fault reject
                                                                        // 4, sorting results 5.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckUnlockBins,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckUnderloadReject,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckOverloadReject,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckLoadcellErrorReject,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckSpacingFaultReject,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .CheckSortingResults,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    }
                                                                }
                                            }
                                        }
                        };
            // Returned to CreateQuestions as top-level Position 2.
            return panel;
        }

        /// <summary>
        /// Builds the electrical and sensor panel with five sub-panels at Positions 0 to 4. One
        /// question counter runs through all five and is never reset, so question positions rise
        /// across the whole panel, from 0 to 44.
        /// </summary>
        private PerformanceVerificationQuestionPanelCandidate CreateElectricalAndSensorPanel(int panelPosition)
        {
            // Numbers the sub-panels: options 0, due diligence 1, line integration 2, product
            // setup and changeovers 3, emergency stop 4.
            var panelCounter = default(int);
            // Shared by all five sub-panels. The seven options questions take 0 to 6, due
            // diligence 7 to 19, line integration 20 to 36, product setup 37 to 39 and emergency
            // stop 40 to 44.
            var questionCounter = default(int);
            // A branch panel at the Position passed by CreateQuestions, 1.
            var panel = new PerformanceVerificationQuestionPanelCandidate
                        {
                            HeaderKey = PerformanceVerificationQuestionKeyList.ElectricalAndSensorHeader,
                            Position = panelPosition,
                            SubPanels = new List<PerformanceVerificationQuestionPanelCandidate>
                                        {
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                // The first sub-panel, so it takes 0.
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList.OptionsHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Touchscreen calibration 0 through pressure
                                                                        // monitoring 6, which leaves questionCounter at 7
                                                                        // when due diligence begins.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .TouchscreenCalibration,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .OpenFlapDetectionSideTBC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .OpenFlapDetectionSide,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .OpenFlapDetectionTop,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ProductLengthTest,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .PressureMonitoringPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .PressureMonitoring,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    }
                                                                }
                                            },
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList.DueDiligenceHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Numbering continues at 7 with product collection
                                                                        // area. Backup detection rejection, the thirteenth
                                                                        // item, takes 19.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ProductCollectionArea,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .RejectionCounterCheckInfeed,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .RejectionCounterCheckOutfeed,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .RejectVerificationLightBarrier,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .AddRejectVerificationLightBarrier,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .RejectVerificationLightCurtain,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .AddRejectVerificationLightCurtain,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .StopperUnit,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ActionInputPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionConveyorStop,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionConveyorStopPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .PressureMonitor,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionRejection,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer
                                                                                .DefaultAnswer.Name
                                                                    }
                                                                }
                                            },
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList.LineIntegrationHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Continues at 20 with backup detection input
                                                                        // conveyor stop and ends at 36 with signalling
                                                                        // device. Several keys here also appear in the
                                                                        // PackML sub-panel under software options, where
                                                                        // their positions are different.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionInputConveyorStop,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionInputConveyorStopPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BackupDetectionInputRejection,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BarcodeVerification,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .PotentialFreeContact,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ActionInput,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ProductPulse,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ClassificationIndication,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ExtraCounterActions,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ResetCounterInputPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BatchEndInputPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EndOfProductionHour,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EndOfStatisticInterval,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EndOfBatch,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .AfterFinalEvaluationOutputPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .ClassificationSignalsPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .SignallingDevice,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    }
                                                                }
                                            },
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList
                                                    .ProductSetupAndChangeoversHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // Binary article number 37, multievaluation PFC 38,
                                                                        // multievaluation barcode 39, continuing the
                                                                        // panel-wide count.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .BinaryArticleNo,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .MultievaluationPFC,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .MultievaluationBarCode,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    }
                                                                }
                                            },
                                            new PerformanceVerificationQuestionPanelCandidate
                                            {
                                                Position = panelCounter++,
                                                HeaderKey = PerformanceVerificationQuestionKeyList.EmergencyStopHeader,
                                                QuestionItems = new List<PerformanceVerificationQuestionCandidate>
                                                                {
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        // The last five numbers of the panel: increased
                                                                        // emergency stop category 40 through EStop 44. The
                                                                        // counter ends at 45.
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .IncreasedEmergencyStopCategory,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .AdditionalEmergencyStopPushButton,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EmergencyStopInputContact,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EmergencyStopPushButton,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    },
                                                                    new PerformanceVerificationQuestionCandidate
                                                                    {
                                                                        QuestionKey =
                                                                            PerformanceVerificationQuestionKeyList
                                                                                .EStop,
                                                                        Position = questionCounter++,
                                                                        Answer =
                                                                            PerformanceVerificationAnswer.
                                                                                DefaultAnswer.Name
                                                                    }
                                                                }
                                            }
                                        }
                        };
            // Returned to CreateQuestions as top-level Position 1.
            return panel;
        }

        #endregion
    }
}
