// The WinForms and GDI+ of Mono work from one thread at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
