/*
 * Moves the seeker cell by cell during Seeking along grid paths from RoomObjectManager toward
 * chosen RoomObjects. At each target it waits a second, then either marks the key found and
 * retargets the cupboard, or picks a new target. Reaching the cupboard afterwards sets atCupboard
 * for GameState. Grid cells become RectTransform positions with grid y as local depth, and the
 * sprite and facing follow the next step and the remaining life.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Movement : MonoBehaviour
{
    public enum Dadhaviour
    {
        Reset, Seeking, Checking, Found
    }
    
    public Dadhaviour dadhaviour;
    RectTransform rt;
    /// <summary>
    /// Grid cell the seeker returns to on every play reset.
    /// </summary>
    Vector2 startPosition = new Vector2(6,9);
    public Vector2 currentPosition;
    /// <summary>
    /// Grid cells from the current position to the target; pathIndex is the next cell to walk to.
    /// </summary>
    public Vector2[] path;
    public int pathIndex;

    float walkSpeed = 5f;
    public RoomObject targetObject;
    /// <summary>
    /// Objects found to hold the key, newest first; FindNewTarget revisits them before asking for a
    /// fresh target.
    /// </summary>
    public  List<RoomObject> rememberedObjects = new List<RoomObject>();
    float checkingTimer;
    float checkingWait = 1;

    public Image image;
    public Sprite[] frontSprite;
    public Sprite[] awaySprite;
    public int healthState;

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// This one repeats ResetPlay's first steps before calling it.
    /// </summary>
    private void Reset()
    {
        key.color = Color.clear;
        walkTimer = 0;
        pathIndex = 0;
        hasArrived = false;
        ResetPlay();
    }

    public void ResetPlay()
    {
        key.color = Color.clear;
        walkTimer = 0;
        pathIndex = 0;
        hasArrived = false;

        currentPosition = startPosition;
        SetRectTransform(GridToWorldPosition(currentPosition));

        dadhaviour = Dadhaviour.Reset;
  
        checkingTimer = 0;

        image.sprite = frontSprite[CheckHealth()];
        image.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    void Awake()
    {
        // Cached in Awake because SetRectTransform, used from Start and ResetPlay, needs it.
        rt = GetComponent<RectTransform>();


    }
    // Start is called before the first frame update
    void Start()
    {
        currentPosition = startPosition;
        SetRectTransform(GridToWorldPosition(currentPosition));
    }

    /// <summary>
    /// Maps remaining life to a sprite index: 0 above DadLifeBad, 1 exactly at it, and 2 for
    /// anything lower.
    /// </summary>
    int CheckHealth()
    {
        if(SETTINGS.dadLife > SETTINGS.DadLifeBad)
        {
            return 0;
        } 
        if (SETTINGS.dadLife == SETTINGS.DadLifeBad)
        {
            return 1;
        }
        if (SETTINGS.dadLife == SETTINGS.DadLifeCritical)
        {
            return 2;
        }
        return 2;
    }

    void UpdateImage()
    {
        if (GameState.Instance.playState == GameState.PlayState.Seeking || GameState.Instance.playState == GameState.PlayState.Resolve)
        {
            image.color = Color.white ;
            //look for direction
            if (path.Length > 0)
            {
                // x is tested before y. Moving right shows the front sprite, left the away sprite
                // mirrored, up the away sprite, and down the front sprite mirrored.
                if (pathIndex < path.Length)
                {
                    if (path[pathIndex].x > currentPosition.x)
                    {
                        image.sprite = frontSprite[CheckHealth()];
                        image.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    }
                    else if (path[pathIndex].x < currentPosition.x)
                    {
                        image.sprite = awaySprite[CheckHealth()];
                        image.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
                    }
                    else if (path[pathIndex].y > currentPosition.y)
                    {
                        image.sprite = awaySprite[CheckHealth()];
                        image.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    }
                    else if (path[pathIndex].y < currentPosition.y)
                    {
                        image.sprite = frontSprite[CheckHealth()];
                        image.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
                    }
                    
                }
            }
        }
        else
        {
            Debug.Log("Clear Dad image  ");
            image.color = Color.clear;
        }
        
    }

    bool hasArrived;
    float walkTimer;
    public Image key;

    void Update()
    {
        // Runs in every state, so the seeker is cleared from view outside Seeking and Resolve.
        UpdateImage();
        if(GameState.Instance.playState != GameState.PlayState.Seeking)
        {
            return;
        }

        switch (dadhaviour)
        {
            case Dadhaviour.Reset:
                Debug.Log("Reseting Dad");
                //CHeck through remember
                FindNewTarget();
                dadhaviour = Dadhaviour.Seeking;
                break;
            case Dadhaviour.Seeking:
                Debug.Log("Seeking Dad");


                if (pathIndex < path.Length)
                {
                    Seeking();
                }
                else if(pathIndex >= path.Length)
                {
                    // The target cell is reached, so the wait timer restarts and the object is
                    // told the check has begun.
                    checkingTimer = 0;

                    dadhaviour = Dadhaviour.Checking;
                    targetObject.DadStartCheck();

                }
             
                break;
            case Dadhaviour.Checking:
                Debug.Log("Checking Dad");

                if (checkingTimer >= checkingWait )
                {
                    targetObject.DadEndCheck();
                    if(CheckTarget())
                    {
                        // foundKey is set before FindNewTarget so that the new target is the
                        // cupboard.
                        SETTINGS.foundKey = true;
                        FindNewTarget();
                        dadhaviour = Dadhaviour.Found;
                        key.color = Color.white;
                        checkingTimer = 0;
                    }
                    else
                    {
                        FindNewTarget();
                        dadhaviour = Dadhaviour.Seeking;
                    }
                    
                }
                else
                {
                    
                    checkingTimer += Time.deltaTime;
                }
                
                    break;
            case Dadhaviour.Found:
                Debug.Log("Found Dad");

                // With the key found, the seeker walks to the cupboard, waits checkingWait seconds
                // there, then sets atCupboard; none of these steps add to dadMoves.
                if (pathIndex < path.Length)
                {
                    Seeking();
                }
                else if (pathIndex >= path.Length)
                {
                    if (checkingTimer >= checkingWait )
                    {
                        targetObject.DadEndCheck();
                        OpenCupboard();
                    }
                    else
                    {
                        targetObject.DadStartCheck();
                        checkingTimer += Time.deltaTime;
                    }

                }
               
                break;
        }
    }
    void Seeking() 
    {
        if(!hasArrived)
        {
            // At walkSpeed 5 each step takes 0.2 seconds. Vector3.Lerp clamps its factor, so a
            // walkTimer past 1 keeps the seeker on the target cell.
            walkTimer += Time.deltaTime * walkSpeed;
            SetRectTransform(Vector3.Lerp(GridToWorldPosition(currentPosition), GridToWorldPosition( path[pathIndex]), walkTimer));
            if(walkTimer>=1)
            {
                hasArrived = true;
            }
           
        }
        else
        {
            // The arrival frame only draws the final position; the next frame commits the cell,
            // counts the move and advances the index.
            UpdateCurrentPosition( path[pathIndex]);
            walkTimer = 0;
            if (dadhaviour != Dadhaviour.Found)
            {
                SETTINGS.dadMoves++;
            }
            pathIndex++;
            hasArrived = false;
        }
    }

    bool CheckTarget()
    {
        // Marked checked whatever it holds, so the remembered-object scan skips it until that flag
        // is cleared again.
        targetObject.container.isChecked = true;

        if (targetObject.container.hidingPlace == Container.HidingPlace.holdsKey && targetObject.container.hidingPlace != Container.HidingPlace.stash)
        {
            rememberedObjects.Insert(0, targetObject);
            return true;
        }
        else
        {
            return false;
        }
    }

    void OpenCupboard()
    {
        SETTINGS.atCupboard = true;
    }

    /// <summary>
    /// Picks the cupboard once the key is found; otherwise the first remembered object with an
    /// unchecked container, or else a new target from RoomObjectManager. It then rebuilds the path
    /// from the current cell and starts it from the beginning.
    /// </summary>
    void FindNewTarget()
    {
        if (SETTINGS.foundKey )
        {
            //go the cupboard
            targetObject = RoomObjectManager.Instance.cupBoard;
        }
        else
        {
            bool targetFound = false;
            foreach (RoomObject r in rememberedObjects)
            {
                if (r.container.isChecked == false)
                {
                    targetObject = r;
                    targetFound = true;
                    break;
                }
            }
            if (!targetFound)
            {
                targetObject = RoomObjectManager.Instance.GetNewTarget();
            }

        }

        path = RoomObjectManager.Instance.Dijkstra(currentPosition, targetObject.container.location, 10, 10).ToArray();
        pathIndex = 0;
    }

    void UpdateCurrentPosition(Vector2 newPos)
    {
      
            //Assert to make sure that the distance is one grid square
            Vector2 diff = currentPosition - newPos;
            // Rejects moves longer than one grid square by Manhattan distance. For example, from
            // (6,9) to (7,10) the sum is 2, so it throws.
            if ((Mathf.Abs(diff.x) + Mathf.Abs(diff.y)) >1)
            {
                throw new System.Exception("Bad stuff");
            }
            else
            {
                currentPosition = newPos;
            }
        

    }

    void TargetCupboard()
    {
        // With an empty path, the position is first set to the origin, which only succeeds when
        // the current cell is within one square of it.
        if (path.Length == 0)
        {
            Debug.Log("Ressting Path");
            UpdateCurrentPosition(Vector2.zero);
        }
        path = RoomObjectManager.Instance.Dijkstra(currentPosition, targetObject.container.location, 10, 10).ToArray();
        pathIndex = 0;
    }
    Vector3 GridToWorldPosition(Vector2 pos)
    {
        // Grid cells are 100 units apart and grid y becomes depth; for example, (6,9) gives (600,
        // 0, 900).
        return new Vector3(pos.x * 100, 0,pos.y * 100) ;
    }

    void SetRectTransform(Vector3 pos)
    {
        Vector3 newPos = new Vector3(0, 0, pos.z );
        Vector2 anchoredPos = new Vector2(pos.x , 0);
        // Depth goes to local z and x goes to the anchored position. The anchored position is set
        // second, so the zero x written into localPosition does not stick.
        transform.localPosition = newPos;
        rt.anchoredPosition = anchoredPos;
    }
}
