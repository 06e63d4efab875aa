using Xunit;

// VtsSession.CurrentVtsSession is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
