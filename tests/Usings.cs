using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The engine stand-in keeps one world per process: tests run one at a time, and in one order on every run (by class,
// then by name), so that a run here and a clean clone's run are the same
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestCollectionOrderer("ByName", "Tests")]
[assembly: Xunit.TestCaseOrderer("ByName", "Tests")]

/// <summary>
/// Ordinal comparison gives the same order under every culture, so "Z" sorts before "a" on every
/// machine.
/// </summary>
public class ByName : ITestCollectionOrderer, ITestCaseOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) =>
        collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);

    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase =>
        testCases.OrderBy(t => t.DisplayName, StringComparer.Ordinal);
}
