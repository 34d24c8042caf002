/*
 * Wraps one test result row from a MIDTestItemDto for display. Three translatable state properties
 * take the dto's static, dynamic and overall states once, at construction. Title is a changeable
 * string formatted from the translated MIDTestItemTitle template with the dto's Lane and Conveyor.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using System;
using System.Globalization;

namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    public class MIDTestItemViewModel
    {
        private readonly MIDTranslations _translations;

        public ViewModelPropertyEx<string> StaticTestState { get; }
        public ViewModelPropertyEx<string> DynamicTestState { get; }
        public ViewModelPropertyEx<string> OverallState { get; }
        public IChangeableString Title { get; }

        public MIDTestItemViewModel(MIDTestItemDto dto, MIDTranslations translations)
        {
            // A null translations throws ArgumentNullException before any property is built.
            _ = translations ?? throw new ArgumentNullException(nameof(translations));
            _translations = translations;
            StaticTestState = new ViewModelPropertyEx<string>(nameof(StaticTestState), translations);
            DynamicTestState = new ViewModelPropertyEx<string>(nameof(StaticTestState), translations);
            OverallState = new ViewModelPropertyEx<string>(nameof(StaticTestState), translations);
            // The format delegate captures dto. For example, a template "Lane {0}, conveyor {1}"
            // with Lane 2 and Conveyor 5 yields "Lane 2, conveyor 5".
            Title = PRIRONOR.WPF.MVVM.ChangeableString.Create(translations, t => string.Format(CultureInfo.CurrentCulture, t.MIDTestItemTitle, dto.Lane, dto.Conveyor));
            // States are assigned once here, so later changes to the dto do not reach these
            // properties.
            StaticTestState.Value = dto?.StaticTestsState;
            DynamicTestState.Value = dto?.DynamicTestsState;
            OverallState.Value = dto?.OverallTestsState;
        }
    }
}
