/*
 * Runs the eccentricity step of a certificate as a series of numbered tests. InitializeViewModel
 * marks the as-found or as-left pass as performed and seeds test 1. Entering and Leaving copy the
 * substitution method choice between the current test and the certificate, and attach or detach
 * keyboard focus forwarding. NewTest appends the next test. MoveNext either advances or shows the
 * weighing performance popup. A flag set by the popup's next command makes MoveNext skip all
 * checks.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using System.Linq;
using NorreRo.AlroLia.ViewModels.Tests;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.AlroLia.ViewModels
{
	public class EccentricityViewModel : AlroLiaBaseTestRunViewModel
	{
		#region Fields
		private bool _eccentricityCompleted;
		/// <summary>
		/// Once the current test position reaches 3, MoveNext advances without inspecting results.
		/// </summary>
		private const int MaxNumberOfTests = 3;
		#endregion

		#region Constructor
		public EccentricityViewModel(IOVscCertificate certificate, string screenName) : base(certificate, screenName)
		{
			Header = new OVsCertificateHeaderViewModel(this, screenName);
			Footer = new FooterViewModel(this);
			OnEntering += Entering;
			OnLeaving += Leaving;
		}
		#endregion // Constructor

		#region Public Methods
		public override void InitializeViewModel()
		{
			if (CurrentCertificate.CurrentOption == Options.AsFound)
			{
				CurrentCertificate.AsFoundPerformed = true;
			}
			else
			{
				CurrentCertificate.AsLeftPerformed = true;
			}

			base.InitializeViewModel();

			// Test 1 is added only when the base initialisation left no tests, so existing tests
			// survive a second initialisation.
			if (GetTests().Count == 0)
			{
				AddTest(new EccentricityTestViewModel(this, 1));
			}
		}

		public override bool ShouldDisplay()
		{
			return base.ShouldDisplay() && CurrentCertificate.PerformEccentricity;
		}
		#endregion // Public Methods
		
		#region Private Methods
		private void Leaving()
		{
			// Entering adds this handler and Leaving removes it, so focus events reach the test
			// only while this page is active.
			OnKeyboardFocusChanged -= LocalKeyboardFocusChanged;

			var currentTest = CurrentTest as EccentricityTestViewModel;
			if (currentTest != null && currentTest.UseSubstitutionMethod != CurrentCertificate.Eccentricity.UseSubstitutionMethod)
			{
				CurrentCertificate.Eccentricity.UseSubstitutionMethod = currentTest.UseSubstitutionMethod;
			}
			// The chosen substitution method value is written into the certificate's test. When
			// substitution is off, the certificate's eccentricity-level value is cleared instead.
			if (currentTest != null && currentTest.UseSubstitutionMethod && currentTest.SubstitutionMethod != null)
			{
				CurrentCertificate.Eccentricity.Test.SubstitutionMethod = currentTest.SubstitutionMethod.Value;
			}
			else if (currentTest != null && !currentTest.UseSubstitutionMethod)
			{
				CurrentCertificate.Eccentricity.SubstitutionMethod = null;
			}
		}

		private void Entering()
		{
			var currentTest = CurrentTest as EccentricityTestViewModel;

			OnKeyboardFocusChanged += LocalKeyboardFocusChanged;
			// A saved value is restored only into a test with no selection, matched by Value. If
			// no option matches, FirstOrDefault leaves it null.
			if (CurrentCertificate.Eccentricity.Test.SubstitutionMethod.HasValue && currentTest != null && currentTest.SubstitutionMethod == null)
			{
				currentTest.SubstitutionMethod = currentTest.SubstitutionOptions.FirstOrDefault(y => y.Value == CurrentCertificate.Eccentricity.Test.SubstitutionMethod.Value);
			}
		}

		private void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
		{
			var test = CurrentTest as EccentricityTestViewModel;
			if (test != null)
			{
				test.LocalKeyboardFocusChanged(sender, e);
			}
		}

		public void EccentricityCompleted()
		{
			_eccentricityCompleted = true;
		}
		#endregion // Private Methods

		#region Internal Methods
		internal void NewTest(object obj)
		{
			if (CanMoveNext(obj))
			{
				// The next position is the highest existing one plus 1. For example, positions 1
				// and 2 give 3, and an empty list gives 1.
				var currentTestPosition = GetTests().Count == 0 ? 0 : GetTests().Max(x => x.Position);

				var newTest = new EccentricityTestViewModel(this, currentTestPosition + 1);
				AddTest(newTest);
			}
			// Navigation proceeds through the base whether or not a test was added.
			base.MoveNext(obj);
		}
		#endregion // Internal Methods

		/// <param name="obj"> A parameter passed down from a binding or action </param>
		public override void MoveNext(object obj)
		{
			//if page is not edit mode, movenext
			//if currentTestPosition >= 3, movenext #Always at 3rd test position
			//if test position is greater than current number of tests, movenext #Always is a new position

			//if eccentricity is completed movenext #User must have clicked next test to complete Ecc
			if (_eccentricityCompleted || !IsEditingEnabled || CurrentTestPosition >= MaxNumberOfTests || GetTests().Count > CurrentTestPosition)
			{
				// Any one of these conditions advances without a popup: completion already chosen,
				// a read-only page, the test cap reached, or a later test already existing (for
				// example 3 tests while on position 2).
				base.MoveNext(this);
				return;
			}

			var test = CurrentTest as EccentricityTestViewModel;
			if (test != null)
			{
				if (test.RangeOfResultsResult == IndicationResult.Fail || !test.AllReadingsPassed)
				{
					// The popup appears only for a failed range or reading during as-found with
					// weighing performance enabled. Returning without advancing leaves navigation
					// to the popup's commands.
					if (CurrentCertificate.CurrentOption == Options.AsFound && !_eccentricityCompleted && CurrentCertificate.PerformWeighingPerformance)
					{
						ShowPopup(new WeigningPerformancePopupViewModel(this));
						return;
					}
				}
			}

			base.MoveNext(this);
		}
	}
}
