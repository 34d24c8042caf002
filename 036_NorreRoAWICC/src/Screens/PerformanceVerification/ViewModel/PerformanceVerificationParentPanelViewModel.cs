/*
 * Groups nested panels under one translated header. For each sub-panel DTO the constructor asks
 * the panel factory for a child view model and passes down the same isCompleted flag. It then adds
 * the child to SubPanels and registers it as a validable, so the parent's validation takes in
 * every child. Dispose undoes both steps for each child: the child is unregistered and then
 * disposed. The factory is used only in the constructor and is not kept, and this panel holds no
 * questions of its own.
 */
using System;
using System.Collections.ObjectModel;
using Castle.Core.Logging;
using JetBrains.Annotations;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.WPF.MVVM;


namespace NorreRo.AWICC.Screens.PerformanceVerification.ViewModel
{
    /// <summary>
    /// Clase que representa una sección de verificación de rendimiento desde la interfaz gráfica
    /// </summary>
    public class PerformanceVerificationParentPanelViewModel : HubValidableModel, IPerformanceVerificationPanelViewModel
    {
        #region Fields

        /// <summary>
        /// Flag para controlar los disposes
        /// </summary>
        private bool _isDisposed;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtiene la posición de la cabecera
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Obtiene la clave de la cabecera
        /// </summary>
        public string HeaderKey { get; }

        /// <summary>
        /// Obtiene la cabecera
        /// </summary>
        public IChangeableString Header { get; }

        /// <summary>
        /// Obtiene la lista de subpaneles
        /// </summary>
        public ObservableCollection<IPerformanceVerificationPanelViewModel> SubPanels { get; } = new ObservableCollection<IPerformanceVerificationPanelViewModel>();        
        #endregion Properties

        #region Methods

        public PerformanceVerificationParentPanelViewModel([NotNull] ILogger logger, [NotNull] PerformanceVerificationQuestionPanelDto panelDto, bool isCompleted, [NotNull] IPerformanceVerificationPanelViewModelFactory panelViewModelFactory, PerformanceVerificationTranslations translations) : base(logger, translations)
        {
            if (panelDto == null)
            {
                throw new ArgumentNullException(nameof(panelDto));
            }

            if (panelViewModelFactory == null)
            {
                throw new ArgumentNullException(nameof(panelViewModelFactory));
            }

            if (translations == null)
            {
                throw new ArgumentNullException(nameof(translations));
            }

            // HeaderKey keeps the raw key, and Header is the changeable text looked up from that
            // key through translations.
            Position = panelDto.Position;
            HeaderKey = panelDto.HeaderKey;
            Header = translations.GetChangeable(panelDto.HeaderKey);

            // The factory decides the concrete panel type for each sub-panel DTO. An empty
            // SubPanels list in the DTO gives a parent with no children.
            foreach (var panel in panelDto.SubPanels)
            {
                var panelViewModel = panelViewModelFactory.CreatePerformanceVerificationPanel(panel, isCompleted);
                SubPanels.Add(panelViewModel);
                // Registering the child lets the parent's validation include it. This call must be
                // paired with the RemoveValidables call in Dispose.
                AddValidables(panelViewModel);
            }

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
                    foreach (var panel in this.SubPanels)
                    {
                        // The child is unregistered before it is disposed, so the parent never
                        // keeps tracking a disposed child.
                        this.RemoveValidables(panel);
                        panel.Dispose();
                    }
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose Methods
    }
}
