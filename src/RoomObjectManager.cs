/*
 * Tracks the room's hiding spots and gives routes across a square grid. Start gathers the child
 * RoomObjects, lists the spots that can still be targets, builds a 10 by 10 grid of Empty cells
 * and records every object's location as impassable. GetNewTarget prefers a disturbed unchecked
 * spot and otherwise takes the first still-valid unchecked one. ResetPlay restores all spots and
 * rebuilds that list. GetPath makes a straight L-shaped route that ignores obstacles, while
 * Dijkstra routes around recorded locations on a four-way grid. theGrid is filled and edited, but
 * neither route method reads it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RoomObjectManager : Singleton<RoomObjectManager>
{
	/// <summary>
	/// Filled only in Start from child objects. ResetPlay and PopulateGrid loop over it, so they
	/// need Start to have run first.
	/// </summary>
	public RoomObject[] objects;
	/// <summary>
	/// Entries are not removed when a spot gets checked or changes place, which is why GetNewTarget
	/// tests each one again.
	/// </summary>
	public List<RoomObject> unCheckedObjects = new List<RoomObject>();
	public RoomObject cupBoard;

	/// <summary>
	/// Holds the location of every object, scenery and stash included. Dijkstra's graph has no
	/// links into these cells except the target. Matching uses exact Vector2 equality, so locations
	/// must be whole numbers to hit grid cells.
	/// </summary>
	private List<Vector2> notPassablePoints = new List<Vector2>();

	public enum GridType{
		Empty,
		Wall,
		Container
	}
	
	/// <summary>
	/// A 1 by 1 grid until InitGrid replaces it.
	/// </summary>
	public GridType[,] theGrid = new GridType[1,1];

	// Use this for initialization
	void Start ()
	{
	    objects = GetComponentsInChildren<RoomObject>();
	    foreach (RoomObject obj in objects)
	    {
	        // A spot can become a target only while unchecked and neither scenery nor stash.
	        if (!obj.container.isChecked)
	        {
	            if (obj.container.hidingPlace != Container.HidingPlace.notContainer && 
	                obj.container.hidingPlace != Container.HidingPlace.stash)
	            {
                    unCheckedObjects.Add(obj);                   
                }
	        }
	    }
		
		// The grid is 10 cells per side. Locations are recorded after it is built.
		InitGrid(10);
		PopulateGrid();
	}
	
	/// <summary>
	/// Clears the list and refills it. Scenery is left untouched, and stash spots are reset but not
	/// listed. Every listed spot comes back unchecked, because Reset clears isChecked.
	/// </summary>
	public void ResetPlay()
	{
	    unCheckedObjects.Clear();

	    foreach (RoomObject obj in objects)
	    {
	        if (obj.container.hidingPlace != Container.HidingPlace.notContainer)
            {
                obj.Reset();
                if (obj.container.hidingPlace != Container.HidingPlace.stash)
                {
                    unCheckedObjects.Add(obj);
                }
            }	      
	    }
	}

	/// <summary>
	/// Depends on list order, so earlier children are chosen first. If no entry passes either test,
	/// the value made before the filter is returned.
	/// </summary>
	public RoomObject GetNewTarget()
	{
	    var target = new RoomObject();
        //filter list of objects for dirty ones
        var filtered = unCheckedObjects.FindAll(delegate (RoomObject obj)
	    {
            // Place and checked flags are tested again because listed entries keep changing; the
            // dad checks spots after they were listed.
            return obj.container.visualState == VisualState.disturbed && 
                !obj.container.isChecked && 
                obj.container.hidingPlace != Container.HidingPlace.notContainer &&
                obj.container.hidingPlace != Container.HidingPlace.stash;
        });

	    if (filtered.Count() > 0)
	    {
	        target = filtered.First();
	    }
	    else
	    {
	        // Fallback when nothing is disturbed: the first listed spot that is unchecked and
	        // neither scenery nor stash.
	        foreach (RoomObject obj in unCheckedObjects)
	        {
	            if (obj.container.isChecked ||
                    obj.container.hidingPlace == Container.HidingPlace.notContainer ||
                    obj.container.hidingPlace == Container.HidingPlace.stash)
                {
                    continue;
                }
                else
	            {
	                target = obj;
	                break;
	            }
	        }
        }

        return target;
    }

	// Update is called once per frame
	void Update ()
	{
			
	}
	
	public void InitGrid(int size)
	{
		theGrid = new GridType[size, size];
		
		for (int x = 0; x < size; x++)
		{
			for (int y = 0; y < size; y++)
			{
				theGrid[x,y] = GridType.Empty;
			}
		}
	}
	
	/// <summary>
	/// Appends and never clears, so a second call adds duplicates. This does not change Contains
	/// checks.
	/// </summary>
	public void PopulateGrid()
	{
		foreach (RoomObject obj in objects)
		{
			notPassablePoints.Add(obj.container.location);
		}
	}
	
	/// <summary>
	/// Builds an L-shaped route, x first and then y, without looking at blocked cells. Coordinates
	/// are truncated to whole cells. Example: (0,0) to (2,3) gives length 5 and fills
	/// (0,0),(1,0),(2,0),(2,1),(2,2). The start is included, and the y leg stops one cell before
	/// the target; a route with no y leg stops its x leg there, so (0,0) to (2,0) gives (0,0),(1,0).
	/// </summary>
	public Vector2[] GetPath(Vector2 currentLocation, Vector2 targetLocation)
	{
	    Vector2 dist = currentLocation - targetLocation;
	    // The length is the sum of the absolute x and y gaps, each truncated. Example: (0,0) to
	    // (2,3) gives 2 + 3 = 5 slots.
	    Vector2[] path = new Vector2[(int)(Mathf.Abs(dist.x) + (int)Mathf.Abs(dist.y))];

        Debug.Log("Dist " + dist + " - " + path.Length);

        int lastIndex = 0;

        if (currentLocation.x <= targetLocation.x)
	    {
            // The bound on path.Length keeps the x leg inside the array when there is no y leg.
            // For (0,0) to (2,0), i stops at 1 and lastIndex is 1.
            for (int i = 0; i <= targetLocation.x - currentLocation.x && i < path.Length; i++)
            {
                path[Mathf.Abs(i)] = new Vector2(i + currentLocation.x, currentLocation.y);
                lastIndex = i;
            }
        }
        else
	    {
            // When moving left, i counts down and its absolute value is the slot. Example: (3,0)
            // to (1,1) fills slots 0 and 1 with (3,0) and (2,0).
            for (int i = 0; i >= targetLocation.x - currentLocation.x && Mathf.Abs(i) < path.Length; i--)
            {
                path[Mathf.Abs(i)] = new Vector2(i + currentLocation.x, currentLocation.y);
                lastIndex = Mathf.Abs(i);

            }
        }
	    
        if (currentLocation.y <= targetLocation.y)
	    {
            // i starts at 1 because the corner cell at lastIndex was already written by the x leg.
            for (int i = 1; i < targetLocation.y - currentLocation.y; i++)
            {
                path[lastIndex + Mathf.Abs(i)] = new Vector2(path[lastIndex].x, path[lastIndex].y + i);
            }
        }
        else
	    {
            for (int i = -1; i > targetLocation.y - currentLocation.y; i--)
            {
                path[lastIndex + Mathf.Abs(i)] = new Vector2(path[lastIndex].x, path[lastIndex].y + i);
            }
        }

        return path;
    }
	
	/// <summary>
	/// Both setters index the grid directly, so any x or y outside 0 to size minus 1 throws.
	/// </summary>
	public void SetWall(int x, int y)
	{
		theGrid[x,y] = GridType.Wall;
	}
	
	public void SetItem(int x, int y)
	{
		theGrid[x,y] = GridType.Container;
	}
	
	/// <summary>
	/// Logs every cell in x-major order, one line per cell.
	/// </summary>
	public void DebugGrid()
	{
		for(int x = 0; x < theGrid.GetLength(0); x++)

		{
			for(int y = 0; y < theGrid.GetLength(1); y++)			
			{
				Debug.Log(x + ":" + y + " " + theGrid[x, y]);
			}
		}
	}
	
	
    /// <summary>
    /// Builds a graph of cells from (0,0) to (gridXaxisCount-1, gridYaxisCount-1). Each cell gets
    /// cost-1 links to its orthogonal neighbours, but links into recorded locations are dropped
    /// unless that location is the target. Distances start at 1000 and mean unreached, so real
    /// routes must stay shorter. The result runs from start up to, but not including, the target.
    /// Start must differ from target, or the call throws.
    /// </summary>
    public List<Vector2> Dijkstra(Vector2 start, Vector2 target, int gridXaxisCount, int gridYaxisCount)
    {
        if (start.Equals(target))
        {
            throw new System.Exception("Drug addiction denies his ability to find himself");
        }

        var graph = new Dictionary<Vector2, List<Vector2>>();
        var edges = new Dictionary<KeyValuePair<Vector2, Vector2>, int>();

        var preds = new Dictionary<Vector2, Vector2>();

        var settled = new List<Vector2>();
        settled.Add(start);

        var distVertValue = new Dictionary<Vector2, int>();
        for (int i = 0; i < gridXaxisCount; i++)
        {
            for (int j = 0; j < gridYaxisCount; j++)
            {
                Vector2 vertex = new Vector2(i, j);
                if (i == target.x && j == target.y)
                {
                    vertex = target;
                }
                
                distVertValue.Add(vertex, 1000);

                var links = new List<Vector2>();

                // The branches on the first and last column and row keep neighbours inside the
                // grid. A blocked cell still gets outgoing links, so a start placed on an object
                // can leave it.
                if (i == gridXaxisCount - 1)
                {
                    if (j == gridYaxisCount - 1)
                    {
                        var tp = new Vector2(i - 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else if (j == 0)
                    {
                        var tp = new Vector2(i - 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else
                    {
                        var tp = new Vector2(i - 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                }
                else if (i == 0)
                {
                    if (j == gridYaxisCount - 1)
                    {
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else if (j == 0)
                    {
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else
                    {
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }

                }
                else
                {
                    if (j == gridYaxisCount - 1)
                    {
                        //right
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //left
                        tp = new Vector2(i - 1, j);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //up
                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else if (j == 0)
                    {
                        //right
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //left
                        tp = new Vector2(i - 1, j);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //down
                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                    else
                    {
                        //right
                        var tp = new Vector2(i + 1, j);
                        var link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //left
                        tp = new Vector2(i - 1, j);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //down
                        tp = new Vector2(i, j + 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }

                        //up
                        tp = new Vector2(i, j - 1);
                        link = new KeyValuePair<Vector2, Vector2>(vertex, tp);
                        if (!notPassablePoints.Contains(tp) || tp.Equals(target))
                        {
                            links.Add(tp);
                            edges.Add(link, 1);
                        }
                    }
                }
                
                graph.Add(vertex, links);
            }
        }

        var vertSet = new HashSet<Vector2>();
        vertSet.Add(start);

        // The search begins from start alone, at distance 0. Other cells enter the frontier only
        // when a neighbour is settled.
        distVertValue[start] = 0;

        // Ends when no reachable cell is left unsettled. Cells cut off by blocked locations keep
        // distance 1000.
        while (vertSet.Count > 0)
        {
            int minDist = 1000;
            var u = vertSet.First();

            // Linear scan for the closest frontier cell. u keeps the first entry if no distance is
            // below 1000.
            foreach (Vector2 vert in vertSet)
            {
                if (distVertValue[vert] < minDist)
                {
                    minDist = distVertValue[vert];
                    u = vert;
                }
            }

            settled.Add(u);
            vertSet.Remove(u);

            foreach (Vector2 v in graph[u])
            {
                // Settled cells are skipped. Other cells join the frontier and take u as their
                // predecessor when that shortens their distance.
                if (!settled.Contains(v))
                {
                    vertSet.Add(v);

                    // Every link in graph was added together with its edge weight, so this lookup
                    // always finds a key.
                    if (distVertValue[u] + edges[new KeyValuePair<Vector2, Vector2>(u, v)] < distVertValue[v])
                    {
                        preds[v] = u;
                        distVertValue[v] = distVertValue[u] + edges[new KeyValuePair<Vector2, Vector2>(u, v)];
                    }
                }
            }
        }

        Debug.Log("pred list count " + preds.Count());

        Debug.Log("link list count " + graph.Count());

        Debug.Log("edge weights count " + edges.Count());


        var vertPath = new List<Vector2>();

        Vector2 currPos = target;

        // Walks back through predecessors as many steps as the target's distance. Example: (0,0)
        // to (0,2) with nothing blocked gives distance 2, and the result is (0,0), (0,1). An
        // unreachable target has no predecessor entry, so the lookup fails and an exception is
        // thrown.
        for (int i = distVertValue[target]; i > 0; i--)
        {
            Vector2 newPos = currPos;
            try
            {
                newPos = preds[currPos];
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                Debug.Log(currPos);
                throw new System.Exception("hgf");
            }

            
            currPos = newPos;
            
            // Inserting at the front reverses the backward walk, so the list reads from start
            // toward target.
            vertPath.Insert(0, newPos);
        }

           

        return vertPath;
    }
}
