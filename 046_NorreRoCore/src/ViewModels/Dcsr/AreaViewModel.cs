/*
 * Builds an editable view of one report area from an `Area` model and converts it back.
 * `FromModel` wraps each group in a `GroupViewModel` that shares this area's parent listener and
 * translations. It then links every question that names a parent question to that parent,
 * searching across all groups of the area. Validity and child messages are gathered from the
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
	[Serializable]
	public class AreaViewModel
		: DcsrElementBaseViewModel
	{
		/// <summary>
		/// Listener handed to every `GroupViewModel` this area creates; this class does not use it
		/// otherwise.
		/// </summary>
		private readonly BaseValidatingViewModel _parentVM;

		public AreaViewModel(BaseValidatingViewModel parentListener)
		{
			_parentVM = parentListener;
		}

		public string AreaName { get; set; }

		public List<GroupViewModel> Groups { get; set; }
		public void FromModel(Area model, TranslationDictionary translations)
		{
			// Translations are assigned before the groups are built so that each group receives
			// the same dictionary.
			Translations = translations;
			AreaName = model.AreaName;
			// A null group list in the model becomes an empty list, so `IsValid` and
			// `GetChildMessages` enumerate nothing instead of failing.
			Groups = model.Groups != null
				? model.Groups.Select(a =>
				{
					var groupViewModel = new GroupViewModel(_parentVM);
					groupViewModel.FromModel(a, Translations);
					return groupViewModel;
				}).ToList()
				: new List<GroupViewModel>();
			// Runs last because it needs every group's questions to exist already.
			ResolveDependantQuestions();
		}

		private void ResolveDependantQuestions()
		{
			// Questions are flattened across all groups, so a parent can sit in a different group
			// of the same area. For example, a question whose `ParentQuestionId` matches a
			// question in the first group is connected even if it sits in the second group.
			var questions = Groups.SelectMany(g => g.Questions).ToList();
			foreach (var question in questions)
			{
				if (string.IsNullOrEmpty(question.ParentQuestionId))
				{
					continue;
				}
				// The first question with a matching `QuestionId` wins. A parent id that matches
				// nothing leaves the question unconnected.
				var parentQuestion = questions.FirstOrDefault(q => q.QuestionId == question.ParentQuestionId);
				if (parentQuestion != null)
				{
					question.ConnectParentToQuestion(parentQuestion);
				}
			}
		}

		/// <summary>
		/// A null `Groups` list stays null in the model, unlike `FromModel`, which turns null into
		/// an empty list.
		/// </summary>
		public static Area ToModel(AreaViewModel vm)
		{
			return new Area
			{
				AreaName = vm.AreaName,
				Groups = vm.Groups?.Select(a => GroupViewModel.ToModel(a)).ToList()
			};
		}

		public override bool IsValid
		{
			get
			{
				// An area with no groups depends only on the base result, because `All` on an
				// empty list is true.
				return base.IsValid && Groups.All(x => x.IsValid);
			}
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return Groups.SelectMany(x => x.Messages);
		}
		/// <summary>
		/// Both child notifications are handled the same way, by refreshing this area's own
		/// messages.
		/// </summary>
		public override void UpdateParentErrors()
		{
			RefreshMessages();
		}
		public override void UpdateParentMessages()
		{
			RefreshMessages();
		}
	}
}
