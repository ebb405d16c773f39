/*
 * Checks the room's object manager against the example scene. The first three tests play up to the
 * hiding phase, change container flags and states directly, and then assert what reset, target
 * choice and path building give. The path test uses a bare manager instead. Of reaches a container
 * through its RoomObject.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomObjectManagerTests
{
    static Container Of(string name)
    {
        return Play.Get<RoomObject>(name).container;
    }

    [Fact]
    public void ResetPlayListsEveryContainerUncheckedButNotTheStashOrScenery()
    {
        Play.ToHiding();
        // Cupboard is checked too, which shows that ResetPlay clears the flag even on a container
        // it leaves out of the list.
        Of("Wardrobe").isChecked = true;
        Of("Cupboard").isChecked = true;

        RoomObjectManager.Instance.ResetPlay();

        // Table and Cupboard are left out, and the other four keep this order.
        Assert.Equal(new[] { "Wardrobe", "Chest", "Bed", "Drawer" }, RoomObjectManager.Instance.unCheckedObjects.Select(o => o.container.name));
        Assert.False(Of("Wardrobe").isChecked);
        Assert.False(Of("Cupboard").isChecked);
    }

    [Fact]
    public void GetNewTargetTakesDisturbedThenUncheckedAndNeverCheckedStashOrScenery()
    {
        Play.ToHiding();
        RoomObjectManager manager = RoomObjectManager.Instance;
        Assert.Equal("Wardrobe", manager.GetNewTarget().container.name);

        Of("Drawer").SetToDisturbed();
        Of("Bed").SetToDisturbed();
        // Disturbed containers come ahead of Wardrobe, and Bed is expected even though Drawer was
        // disturbed first.
        Assert.Equal("Bed", manager.GetNewTarget().container.name);

        Of("Bed").isChecked = true;
        Of("Drawer").isChecked = true;
        Of("Wardrobe").isChecked = true;
        Assert.Equal("Chest", manager.GetNewTarget().container.name);

        Of("Chest").isChecked = true;
        Of("Table").SetToDisturbed();
        Of("Cupboard").SetToDisturbed();
        manager.unCheckedObjects.Add(Play.Get<RoomObject>("Table"));
        manager.unCheckedObjects.Add(Play.Get<RoomObject>("Cupboard"));
        // Table and Cupboard are disturbed and added to the unchecked list by hand, yet neither is
        // chosen. With every other container checked, the result's container is null.
        Assert.Null(manager.GetNewTarget().container);
    }

    [Fact]
    public void ResetEmptiesTheKeysContainerAndKeepsStashAndScenery()
    {
        Play.ToHiding();
        Of("Wardrobe").hidingPlace = Container.HidingPlace.holdsKey;

        foreach (string name in new[] { "Wardrobe", "Table", "Cupboard" })
        {
            Play.Get<RoomObject>(name).Reset();
        }

        Assert.Equal(Container.HidingPlace.empty, Of("Wardrobe").hidingPlace);
        Assert.Equal(Container.HidingPlace.notContainer, Of("Table").hidingPlace);
        Assert.Equal(Container.HidingPlace.stash, Of("Cupboard").hidingPlace);
    }

    [Fact]
    public void GetPathStopsOneCellBeforeTheTargetWithAndWithoutAYLeg()
    {
        var manager = new RoomObjectManager();

        // From (0,0) to (2,3) the path runs along x to 2, then up y, and stops at (2,2), one cell
        // short of the target.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0) }, manager.GetPath(new Vector2(0, 0), new Vector2(2, 0)));
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(2, 2) },
            manager.GetPath(new Vector2(0, 0), new Vector2(2, 3)));
    }
}
