namespace NorreRo.BTR.Workflow.Tests
{
    /// <summary>
    /// The screens, footer and header of a device's test, named as the module installs them.
    /// </summary>
    internal sealed class StepIdentifier
    {
        public static readonly StepIdentifier ChooseWeightSet = new StepIdentifier(Names.Screen.WeightSetSelection);
        public static readonly StepIdentifier BasicTestReport = new StepIdentifier(Names.Screen.BasicTestScreen);
        public static readonly StepIdentifier CancellableTestNavigation = new StepIdentifier(Names.Screen.Navigations.CancellableTest);
        public static readonly StepIdentifier DeviceInfoHeader = new StepIdentifier(Names.Screen.Headers.DeviceInfoHeader);

        private StepIdentifier(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
