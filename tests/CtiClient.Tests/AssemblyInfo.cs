using Xunit;

// The client engine's tests share process-wide state (the string table, the CTI server core,
// named mutexes), as one running program does; they run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
