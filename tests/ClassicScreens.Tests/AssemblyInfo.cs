// The screens share process-wide state as the program does (one service locator, AutoMapper's static
// configuration that a screen resets before setting its own, the lookup files' root), so the tests run one
// after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
