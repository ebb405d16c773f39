using System.Collections.Generic;
using UnityEngine;
using Xunit;

// SETTINGS and the stand-in's scene are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoutingTests
{
    [Fact]
    public void DijkstraOnAnOpenGridStopsBesideTheTarget()
    {
        Engine.NewScene();
        var manager = new GameObject("Room").AddComponent<RoomObjectManager>();

        List<Vector2> path = manager.Dijkstra(new Vector2(0, 0), new Vector2(2, 0), 10, 10);

        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0) }, path);
    }
}
