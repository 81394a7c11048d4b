// Windows Forms under Mono runs one UI thread: test classes that create forms must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
