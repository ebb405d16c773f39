/*
 * Drives mood feedback from the shared SETTINGS counters each frame: the background colour follows
 * the moves used, the room tint follows the life left, and a pivot turns steadily until Reset
 * restores its Start rotation.
 */
using UnityEngine;
using UnityEngine.UI;
public class FeedbackManager : MonoBehaviour
{
    public Color backgroundStart;
    public Color backgroundEnd;
    public RectTransform pivot;
    public Image roomImage;
    public float timeleft;
    Quaternion localRot;

    public void Reset()
    {
        pivot.localRotation = localRot;
        Debug.Log("RESETTING");


    }

    // Start is called before the first frame update
    void Start()
    {
        localRot = pivot.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        timeleft = (float)SETTINGS.dadMoves / SETTINGS.maxDadMoves;
        Camera.main.backgroundColor = Color.Lerp(backgroundStart, backgroundEnd, timeleft) ;
        roomImage.color = Color.Lerp(Color.grey, Color.white, (float)SETTINGS.dadLife/SETTINGS.maxDadLife);
        // Rotate takes degrees per call, so with half the moves used the pivot turns 0.25 degrees
        // each frame.
        pivot.Rotate(Vector3.forward, -(timeleft/2f));
    }
}
