using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: a clean engine world, and frame stepping.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    protected static void Frames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
            Engine.Tick(seconds);
    }
}
