// The tests share one process's forms (DialogCloser closes every open form) and settings (app-domain values): they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
