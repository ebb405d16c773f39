using System;
using UnityEngine;

/// <summary>
/// Plays the example's room as a player would: pointer, clicks and frames.
/// </summary>
static class Play
{
    public static void ToHiding()
    {
        Scene.Build();
        Until(() => GameState.Instance.playState == GameState.PlayState.Hiding);
    }

    // Runs frames until done holds; returns how many it took.
    public static int Until(Func<bool> done, int most = 5000)
    {
        for (int frames = 0; frames < most; frames++)
        {
            if (done())
            {
                return frames;
            }
            Engine.Frame();
        }
        throw new Exception("not reached in " + most + " frames");
    }

    // Points at the object (null: at nothing), lets a frame pass, then clicks.
    public static void Click(string name)
    {
        Engine.pointed = name == null ? null : GameObject.Find(name);
        Engine.Frame();
        Input.PressMouseButton(0);
        Engine.Frame();
    }

    public static void Hide(string keyIn, params string[] decoys)
    {
        Click("Key");
        Click(keyIn);
        foreach (string decoy in decoys)
        {
            Click(decoy);
        }
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Sprite(string name)
    {
        return Get<UnityEngine.UI.Image>(name).sprite.name;
    }
}
