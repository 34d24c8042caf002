/*
 * Header content for static test screens: it holds the lane number it was given and a bindable
 * conveyor number.
 */
namespace NorreRo.AWICC.Master.ViewModel.Tests
{
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class StaticTestsHeaderContentModel : ViewModel, IInitializable
    {
        public StaticTestsHeaderContentModel(int laneNo)
        {
            this.LaneNo = laneNo;
        }

        /// <summary>
        /// The conveyor property is created with 1 as its starting value.
        /// </summary>
        public ViewModelProperty<int> Conveyor { get; } = new ViewModelProperty<int>(1);

        public int LaneNo { get; }
    }
}
