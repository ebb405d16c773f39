// Stand-in for the Unity engine: time, input, screen, camera, log and quit, and the host's frame loop
// with pointer events and a text drawing of the scene in place of a renderer.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            // deltaTime is fixed at 1/60 s in this stub, so every frame lasts the same; Unity
            // reports the measured length of the last frame.
            get { return 1f / 60f; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    // The host sets the pointer's position, and a button or key press for the next frame only.
    public static class Input
    {
        public static Vector3 mousePosition;
        static int buttonDown = -1;
        static KeyCode keyDown;

        public static bool GetMouseButtonDown(int button)
        {
            return buttonDown == button;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        public static void PressMouseButton(int button)
        {
            buttonDown = button;
        }

        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        internal static void Clear()
        {
            buttonDown = -1;
            keyDown = KeyCode.None;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main
        {
            // Returns the first Camera in the scene, unlike Unity, which returns the first enabled
            // camera tagged MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public static class Debug
    {
        static string last;

        // A message equal to the one just printed is not printed again, as the console's Collapse does.
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (text != last)
            {
                Console.WriteLine(text);
                last = text;
            }
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only sets a flag that stops Engine.Frame and the host's loop; Unity's player closes
            // the application.
            Engine.quit = true;
        }
    }

    // What Unity's player does for a scene: holds its objects, runs its frames and sends pointer events.
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static bool quit;
        // The object under the pointer, named by the host.
        public static GameObject pointed;
        static GameObject hovered;

        // Destroys the objects of the scene before.
        public static void NewScene()
        {
            foreach (GameObject g in scene)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            scene.Clear();
            behaviours.Clear();
            pointed = null;
            hovered = null;
            quit = false;
            Input.Clear();
        }

        // Runs count frames of 1/60 s, fewer if the game quits.
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count && !quit; i++)
            {
                Pointer();
                MonoBehaviour[] now = behaviours.ToArray();
                foreach (MonoBehaviour b in now)
                {
                    // Awake is sent on the first frame after the component is added, unlike Unity,
                    // which sends it during AddComponent on an active object.
                    if (!b.woken)
                    {
                        b.woken = true;
                        Send(b, "Awake");
                    }
                }
                foreach (MonoBehaviour b in now)
                {
                    if (!b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                foreach (MonoBehaviour b in now)
                {
                    Send(b, "Update");
                }
                Input.Clear();
            }
        }

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Pointer()
        {
            GameObject over = pointed;
            CanvasGroup group = over == null ? null : over.GetComponent<CanvasGroup>();
            // Only the pointed object's own CanvasGroup is checked; in Unity, a group with
            // blocksRaycasts off also keeps its children from the pointer.
            if (group != null && !group.blocksRaycasts)
            {
                over = null;
            }
            if (over == hovered)
            {
                return;
            }
            var data = new PointerEventData();
            if (hovered != null)
            {
                hovered.components.FindAll(c => c is IPointerExitHandler).ForEach(c => ((IPointerExitHandler)c).OnPointerExit(data));
            }
            hovered = over;
            if (over != null)
            {
                over.components.FindAll(c => c is IPointerEnterHandler).ForEach(c => ((IPointerEnterHandler)c).OnPointerEnter(data));
            }
        }

        // One line a game object in hierarchy order, then the camera's background colour.
        public static string Draw()
        {
            var text = new StringBuilder();
            foreach (GameObject g in scene)
            {
                if (g.transform.parent == null)
                {
                    Draw(g.transform, "", text);
                }
            }
            Camera camera = Camera.main;
            if (camera != null)
            {
                text.AppendLine("background " + camera.backgroundColor);
            }
            return text.ToString();
        }

        static void Draw(Transform t, string indent, StringBuilder text)
        {
            GameObject g = t.gameObject;
            text.Append(indent + g.name + " at " + t.position);
            UI.Image image = g.GetComponent<UI.Image>();
            if (image != null)
            {
                text.Append(" sprite " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color);
            }
            CanvasGroup group = g.GetComponent<CanvasGroup>();
            if (group != null)
            {
                text.Append(" alpha " + group.alpha.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (t.localScale.x != 1 || t.localScale.y != 1 || t.localScale.z != 1)
            {
                text.Append(" scale " + t.localScale);
            }
            if (t.localRotation.w != 1)
            {
                text.Append(" rotation " + t.localRotation);
            }
            text.AppendLine();
            foreach (Transform child in t.children)
            {
                Draw(child, indent + "  ", text);
            }
        }
    }
}
