/*
 * Tracks key dragging during the Hiding phase with a three-state machine. The public setters
 * record hover, object and holding flags, and Update turns those flags into state changes while
 * moving the key image with the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MouseManager : Singleton<MouseManager>
{
    public enum State
    {
        Hover,  HoldingKey, KeyOverObject
    }

    public State state;

    bool holdingKey;
    bool overKey;
    bool overObject;

    public UnityEngine.UI.Image uiKey;
    public Key key;

    public Vector3 startClick;
    public Vector3 difference;

    public void Reset()
    {
        state = State.Hover;
        overObject = false;
        overKey = false;
        holdingKey = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Outside Hiding the state is frozen, not reset.
        if(GameState.Instance.playState != GameState.PlayState.Hiding)
        {
            return;
        }

        switch (state)
        {
            case State.Hover:

                // A click over the key records the start point and stops the key taking raycasts,
                // so later pointer events reach whatever lies under it.
                if (overKey)
                {
                    if(Input.GetMouseButtonDown(0))
                    {
                        state = State.HoldingKey;
                        startClick = Input.mousePosition;
                        key.NonInteractable();

                        Debug.Log("holding key");
                    }

                }
                if(holdingKey)
                {
                    state = State.HoldingKey;
                }
                break;

            case State.HoldingKey:

                if (overObject)
                {
                    state = State.KeyOverObject;
                }
                // Losing the held flag overrides the switch to KeyOverObject made just above.
                if (!holdingKey)
                {
                    state = State.Hover;
                }
                else
                {
                    UpdateKeyPosition();
                }
                // A second click while holding returns the key to its home position and drops it.
                if(Input.GetMouseButtonDown(0))
                {
                    key.Reset();
                    DroppedKey();
                }

                break;

            case State.KeyOverObject:
                UpdateKeyPosition();

                if (!overObject )
                {
                    state = State.HoldingKey;
                }
                if (!holdingKey)
                {
                    state = State.Hover;
                }


                break;


        }
    }

    void UpdateKeyPosition()
    {
        difference = startClick - Input.mousePosition;
        // Scales the screen-pixel mouse position to a 1920 by 1080 frame. For example, (640, 360)
        // on a 1280 by 720 screen gives (960, 540).
        Vector2 localPos = new Vector2((Input.mousePosition.x/Screen.width) * 1920, (Input.mousePosition.y / Screen.height * 1080));
        uiKey.GetComponent<RectTransform>().anchoredPosition = localPos;
    }

    public void OverKey()
    {
        overKey = true;
    }

    public void LeftKey()
    {
        overKey = false;
    }

    public void OverObject()
    {
        overObject = true;
    }
    public void LeftObject()
    {
        overObject = false;
    }

    public void PickedUpKey()
    {
        holdingKey = true;
    }

    public void DroppedKey()
    {
        holdingKey = false;
    }

    /// <summary>
    /// Clears holding and hides the key, which also makes it non-interactive. KeyOutContainer shows
    /// it again but leaves it non-interactive.
    /// </summary>
    public void KeyInContainer()
    {
        holdingKey = false;
        key.HideKey();
    }
    public void KeyOutContainer()
    {
        holdingKey = true;
        key.ShowKey();
    }
}
