using System;
using IWS.Tests.Support;

namespace IWS.Tests.Data
{
    // One fresh repository for the tests of a class; keys come from the generators, so tests do not meet.
    public class RepositoryFixture : IDisposable
    {
        public readonly string ConnectionString = TestRepository.Create();

        public void Dispose() { TestRepository.Drop(ConnectionString); }
    }
}
