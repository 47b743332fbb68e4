using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The plug-in's state is shared by every test: classes and their tests run in name order, so that
// each test meets the state the tests before it left.
[assembly: TestCollectionOrderer("LethalLegends.Tests.ByName", "LethalLegends.Tests")]
[assembly: TestCaseOrderer("LethalLegends.Tests.ByName", "LethalLegends.Tests")]

namespace LethalLegends.Tests
{
    public sealed class ByName : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
            => testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
            => testCases.OrderBy(t => t.TestMethod.Method.Name, System.StringComparer.Ordinal);
    }
}
