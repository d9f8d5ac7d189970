// Shared by every test project (Directory.Build.props): one test class at a time,
// since Mono 6.8's class loader can crash when test classes load types side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
