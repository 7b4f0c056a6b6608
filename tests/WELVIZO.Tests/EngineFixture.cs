using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELVIZO.Tests
{
    /// <summary>Every test starts from an empty engine: the engine stand-in is one global state.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() => EngineHost.Reset();
        public void Dispose() => EngineHost.Reset();
    }
}
