/*
 * Tests the manager's grid route search on a 10 by 10 grid, first on a bare scene and then on the
 * example scene with two containers moved next to the corner (0,0).
 */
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

        // The path begins at the start cell and leaves out the target.
        List<Vector2> path = manager.Dijkstra(new Vector2(0, 0), new Vector2(2, 0), 10, 10);

        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0) }, path);
    }

    [Fact]
    public void DijkstraGoesAroundBlockedCellsAndThrowsOnEqualOrWalledInEnds()
    {
        Scene.Build();
        Play.Get<RoomObject>("Chest").container.location = new Vector2(1, 0);
        Play.Get<RoomObject>("Bed").container.location = new Vector2(0, 1);
        Engine.Frame();
        RoomObjectManager manager = RoomObjectManager.Instance;

        List<Vector2> path = manager.Dijkstra(new Vector2(5, 5), new Vector2(5, 7), 10, 10);
        Assert.Equal(4, path.Count);
        Assert.DoesNotContain(new Vector2(5, 6), path);
        // The route goes around (5,6) in four cells and ends on either side of (5,7).
        Assert.Contains(path[3], new[] { new Vector2(4, 7), new Vector2(6, 7) });

        Assert.Throws<System.Exception>(() => manager.Dijkstra(new Vector2(3, 3), new Vector2(3, 3), 10, 10));
        // Chest at (1,0) and Bed at (0,1) fill both neighbours of the corner (0,0), so no route
        // can reach it.
        Assert.Throws<System.Exception>(() => manager.Dijkstra(new Vector2(5, 5), new Vector2(0, 0), 10, 10));
    }
}
