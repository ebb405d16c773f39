/*
 * xUnit tests that drive the whole game through the engine's frame loop. Each test starts from a
 * fresh room, through Scene.Build or Play.ToHiding, then steps frames, points, clicks and hides
 * the key with the Play helpers. It then checks the resulting state in the game state, SETTINGS,
 * sprite names, colours and canvas alphas. Frames last 1/60 s, so frame counts stand for time: 120
 * frames is two seconds. SETTINGS is static, so a test can set its fields directly to force a
 * case.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Read on each use rather than kept, since the Singleton cache finds the new GameState once
    /// the scene is rebuilt.
    /// </summary>
    static GameState Game
    {
        get { return GameState.Instance; }
    }

    [Fact]
    public void RoundFadesInPlaysTheIntroReloadsAndStartsHiding()
    {
        Scene.Build();
        Engine.Frame();
        Assert.Equal(GameState.PlayState.FadeIn, Game.playState);
        Assert.Equal(1, Game.fadeCanvas.alpha);

        Play.Until(() => Game.playState == GameState.PlayState.Intro);
        Assert.Equal(1, Game.introCanvas.alpha);
        // The count Play.Until returns is compared as frames: 200 to 220 frames at 1/60 s is about
        // 3.3 to 3.7 s of intro.
        Assert.InRange(Play.Until(() => Game.playState == GameState.PlayState.ReloadScene), 200, 220);
        Play.Until(() => Game.playState == GameState.PlayState.Hiding);

        Assert.Equal(4, SETTINGS.dadLife);
        Assert.Equal(0, Game.introCanvas.alpha);
        Assert.Equal(0, Game.fadeCanvas.alpha);
    }

    [Fact]
    public void KeyIsPickedUpFollowsTheMouseAndDropsBackWhereItStarted()
    {
        Play.ToHiding();
        Play.Click("Key");
        Assert.Equal(MouseManager.State.HoldingKey, MouseManager.Instance.state);

        Input.mousePosition = new Vector3(480, 270, 0);
        Engine.Frame();
        // The key follows the pointer one to one: mouse (480, 270) gives anchoredPosition (480,
        // 270) on the next frame.
        Assert.Equal(new Vector2(480, 270), Play.Get<RectTransform>("Key").anchoredPosition);

        // A click with nothing under the pointer drops the key, which returns to its start.
        Play.Click(null);
        Engine.Frame();
        Assert.Equal(new Vector2(1800, 900), Play.Get<RectTransform>("Key").anchoredPosition);
        Assert.Equal(MouseManager.State.Hover, MouseManager.Instance.state);
    }

    [Fact]
    public void KeyGoesIntoAContainerComesOutOnAClickAndThreeDisturbedStartSeeking()
    {
        Play.ToHiding();
        Container wardrobe = Play.Get<RoomObject>("Wardrobe").container;
        Play.Hide("Wardrobe");
        Assert.Equal(Container.HidingPlace.holdsKey, wardrobe.hidingPlace);
        Assert.Equal(0, Play.Get<CanvasGroup>("Key").alpha);

        Play.Click("Wardrobe");
        Assert.Equal(Container.HidingPlace.empty, wardrobe.hidingPlace);
        Assert.Equal(1, Play.Get<CanvasGroup>("Key").alpha);
        Assert.False(SETTINGS.keyPlaced);

        Play.Click("Wardrobe");
        Play.Click("Chest");
        // The Wardrobe's three clicks disturb it once.
        Assert.Equal(GameState.PlayState.Hiding, Game.playState);
        Play.Click("Bed");
        // The click on Bed is what starts Seeking, and the key is still in the Wardrobe when it
        // does.
        Assert.Equal(GameState.PlayState.Seeking, Game.playState);
        Assert.Equal(Container.HidingPlace.holdsKey, wardrobe.hidingPlace);
    }

    [Fact]
    public void DadChecksDisturbedContainersFirstFindsTheKeyAndTheRoundReplays()
    {
        Play.ToHiding();
        Movement dad = Play.Get<Movement>("Dad");
        Play.Hide("Drawer", "Wardrobe", "Chest");
        var checkedOrder = new List<string>();
        int checkingFrames = 0;
        // Runs frames until Dad finds the key. It notes a container each time Dad's Checking
        // target changes and counts every Checking frame.
        Play.Until(() =>
        {
            if (dad.dadhaviour == Movement.Dadhaviour.Checking)
            {
                checkingFrames++;
                if (checkedOrder.LastOrDefault() != dad.targetObject.container.name)
                {
                    checkedOrder.Add(dad.targetObject.container.name);
                }
            }
            return SETTINGS.foundKey;
        });
        // Dad checks in an order other than the hiding order Drawer, Wardrobe, Chest.
        Assert.Equal(new[] { "Wardrobe", "Chest", "Drawer" }, checkedOrder);
        // 180 to 190 frames is about three seconds of checking for the three containers.
        Assert.InRange(checkingFrames, 180, 190);
        Assert.Equal(Color.white, Play.Get<Image>("Dad key").color);
        Assert.Equal("Girl key found", Play.Sprite("Girl"));

        int moves = SETTINGS.dadMoves;
        Play.Until(() => SETTINGS.atCupboard);
        // Steps to the cupboard cost no moves.
        Assert.Equal(moves, SETTINGS.dadMoves);
        Vector2 fromCupboard = dad.currentPosition - new Vector2(9, 9);
        // Dad ends one grid step from the cupboard's (9, 9): at (8, 9), for example, |-1| + |0| =
        // 1.
        Assert.Equal(1, Mathf.Abs(fromCupboard.x) + Mathf.Abs(fromCupboard.y));

        Play.Until(() => Game.playState == GameState.PlayState.Hiding);
        // The find cost one life, from four to three.
        Assert.Equal(3, SETTINGS.dadLife);
        Play.Hide("Wardrobe", "Chest", "Bed");
        Play.Until(() => dad.dadhaviour == Movement.Dadhaviour.Seeking);
        // In the next round, after hiding at Wardrobe, Chest and Bed, Dad's first target is the
        // Drawer.
        Assert.Equal("Drawer", dad.targetObject.container.name);
    }

    [Fact]
    public void DadOutOfMovesLetsTheGirlWinThenTheGameRestarts()
    {
        Play.ToHiding();
        Play.Hide("Bed", "Wardrobe", "Chest");
        Play.Until(() => Game.playState == GameState.PlayState.Resolve);
        // One more frame lets the Resolve state run before the results are checked.
        Engine.Frame();

        Assert.False(SETTINGS.foundKey);
        Assert.Equal(1, Game.winCanvas.alpha);
        Assert.Equal("Girl won", Play.Sprite("Girl"));
        Play.Until(() => Game.playState == GameState.PlayState.FadeIn);
        Assert.Equal(0, Game.winCanvas.alpha);
        Assert.Equal(1, Game.introCanvas.alpha);
        Assert.Equal(4, SETTINGS.dadLife);
    }

    [Fact]
    public void OutOfMovesAtTheCupboardOnTheSameFrameIsAWin()
    {
        Play.ToHiding();
        Play.Hide("Wardrobe", "Chest", "Bed");
        // Forces the out of moves and at cupboard conditions onto the same frame; the expected
        // result is a win with lives unchanged.
        SETTINGS.dadMoves = SETTINGS.maxDadMoves;
        SETTINGS.atCupboard = true;
        Play.Until(() => Game.playState == GameState.PlayState.Resolve);
        Engine.Frame();

        Assert.Equal(1, Game.winCanvas.alpha);
        Assert.Equal(4, SETTINGS.dadLife);
    }

    [Fact]
    public void AFindWithNoLivesLeftLosesAndTheRestartBringsTheLivesBack()
    {
        Play.ToHiding();
        // With no lives left, the next find loses the game.
        SETTINGS.dadLife = 0;
        Play.Hide("Wardrobe", "Chest", "Bed");
        Play.Until(() => Game.loseCanvas.alpha == 1);
        Assert.Equal(GameState.PlayState.Resolve, Game.playState);

        Play.Until(() => Game.playState == GameState.PlayState.Hiding);
        Assert.Equal(0, Game.loseCanvas.alpha);
        Assert.Equal(4, SETTINGS.dadLife);
    }

    [Fact]
    public void FeedbackFollowsMovesAndLivesAndANewRoundPutsThePivotBack()
    {
        Play.ToHiding();
        FeedbackManager feedback = Play.Get<FeedbackManager>("Feedback");
        Play.Hide("Wardrobe", "Chest", "Bed");
        Play.Until(() => SETTINGS.dadMoves == 10);
        // At 10 moves, the background sits a quarter of the way from backgroundStart to
        // backgroundEnd.
        Assert.Equal(Color.Lerp(feedback.backgroundStart, feedback.backgroundEnd, 0.25f), Camera.main.backgroundColor);
        Assert.Equal(Color.white, feedback.roomImage.color);
        Assert.NotEqual(1, feedback.pivot.localRotation.w);

        Play.Until(() => Game.playState == GameState.PlayState.Hiding);
        // After the find, the room is tinted: Lerp(grey, white, 0.75) gives 0.5 + 0.5 * 0.75 =
        // 0.875 in each colour channel, with alpha 1.
        Assert.Equal(Color.Lerp(Color.grey, Color.white, 0.75f), feedback.roomImage.color);
        Assert.Equal(feedback.backgroundStart, Camera.main.backgroundColor);
        // A w of 1 means the pivot's rotation is the identity again.
        Assert.Equal(1, feedback.pivot.localRotation.w);
    }

    [Fact]
    public void GirlLooksIdleThenWonAndKeyFoundAboveWon()
    {
        Play.ToHiding();
        Assert.Equal("Girl idle", Play.Sprite("Girl"));
        SETTINGS.hasWon = true;
        Engine.Frame();
        Assert.Equal("Girl won", Play.Sprite("Girl"));
        // The key found look takes precedence over won when both flags are set.
        SETTINGS.foundKey = true;
        Engine.Frame();
        Assert.Equal("Girl key found", Play.Sprite("Girl"));
    }

    [Fact]
    public void DadIsHiddenUntilSeekingThenFacesHisStepAndShowsHisLives()
    {
        Play.ToHiding();
        Movement dad = Play.Get<Movement>("Dad");
        Assert.Equal(Color.clear, dad.image.color);
        Play.Hide("Bed", "Wardrobe", "Chest");
        Play.Until(() => dad.dadhaviour == Movement.Dadhaviour.Checking);
        Assert.Equal(Color.white, dad.image.color);

        // Each step from (5, 5) sets the sprite and the x mirror: +x (6, 5) is front unmirrored,
        // -x (4, 5) away mirrored, +y (5, 6) away unmirrored, and -y (5, 4) front mirrored.
        var steps = new[] { (new Vector2(6, 5), "front", 1), (new Vector2(4, 5), "away", -1), (new Vector2(5, 6), "away", 1), (new Vector2(5, 4), "front", -1) };
        foreach (var (step, look, mirror) in steps)
        {
            dad.currentPosition = new Vector2(5, 5);
            dad.path = new[] { step };
            dad.pathIndex = 0;
            Engine.Frame();
            Assert.Equal("Dad " + look + " healthy", dad.image.sprite.name);
            Assert.Equal(mirror, dad.image.transform.localScale.x);
        }
        // Four lives look healthy, three bad, and two or one critical.
        foreach (var (lives, level) in new[] { (3, "bad"), (2, "critical"), (1, "critical") })
        {
            SETTINGS.dadLife = lives;
            Engine.Frame();
            Assert.Equal("Dad front " + level, dad.image.sprite.name);
        }
    }

    [Fact]
    public void KeyFlashesAfterTwoSecondsAndFadesBack()
    {
        Play.ToHiding();
        Image key = Play.Get<Image>("Key");
        // Green first drops after 118 to 122 frames, about two seconds. It reaches the flash
        // colour's 0.8 in 15 to 22 frames, then returns to 1 in the same span.
        Assert.InRange(Play.Until(() => key.color.g < 1), 118, 122);
        Assert.InRange(Play.Until(() => key.color.g <= 0.8001f), 15, 22);
        Assert.InRange(Play.Until(() => key.color.g >= 0.9999f), 15, 22);
    }

    [Fact]
    public void ContainerShowsHoverDisturbedAndInUseLooks()
    {
        Play.ToHiding();
        Engine.pointed = GameObject.Find("Chest");
        Engine.Frame(2);
        Assert.Equal("Chest in use", Play.Sprite("Chest"));
        Engine.pointed = null;
        Engine.Frame(2);
        Assert.Equal("Chest normal", Play.Sprite("Chest"));
        Play.Click("Chest");
        Engine.Frame();
        Assert.Equal("Chest disturbed", Play.Sprite("Chest"));

        Play.Hide("Bed", "Wardrobe");
        Movement dad = Play.Get<Movement>("Dad");
        Play.Until(() => dad.dadhaviour == Movement.Dadhaviour.Checking);
        // The container Dad is checking shows in use, and shows disturbed again once he moves on.
        Assert.Equal("Wardrobe in use", Play.Sprite("Wardrobe"));
        Play.Until(() => dad.dadhaviour != Movement.Dadhaviour.Checking);
        Assert.Equal("Wardrobe disturbed", Play.Sprite("Wardrobe"));
    }

    [Fact]
    public void RoomObjectsAreOrderedByDistanceToTheCamera()
    {
        Scene.Build();
        Engine.Frame();
        // Nearest the camera at (960, 540, -1000) comes first: Chest at (900, 0, 0) is sqrt(60*60
        // + 540*540 + 1000*1000), about 1138, away. Then come Wardrobe about 1488, Drawer 1602,
        // Table 1750, Cupboard 1976 and Bed 2196.
        Assert.Equal(new[] { "Chest", "Wardrobe", "Drawer", "Table", "Cupboard", "Bed" },
            Play.Get<RoomObjectManager>("Room").GetComponentsInChildren<RoomObject>().Select(o => o.container.name));

        // Under a parent away from the origin, as on a canvas, the distance is taken in world space.
        Play.Get<RoomObjectManager>("Room").transform.localPosition = new Vector3(960, 540, 0);
        Engine.Frame();
        // With the room at (960, 540, 0), the Wardrobe is straight ahead, 1000 away. The Chest at
        // (1860, 540, 0) is about 1345, then Drawer 1456, Table 1676, Bed 1900 and Cupboard 2102.
        Assert.Equal(new[] { "Wardrobe", "Chest", "Drawer", "Table", "Bed", "Cupboard" },
            Play.Get<RoomObjectManager>("Room").GetComponentsInChildren<RoomObject>().Select(o => o.container.name));
    }

    [Fact]
    public void EscapeStopsTheFrameLoop()
    {
        Scene.Build();
        Engine.Frame();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        float fade = Game.fadeCanvas.alpha;
        // Frame checks quit before each frame, so none of these ten run and the fade canvas keeps
        // its alpha.
        Engine.Frame(10);
        Assert.True(Engine.quit);
        Assert.Equal(fade, Game.fadeCanvas.alpha);
    }
}
