/*
 * Picks the girl's sprite each frame from shared flags: index 2 once the key is found, 0 on a win,
 * and 1 otherwise, so at least three sprites are needed.
 */
using UnityEngine;

using UnityEngine.UI;

public class Girl : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;
    void Start()
    {
        
    }

    void Update()
    {
        if(SETTINGS.foundKey)
        {
            image.sprite = sprites[2];
        }
        else  if(SETTINGS.hasWon)
        {
            image.sprite = sprites[0];
        }
        else
        {
            image.sprite = sprites[1];
        }
    }
}
