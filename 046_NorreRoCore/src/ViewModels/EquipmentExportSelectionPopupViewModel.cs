/*
 * Lets the user pick equipment to export and writes the checked items to an XML file chosen in a
 * save dialog. The constructor splits the incoming list into three EquipmentExportViewModel
 * groups, and each group shares this popup's translations and parent error and message callbacks.
 * ExportSelection gathers the checked items from all three groups and converts them with
 * GetSaveableEntity. It then asks GetExportFolder for a target path, serializes an ImportExport
 * wrapper and reports the outcome through ScreenEventManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ISFS.WPF.Core;
using CommonServiceLocator;
using Microsoft.Win32;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.Common.Utils;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace NorreRo.Core.ViewModels {
	public class EquipmentExportSelectionPopupViewModel : PopupBaseViewModel {
		private DelegateCommand _export;

		public EquipmentExportSelectionPopupViewModel(IList<BaseEquipmentViewModel> equipmentToExport) : base(null) {
			// A null list is treated as empty, so all three groups start with no items instead of
			// failing.
			var equipmentToShow = equipmentToExport ?? new List<BaseEquipmentViewModel>();

			WeightSetEquipment = new EquipmentExportViewModel(WeightSetsToExport(equipmentToShow), () => Translations, UpdateParentErrors, UpdateParentMessages);
			// Groups are chosen by the raw type id: ids 7 through 19 go to the second group and id
			// 20 goes to the third.
			TitratorEquipment = new EquipmentExportViewModel(equipmentToShow.Where(x => x.ServiceEquipmentType.Id >= 7 && x.ServiceEquipmentType.Id < 20), () => Translations, UpdateParentErrors, UpdateParentMessages);
			DimensioningEquipment = new EquipmentExportViewModel(equipmentToShow.Where(x => x.ServiceEquipmentType.Id == 20), () => Translations, UpdateParentErrors, UpdateParentMessages);
			Width = "Auto";
			Height = "Auto";

		}

		/// <summary>
		/// Converts the numeric size to strings, replacing the "Auto" values set by the chained
		/// constructor.
		/// </summary>
		public EquipmentExportSelectionPopupViewModel(IList<BaseEquipmentViewModel> equipmentToExport, double width, double height) : this(equipmentToExport) {
			Width = width.ToString();
			Height = height.ToString();
		}

		private static readonly IReadOnlyCollection<EquipmentType> _exportableEquipmentTypes = new List<EquipmentType> {
			EquipmentType.WeightSet,
			EquipmentType.Setr,
			EquipmentType.Setit,
			EquipmentType.Mitit,
			EquipmentType.Ditit,
			EquipmentType.Mthwm,
			EquipmentType.Aldvd,
			EquipmentType.Vd,
			EquipmentType.VdLt,
			EquipmentType.Vftum,
			EquipmentType.VftumR,
			EquipmentType.VftumOr,
			EquipmentType.VftumOld,
			EquipmentType.Vftub,
			EquipmentType.Ptme,
			EquipmentType.Vflev,
			EquipmentType.Vfldv
		};

		public EquipmentExportViewModel DimensioningEquipment { get; set; }
		public DelegateCommand Export => _export ?? (_export = new DelegateCommand(ExportSelection));
		public string Height { get; private set; }
		public EquipmentExportViewModel TitratorEquipment { get; set; }
		public override string TranslationName => "Settings";
		public EquipmentExportViewModel WeightSetEquipment { get; set; }
		public string Width { get; private set; }

		public void ExportSelection() {
			try {
				var export = new List<Equipment>();
				// Items that are not a WeightSetViewModel fall back to true in the null-coalescing
				// check, so only weight sets must also allow editing.
				export.AddRange(WeightSetEquipment.Equipment.Where(i => i.ExportEquipment && ((i as WeightSetViewModel)?.EditingAllowed ?? true)).Select(equipment => equipment.GetSaveableEntity()));
				export.AddRange(TitratorEquipment.Equipment.Where(i => i.ExportEquipment).Select(equipment => equipment.GetSaveableEntity()));
				export.AddRange(DimensioningEquipment.Equipment.Where(i => i.ExportEquipment).Select(equipment => equipment.GetSaveableEntity()));

				if (!export.Any()) {
					ScreenEventManager.RaiseMessage(Translations["NoItemsSelected"]);
					return;
				}

				var exportFolder = GetExportFolder();

				// A cancelled dialog returns null, and the export then ends silently without a
				// message.
				if (string.IsNullOrWhiteSpace(exportFolder)) {
					return;
				}

				var importExport = new ImportExport() {Equipment = export.Select(x => new EquipmentImportExport(x)).ToList()};

				// The XML is first written into a StringBuilder and then loaded into an
				// XmlDocument, which saves it to the chosen path.
				using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<ImportExport>()) {
					var stringBuilder = new StringBuilder();

					using (var xmlWriter = XmlWriter.Create(stringBuilder)) {
						serializer.Serialize(xmlWriter, importExport);

						var doc = new XmlDocument();
						doc.LoadXml(stringBuilder.ToString());
						doc.Save(exportFolder);

						xmlWriter.Flush();
					}
				}

				var message = Translations["EquipmentExported"];

				// The translated text is used as a format string with the exported count as its
				// only argument; a blank text is passed on unformatted.
				if (!string.IsNullOrWhiteSpace((message))) {
					message = string.Format(message, export.Count);
				}

				ScreenEventManager.RaiseMessage(message);

				Close();
			}
			catch (Exception) {
				ScreenEventManager.RaiseMessage(Translations["ErrorExportingEquipment"]);
			}
		}

		/// <summary>
		/// Returns a full file path rather than a folder. The dialog proposes a name built from the
		/// user name, a fixed tag and today's date as yyyyMMdd, placed in the tool's folder under
		/// the local app data path. It returns null when the user cancels.
		/// </summary>
		private string GetExportFolder() {
			var utilService = ServiceLocator.Current.GetInstance<IUtilitiesService>();
			var dialog = new SaveFileDialog();
			var dsmUserName = utilService.GetDsmUserName();
			var filename = $@"{dsmUserName}-EquipmentExport-{DateTime.Now.ToString("yyyyMMdd")}";
			dialog.InitialDirectory = Path.Combine(utilService.GetLocalUserAppDataPath(), SettingsAccess.ServiceToolName);
			dialog.FileName = Path.Combine(dialog.InitialDirectory, filename);
			dialog.Filter = "xml|*.xml";

			return dialog.ShowDialog().GetValueOrDefault() ? dialog.FileName : null;
		}

		/// <summary>
		/// Keeps items whose type id, cast to EquipmentType, is in the exportable list and that
		/// also allow editing.
		/// </summary>
		private IEnumerable<BaseEquipmentViewModel> WeightSetsToExport(IList<BaseEquipmentViewModel> equipment) => equipment.Where(x => _exportableEquipmentTypes.Contains((EquipmentType) x.ServiceEquipmentType.Id) && x.EditingAllowed);
	}
}
