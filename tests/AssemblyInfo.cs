// The tests share one engine world (statics of the engine stand-in and of the game), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
