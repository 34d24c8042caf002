using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Events;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels
{
	/// <summary>
	/// Wraps one imported certificate summary for the list; messages need the mapper overload,
	/// otherwise the list stays empty.
	/// </summary>
	public class CertificateImportModel : ViewModel, IComparable<CertificateImportModel>
	{
		private readonly ICertificateOpinionMapper _opinionMapper;
		private List<OpinionMessage> _opinions;
		private bool _isDisposed;

		public event EventHandler<CertificateSelectionChangedEventArgs> SelectionChanged;
		
		public CertificateImportModel(CertificateImportSummary model)
		{
			if (model == null) throw new ArgumentNullException(nameof(model));

			CertificateId = model.CertificateId;
			Finished = model.Finished;
			UpdateTimestamp = model.ModifiedTimestamp;
			DataFilePath = model.DataFilePath;
			
			// Ticking or unticking raises SelectionChanged; unhooked in Dispose.
			IsSelected.AfterChange += IsSelectedOnAfterChange;
			
			SetReadonly(model.HasErrorOpinions);
		}

		public CertificateImportModel(CertificateImportSummary model, ICertificateOpinionMapper opinionMapper)
			: this(model)
		{
			_opinionMapper = opinionMapper ?? throw new ArgumentNullException(nameof(opinionMapper));

			_opinions = model.Opinions?.Select(x => _opinionMapper.MapOpinionAboutCertificate(x)).ToList() ?? new List<OpinionMessage>();
			// Highest severity among the messages, or null when there are none; HasError is true
			// only when this is Error.
			MessageSeverity = _opinions.Count > 0 ? _opinions.Max(x => x.Severity) : default(OpinionSeverity?);
		}
		
		public string CertificateId { get; }

		public bool Finished { get; }

		public DateTime UpdateTimestamp { get; }

		public string DataFilePath { get; }
		
		public OpinionSeverity? MessageSeverity { get; private set; }

		/// <summary>
		/// Most severe first; empty when built without a mapper.
		/// </summary>
		public IEnumerable<OpinionMessage> Opinions => _opinions?.OrderByDescending(x => x.Severity) ?? Enumerable.Empty<OpinionMessage>();

		public bool HasError => MessageSeverity == OpinionSeverity.Error;
		
		public ViewModelProperty<bool> IsSelected { get; } =
			new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);

		protected virtual void IsSelectedOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			SelectionChanged?.Invoke(this, new CertificateSelectionChangedEventArgs(IsSelected));
		}
		
		internal void InitSelected()
		{
			// Entries with an error are left unticked.
			if (HasError)
			{
				return;
			}

			IsSelected.InitialPopulate(true);
		}

		internal void SetReadonly(bool isReadonly)
		{
			// An entry with an error stays enabled only while ticked, so it can be unticked but
			// never ticked again; read-only disables it outright.
			IsSelected.IsEnabled = !isReadonly && (!HasError || IsSelected.Value);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					IsSelected.AfterChange -= IsSelectedOnAfterChange;	
				}
				
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Identity is the CertificateId alone, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return CertificateId.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			return obj is CertificateImportModel model && model.CertificateId == CertificateId;
		}

		/// <summary>
		/// Orders by UpdateTimestamp, with later entries sorting higher; the same CertificateId
		/// always compares as 0 whatever the timestamps.
		/// </summary>
		public int CompareTo(CertificateImportModel other)
		{
			if (Equals(other))
			{
				return 0;
			}
			
			if (UpdateTimestamp > other?.UpdateTimestamp)
			{
				return 1;
			}

			return -1;
		}

		public static bool operator ==(CertificateImportModel left, CertificateImportModel right)
		{
			// A null left equals only a null right.
			if (Equals(left, null))
			{
				return Equals(right, null);
			}
			
			return left.Equals(right);
		}

		public static bool operator !=(CertificateImportModel left, CertificateImportModel right)
		{
			return !(left == right);
		}

		public static bool operator <(CertificateImportModel left, CertificateImportModel right)
		{
			return !Equals(left, null) ? left.CompareTo(right) < 0 : !Equals(right, null);
		}

		public static bool operator <=(CertificateImportModel left, CertificateImportModel right)
		{
			return Equals(left, null) || !(left.CompareTo(right) > 0);
		}

		public static bool operator >(CertificateImportModel left, CertificateImportModel right)
		{
			return !Equals(left, null) && left.CompareTo(right) > 0;
		}

		public static bool operator >=(CertificateImportModel left, CertificateImportModel right)
		{
			return left != null ? left.CompareTo(right) >= 0 : Equals(right, null);
		}
	}
}
