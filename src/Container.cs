/*
 * Holds one container's data as a ScriptableObject asset: the grid location the seeker paths to,
 * what it hides, whether it has been checked, three sprites, and a visual state that the three
 * setter methods switch.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class Container : ScriptableObject
{
    public string name;
    [Header("State")]
    public Vector2 location;
    public HidingPlace hidingPlace;
    public bool isChecked;

    [Header("Visuals")]
    public Sprite normal;
    public Sprite disturbed;
    public Sprite inUse;

    public VisualState visualState;

    public enum HidingPlace
    {
        notContainer,
        empty,
        holdsKey,
        stash
    }

    void Start()
    {
       
    }

    public void SetToNormal()
    {
        visualState = VisualState.normal;
    }

    public void SetToDisturbed()
    {
        visualState = VisualState.disturbed;
    }

    public void SetToInUse()
    {
        visualState = VisualState.inUse;
    }
}
