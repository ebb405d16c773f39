/*
 * Runs one clickable hiding spot in the room. It shows its Container's look through a UI Image and
 * turns left clicks into putting the key in or taking it out. Pointer enter and exit set canClick,
 * which gates CheckMouse, for every spot that is neither scenery nor stash. A click marks the
 * container disturbed, then moves the key based on the container's hidingPlace and the
 * MouseManager state, and keeps SETTINGS.keyPlaced in step. _currentState can differ from
 * container.visualState while hovering in the Hiding phase or during a dad check, and
 * ApplyGraphicToState turns it into one of the container's three sprites.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each value maps to exactly one of the container's sprites in ApplyGraphicToState.
/// </summary>
public enum VisualState
{
    normal,
    disturbed,
    inUse
}

public class RoomObject : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Container container;

    /// <summary>
    /// The look the image shows. It comes from container.visualState but is overridden to inUse
    /// while hovering in the Hiding phase and during a dad check.
    /// </summary>
    private VisualState _currentState;

    bool canClick = false;
    /// <summary>
    /// Set by a click and cleared on exit or Reset. While set, the hover look can no longer replace
    /// the disturbed look within the same hover.
    /// </summary>
    bool clickedSession = false;
    public Image image;

    /// <summary>
    /// Every place other than notContainer or stash becomes empty, which takes any key out; stash and
    /// scenery are kept.
    /// </summary>
    public void Reset()
    {
        clickedSession = false;
        canClick = false;
        container.isChecked = false;
        if (container.hidingPlace != Container.HidingPlace.notContainer && container.hidingPlace != Container.HidingPlace.stash)
        {
            container.hidingPlace = Container.HidingPlace.empty;
        }

        _currentState = container.visualState;
        SetToNormal();
        ApplyGraphicToState();
    }
	// Use this for initialization
	void Start ()
	{		
	    Reset();
	}

    // Update is called once per frame
    void Update ()
	{
	    // The sprite is applied before input is read, so a state change made by a click shows on
	    // the following frame.
	    ApplyGraphicToState();
	    CheckMouse();
	}

    void CheckMouseOver()
    {
        
    }

    void CheckMouse()
    {
        if (canClick)
        {
            if (Input.GetMouseButtonDown(0))
            {
                clickedSession = true;
                SetToDisturbed();
                // Only empty and holdsKey spots react. Example: clicking an empty box while
                // carrying the key makes it holdsKey and sets keyPlaced. Clicking it again with a
                // bare hover empties it and clears keyPlaced.
                switch (container.hidingPlace)
                {
                    case Container.HidingPlace.empty:
                        if (MouseManager.Instance.state == MouseManager.State.KeyOverObject)
                        {
                            Debug.Log("Key in box");
                            container.hidingPlace = Container.HidingPlace.holdsKey;
                            SETTINGS.keyPlaced = true;
                            MouseManager.Instance.KeyInContainer();
                        }
                        break;
                    case Container.HidingPlace.holdsKey:
                        if (MouseManager.Instance.state == MouseManager.State.Hover)
                        {
                            Debug.Log("Key out box");
                            container.hidingPlace = Container.HidingPlace.empty;
                            MouseManager.Instance.KeyOutContainer();
                            SETTINGS.keyPlaced = false;
                        }
                        break;
                }
                Debug.Log(SETTINGS.objectsClicked);
            }

            // The inUse hover look applies only before the first click in this hover and only
            // during Hiding.
            if (!clickedSession &&
                GameState.Instance.playState == GameState.PlayState.Hiding)
            {
                _currentState = VisualState.inUse;
            }
        }
    }

    public void DadStartCheck()
    {
        // Forces the inUse look until DadEndCheck restores the container's own look.
        _currentState = VisualState.inUse;
        ApplyGraphicToState();
    }

    public void DadEndCheck()
    {
        _currentState = container.visualState;
        ApplyGraphicToState();
    }

    void ApplyGraphicToState()
    {
        switch (_currentState)
        {
            case VisualState.normal:
                image.sprite = container.normal;
                break;
            case VisualState.disturbed:
                image.sprite = container.disturbed;
                break;
            case VisualState.inUse:
                image.sprite = container.inUse;
                break;
        }
    }

    [ContextMenu("Set To Normal")]
    void SetToNormal()
    {
        container.SetToNormal();
        _currentState = container.visualState;
    }

    [ContextMenu("Set To Disturbed")]
    void SetToDisturbed()
    {
        // The count rises only on the first change to disturbed, so three clicks on the same box
        // add 1, not 3.
        if (container.visualState != VisualState.disturbed)
        {
            container.SetToDisturbed();
            _currentState = container.visualState;

            SETTINGS.objectsClicked++;
        }
    }

    [ContextMenu("Set To In Use")]
    void SetToInUse()
    {
        container.SetToInUse();
        _currentState = container.visualState;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Scenery and stash spots never become clickable on hover.
        if (container.hidingPlace != Container.HidingPlace.notContainer &&
            container.hidingPlace != Container.HidingPlace.stash)
        {
            canClick = true;
            MouseManager.Instance.OverObject();
        }       
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (container.hidingPlace != Container.HidingPlace.notContainer &&
            container.hidingPlace != Container.HidingPlace.stash)
        {
            clickedSession = false;
            canClick = false;
            // Leaving drops any hover look and shows the container's stored look again.
            _currentState = container.visualState;
            MouseManager.Instance.LeftObject();


        }
    }
}
