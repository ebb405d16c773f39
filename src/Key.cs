/*
 * Acts as the draggable key. It flashes on a timed loop, reports pointer enter, exit and clicks to
 * MouseManager, and can be hidden or made non-interactive through its CanvasGroup. Start records
 * the home position that Reset returns it to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Key : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private AnimationState animstate;
    public Image image;
    public Color startColor;
    public Color flashColor;
    public CanvasGroup canvasGroup ;
    private bool clickable;
    private Vector2 startPos;

    private float _timer;
    private float _delayDuration = 2;
    private float fadeSpeed = 3f;

    private enum AnimationState
    {
        FadeUp,
        FadeDown,
         Delay
    }

    void Start()
    {
        // Captured before Reset runs, so Reset has a home position to restore.
        startPos = GetComponent<RectTransform>().anchoredPosition;
        Reset();
    }

    public void Reset()
    {
        GetComponent<RectTransform>().anchoredPosition = startPos;
        // Forcing startColor to white replaces any Inspector value for it on every reset.
        startColor = Color.white;
        ShowKey();
        animstate = AnimationState.Delay;
        Interactable();
        _timer = 0;
    }

    void Update()
    {
        if (clickable)
        {
            // clickable is true only between pointer enter and exit, so a click counts only while
            // the cursor is over the key.
            if(Input.GetMouseButtonDown(0))
            {
                MouseManager.Instance.PickedUpKey();
            }
        }

        switch(animstate)
        {
            // Delay fills _timer over _delayDuration seconds, then FadeUp and FadeDown each take
            // 1/fadeSpeed seconds. With 2 and 3, one flash cycle lasts about 2.67 seconds.
            case AnimationState.Delay:
                _timer = Mathf.Clamp(_timer + Time.deltaTime / _delayDuration, 0, 1f);
                if(_timer>=1f)
                {
                    _timer = 0;
                    animstate = AnimationState.FadeUp;
                }
                break;
            case AnimationState.FadeUp:
                _timer = Mathf.Clamp(_timer + Time.deltaTime * fadeSpeed, 0, 1f);
                ChangeColor(_timer);
                if(_timer>=1f)
                {
                    animstate = AnimationState.FadeDown;
                }
                break;
            case AnimationState.FadeDown:
                _timer = Mathf.Clamp(_timer - Time.deltaTime * fadeSpeed, 0, 1f);
                ChangeColor(_timer);
                if (_timer <= 0)
                {
                    animstate = AnimationState.Delay;
                }
                break;
        }
       
    }

    void ChangeColor(float timer)
    {
        image.color = Color.Lerp(startColor, flashColor, timer);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseManager.Instance.OverKey();
        clickable = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseManager.Instance.LeftKey();
        clickable = false;

    }

    public void Interactable()
    {
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }
    public void NonInteractable()
    {
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void HideKey()
    {
        // Turning off raycast blocking also stops the pointer enter and exit events that set
        // clickable.
        NonInteractable();
        canvasGroup.alpha = 0;

    }
    public void ShowKey()
    {
        // Only restores visibility. Interactable must also be called before the key takes clicks
        // again, as Reset does.
        canvasGroup.alpha = 1;

    }
}
