/*
 * Sets up by hand the room that the host and the tests play in. It first clears the previous
 * scene, then creates each game object with its components and fills the public fields the game's
 * scripts read. It also links the scripts to each other: the mouse to the key, the game state to
 * its canvases, dad, key and feedback, and the feedback to the room's image. No script runs here;
 * Awake and Start are sent on the first Engine.Frame after it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what Unity's scene would: creates the room's objects and fills their inspector fields.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // NewScene marks every earlier object destroyed, so Singleton instances cached from a
        // previous build compare equal to null and are looked up again in this room.
        Engine.NewScene();

        var room = new GameObject("Room", typeof(RectTransform), typeof(Image));
        var manager = room.AddComponent<RoomObjectManager>();
        room.AddComponent<DepthManager>();
        // The numbers are a grid cell (x, y). RoomObject places the object at (x*100, 0, y*100)
        // under the room, so the Chest at (9, 0) sits at (900, 0, 0).
        RoomObject(room, "Wardrobe", 0, 0, Container.HidingPlace.empty);
        RoomObject(room, "Chest", 9, 0, Container.HidingPlace.empty);
        RoomObject(room, "Bed", 0, 9, Container.HidingPlace.empty);
        RoomObject(room, "Drawer", 4, 4, Container.HidingPlace.empty);
        RoomObject(room, "Table", 5, 6, Container.HidingPlace.notContainer);
        // The Cupboard is the only stash and the only container the manager keeps a field for.
        manager.cupBoard = RoomObject(room, "Cupboard", 9, 9, Container.HidingPlace.stash);

        var dadObject = new GameObject("Dad", typeof(RectTransform), typeof(Image));
        var dad = dadObject.AddComponent<Movement>();
        dad.image = dadObject.GetComponent<Image>();
        dad.frontSprite = Sprites("Dad front healthy", "Dad front bad", "Dad front critical");
        dad.awaySprite = Sprites("Dad away healthy", "Dad away bad", "Dad away critical");
        var dadKey = new GameObject("Dad key", typeof(RectTransform), typeof(Image));
        dadKey.transform.parent = dadObject.transform;
        dad.key = dadKey.GetComponent<Image>();

        // The key's CanvasGroup carries its alpha, which the tests read as 0 while the key is in a
        // container and 1 after it comes out.
        var keyObject = new GameObject("Key", typeof(RectTransform), typeof(Image), typeof(CanvasGroup));
        // This is the key's resting place; the tests expect the key back at (1800, 900) after it
        // is dropped.
        keyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1800, 900);
        var key = keyObject.AddComponent<Key>();
        key.image = keyObject.GetComponent<Image>();
        key.image.sprite = new Sprite { name = "Key" };
        key.canvasGroup = keyObject.GetComponent<CanvasGroup>();
        key.startColor = Color.white;
        // The flash test follows only the green channel, which goes from 1 in startColor to 0.8
        // here.
        key.flashColor = new Color(1, 0.8f, 0.2f, 1);

        var mouse = new GameObject("Mouse").AddComponent<MouseManager>();
        mouse.uiKey = key.image;
        mouse.key = key;

        var girlObject = new GameObject("Girl", typeof(RectTransform), typeof(Image));
        var girl = girlObject.AddComponent<Girl>();
        girl.image = girlObject.GetComponent<Image>();
        // The sprites go in the order won, idle, key found; the tests read the Girl's look by
        // these sprite names.
        girl.sprites = Sprites("Girl won", "Girl idle", "Girl key found");

        var feedbackObject = new GameObject("Feedback");
        var feedback = feedbackObject.AddComponent<FeedbackManager>();
        var pivot = new GameObject("Pivot", typeof(RectTransform));
        pivot.transform.parent = feedbackObject.transform;
        feedback.pivot = pivot.GetComponent<RectTransform>();
        feedback.roomImage = room.GetComponent<Image>();
        feedback.backgroundStart = new Color(0.2f, 0.2f, 0.4f, 1);
        feedback.backgroundEnd = new Color(0.6f, 0.1f, 0.1f, 1);

        var game = new GameObject("Game").AddComponent<GameState>();
        game.introCanvas = Canvas("Intro");
        game.loseCanvas = Canvas("Lose");
        game.winCanvas = Canvas("Win");
        game.fadeCanvas = Canvas("Fade");
        game.dad = dad;
        game.key = key;
        game.feedback = feedback;

        new GameObject("Quit").AddComponent<excQuit>();
        // The camera stands at the screen's centre (960, 540), 1000 units in front of the room on
        // z; the room ordering test checks the objects' order against their distances to it.
        new GameObject("Main Camera", typeof(Camera)).transform.localPosition = new Vector3(960, 540, -1000);
    }

    /// <summary>
    /// Each container is its own ScriptableObject named after its object, carrying the grid cell,
    /// the hiding place and the three looks whose names end in normal, disturbed and in use.
    /// </summary>
    static RoomObject RoomObject(GameObject room, string name, int x, int y, Container.HidingPlace place)
    {
        var g = new GameObject(name, typeof(RectTransform), typeof(Image));
        g.transform.parent = room.transform;
        g.transform.localPosition = new Vector3(x * 100, 0, y * 100);
        var roomObject = g.AddComponent<RoomObject>();
        roomObject.image = g.GetComponent<Image>();
        roomObject.container = ScriptableObject.CreateInstance<Container>();
        roomObject.container.name = name;
        roomObject.container.location = new Vector2(x, y);
        roomObject.container.hidingPlace = place;
        Sprite[] looks = Sprites(name + " normal", name + " disturbed", name + " in use");
        roomObject.container.normal = looks[0];
        roomObject.container.disturbed = looks[1];
        roomObject.container.inUse = looks[2];
        return roomObject;
    }

    /// <summary>
    /// Sprites are only names, which is how Draw and the tests tell looks apart.
    /// </summary>
    static Sprite[] Sprites(params string[] names)
    {
        return System.Array.ConvertAll(names, n => new Sprite { name = n });
    }

    static CanvasGroup Canvas(string name)
    {
        return new GameObject(name, typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
    }
}
