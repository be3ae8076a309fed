using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, with saved preferences kept in a folder of its own and
/// the game's prefabs and scenes registered.
/// </summary>
public abstract class World
{
    protected World()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "citygame-tests-" + Guid.NewGuid().ToString("N"));
        Scenes.Register();
    }
}
