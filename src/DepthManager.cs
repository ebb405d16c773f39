/*
 * Reorders RoomObject children in the UI hierarchy by their distance to the main camera every
 * frame, in the editor as well as in play. Start gathers their RectTransforms, skipping any listed
 * in ignoreObjects, and Update re-sorts them.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class DepthManager : MonoBehaviour
{
    public List<RectTransform> objects = new List<RectTransform>();
    public List< RectTransform> ignoreObjects = new List<RectTransform>();


    void Start()
    {
        objects.Clear();

        RoomObject[] list = GetComponentsInChildren<RoomObject>();

        foreach (RoomObject l in list)
        {
            if(!ignoreObjects.Contains( l.GetComponent<RectTransform>()))
            {
                objects.Add(l.GetComponent<RectTransform>());
            }
           
        }
    }

    void Update()
    {
        CheckDistToCamera();
    }
    public void SortList()
    {
        // Orders by local z first, and only for equal z by anchored x.
        objects.Sort(delegate (RectTransform a, RectTransform b)
        {
            int compare = a.localPosition.z.CompareTo(b.localPosition.z);
            if (compare != 0)
            {
                return compare;
            }
            else
            {
                return a.anchoredPosition.x.CompareTo(b.anchoredPosition.x);
            }
        });
    }

    /// <summary>
    /// Sorts the distances ascending, then gives each object whose distance equals the i-th one
    /// sibling index i + 1. The nearest object ends at index 1 and farther ones come later, which
    /// leaves index 0 for another child.
    /// </summary>
    void CheckDistToCamera()
    {
        float[] dist = new float[objects.Count];
        for (int i = 0; i < objects.Count; i++)
        {
            dist[i] = Vector3.Distance(objects[i].position, Camera.main.transform.position) ;
        }

        System.Array.Sort(dist);

        for (int i = 0; i < dist.Length; i++)
        {
            for (int j = 0; j < objects.Count; j++)
            {
                if (Vector3.Distance(objects[j].position, Camera.main.transform.position) == dist[i])
                {
                    objects[j].SetSiblingIndex(i +1);
                }
            }
        }
    }
}
