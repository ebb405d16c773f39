/*
 * Runs the round loop as a per-frame state machine over shared SETTINGS: fade in, show the intro,
 * reload play, wait for the key to be hidden, let the seeker search, then resolve into a win, a
 * loss or another attempt. ResetPlay clears the per-attempt counters and resets the other
 * managers, while Reset also refills dad life and the timers. The overlay alpha follows
 * betweenFade, which each fade step moves by two per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameState : Singleton<GameState>
{
    public enum PlayState
    {
        Reset,
        Intro,
        ReloadScene,
        Hiding,
        Seeking,
        Resolve,
        FadeIn
    }
    
    

    public PlayState playState;
    public Movement dad;
    public Key key;
    public CanvasGroup introCanvas; 
    public CanvasGroup loseCanvas;
    public CanvasGroup winCanvas;
    public CanvasGroup fadeCanvas;

    float introTimer;
    float betweenFade;

    public FeedbackManager feedback;
    void Awake()
    {
        introCanvas.alpha = 1f;
    }
    /// <summary>
    /// Unity also invokes a method named Reset in the editor when the component is added or reset.
    /// </summary>
    void Reset()
    {
        ResetPlay();

        SETTINGS.dadLife = SETTINGS.maxDadLife;
        introTimer = 3f;

        betweenFade = 1;
        fadeCanvas.alpha = 1f;
    }

    void ResetPlay()
    {
        SETTINGS.objectsClicked = 0;
        SETTINGS.dadMoves = 0;
        SETTINGS.hasWon = false;
        SETTINGS.foundKey = false;
        SETTINGS.atCupboard = false;
        SETTINGS.keyPlaced = false;
        RoomObjectManager.Instance.ResetPlay();
        //dad reset
        key.Reset();
        dad.ResetPlay();
        //HIDE out loser canvas and show gamplay
        loseCanvas.alpha = 0;
        winCanvas.alpha = 0;

        //reset mouse
        fadeCanvas.alpha = 0;
        MouseManager.Instance.Reset();

        feedback.Reset();
    }
    void Update()
    {
       

        switch(playState)
        {
            case PlayState.Reset:
                Reset();
                
                // Starting at 2 makes the fade-in take one second at two units per second, instead
                // of half a second.
                betweenFade = 2;
                fadeCanvas.alpha = betweenFade;
                introCanvas.alpha = 1;
                playState = PlayState.FadeIn;
                break;
            case PlayState.FadeIn:
                betweenFade -= Time.deltaTime * 2f;
                fadeCanvas.alpha = betweenFade;
                if(betweenFade <= 0)
                {
                    playState = PlayState.Intro;
                }
                break;
            case PlayState.Intro:
                // introTimer counts down first. Only after it reaches zero does the overlay fade
                // up, and once it fully covers the screen, play is reloaded behind it.
                introTimer -= Time.deltaTime;
                if(introTimer<=0)
                {
                    betweenFade += Time.deltaTime * 2f;
                    fadeCanvas.alpha = betweenFade;
                    if (betweenFade>=1)
                    {
                        playState = PlayState.ReloadScene;
                        introCanvas.alpha = 0;
                    }

                }
                break;
            case PlayState.ReloadScene:
                // Runs on every frame of the fade-out, so play state is held at its reset values
                // until Hiding begins.
                ResetPlay();

                betweenFade -= Time.deltaTime * 2f;
                fadeCanvas.alpha = betweenFade;
                if(betweenFade<=0)
                {
                    playState = PlayState.Hiding;
                }
                break;

            case PlayState.Hiding:
                // Seeking starts only when the click quota is met and the key has been placed.
                if(SETTINGS.objectsClicked >= SETTINGS.maxClicks && SETTINGS.keyPlaced)
                {
                    playState = PlayState.Seeking;
                }
                break;
            case PlayState.Seeking:
                // The move limit is checked before atCupboard, so if both hold, the round counts
                // as a win.
                if(SETTINGS.dadMoves>= SETTINGS.maxDadMoves )
                {
                    SETTINGS.hasWon = true;
                    betweenFade += Time.deltaTime * 2f;
                    fadeCanvas.alpha = betweenFade;
                    if (betweenFade>=1)
                    {
                        playState = PlayState.Resolve;
                    }
                }
                else if(SETTINGS.atCupboard)
                {
                    Debug.Log("////// " + SETTINGS.dadMoves);
                    betweenFade += Time.deltaTime * 2f;
                    fadeCanvas.alpha = betweenFade;
                    if (betweenFade >= 1)
                    {
                        playState = PlayState.Resolve;
                    }
                }
                // Rewritten on every Seeking frame, so Resolve always starts with three seconds.
                introTimer = 3f;
                break;
            case PlayState.Resolve:
                betweenFade -= Time.deltaTime * 2f;
                fadeCanvas.alpha = betweenFade;
              

                introTimer -= Time.deltaTime;
                // Overrides the alpha set just above, tying the overlay to the remaining Resolve
                // time instead.
                fadeCanvas.alpha = 1f - introTimer;

                if (SETTINGS.hasWon)
                {
                    winCanvas.alpha = 1;
                    Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!! has won " + SETTINGS.dadMoves);
                }
                else if (SETTINGS.dadLife >0)
                {
                    // A failed attempt with lives left costs one life and goes straight back to
                    // ReloadScene. With dadLife 2, for example, the next two failures reload play
                    // and the one after shows the lose canvas.
                    SETTINGS.dadLife--;
                    Debug.Log("!!!!!!!dad lives " + SETTINGS.dadLife);
                    playState = PlayState.ReloadScene;
                }
                else if(SETTINGS.dadLife<=0)
                {
                    loseCanvas.alpha = 1;
                    Debug.Log("Dead Dad!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                }
               
                // A win or a loss stays in Resolve until the three seconds run out, then restarts
                // from Reset.
                if (introTimer<=0)
                {
                    playState = PlayState.Reset;
                }
                break;
        }
    }

 
}
