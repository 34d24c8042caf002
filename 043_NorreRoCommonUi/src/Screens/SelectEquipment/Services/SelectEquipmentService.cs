/*
 * Opens a modal equipment picker and returns the user's choice. The factory builds a workspace
 * from the options, the workspace gets a title, the visualization service shows it modally, its
 * selection is read, and the same factory then releases it. Create and Release must stay paired on
 * the same factory.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.Services
{
    using System;
    using System.Collections.Generic;
    using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
    using NorreRo.CommonUi.Screens.SelectEquipment.Options;
    using NorreRo.Engine.Services;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

    public class SelectEquipmentService : ISelectEquipmentService
    {
        private readonly SelectEquipmentTranslations _translations;
        private readonly IVisualizationService _visualizationService;
        private readonly ISelectEquipmentWorkspaceFactory _selectEquipmentWorkspaceFactory;

        public SelectEquipmentService(
            SelectEquipmentTranslations translations,
            IVisualizationService visualizationService,
            ISelectEquipmentWorkspaceFactory selectEquipmentWorkspaceFactory)
        {
            // Every dependency is required, so a null one fails at construction instead of at the
            // first modal call.
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
            this._visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            this._selectEquipmentWorkspaceFactory = selectEquipmentWorkspaceFactory ?? throw new ArgumentNullException(nameof(selectEquipmentWorkspaceFactory));
        }

        public IEnumerable<EquipmentDto> SelectEquipmentInModal(SelectEquipmentOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var workspace = this._selectEquipmentWorkspaceFactory.CreateWorkspace(options);
            // The Select translation and the equipment type's string value are joined by one
            // space.
            var workspaceTitle = $"{this._translations.Select} {options.EquipmentType.GetStringValue()}";

            workspace.SetTitle(workspaceTitle);

            try
            {
                this._visualizationService.ShowModalWorkspace(workspace);
                // The return expression runs before the finally block, so SelectedEquipment is
                // read before Release. If ShowModalWorkspace throws, the workspace is still
                // released and the exception propagates.
                return workspace.SelectedEquipment;
            }
            finally
            {
                this._selectEquipmentWorkspaceFactory.Release(workspace);
            }
        }
    }
}
