using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// ExecuteInEditMode makes Awake, Start and Update run in the editor as well, so the waypoint scan
/// and the request queue also work outside play mode.
/// </summary>
[ExecuteInEditMode]
public class WaypointPathfinder : MonoBehaviour
{
    public enum WaypointMethod{ExactPosition ,ClosestWaypoint}
    public List<string> DisallowedTags;
    #region PRIVATE MEMBERS | PATHFINDING
    static private WaypointPathfinder instance;
    public WaypointNode[] Map;
    private PathNode startNode, endNode, current;
    private PathNode[] openListArray, closedListArray;
    private List<PriorityNode> openList = new List<PriorityNode>();
    private bool DirectMove = true;
    #endregion
    #region PUBLIC PROPERTIES
    /// <summary>
    /// Set in Awake, so when several pathfinders exist the last one to wake is the one returned.
    /// </summary>
    static public WaypointPathfinder Instance { get { return instance;} private set{} }
    public WaypointMethod SearchMethod;
    #endregion
    private void Awake(){instance = this;}
    /// <summary>
    /// The map is built once here. Waypoints tagged after Start are never searched. Each node's ID
    /// equals its index in Map, and the ID-indexed open and closed arrays rely on that.
    /// </summary>
    private void Start(){
        
        GameObject[] verts = GameObject.FindGameObjectsWithTag("Waypoint");
        Map = new WaypointNode[verts.Length];
        for(int c = 0; c < verts.Length; c++){
            Map[c] = verts[c].GetComponent<WaypointNode>();
            Map[c].ID = c;
        }
        openListArray = new PathNode[Map.Length];
        closedListArray = new PathNode[Map.Length];
    }
    //For Async Calls
    List<PathRequest> requestQueue = new List<PathRequest>();
    //Request Handling
    float
        resetRateTime = 1f,                //How often is the frame count per second reset
        resetRateCounter = 1f;
    int
        FrameCounter = 0,
        FramesPerSecond = 60;
    /// <summary>
    /// FrameCounter goes up once per frame, so FramesPerSecond ends up holding the number of
    /// frames in the last second, never less than 1.
    /// </summary>
    void Update(){
        resetRateCounter -= Time.deltaTime;
        FrameCounter ++;
        if(resetRateCounter <= 0){
            FramesPerSecond = FrameCounter;
            resetRateCounter = resetRateTime;
            FrameCounter = 0;
        }
        float
            time = 0,
            timeLim = 1000 / FramesPerSecond;
        while(requestQueue.Count > 0 && time < timeLim){
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The callback gets null when Map is empty, an empty list when no route exists, and
            // otherwise the route.
            requestQueue[0].Callback(FindPath(requestQueue[0].startNode,requestQueue[0].EndNode));
            requestQueue.RemoveAt(0);
            sw.Stop();
            // ElapsedMilliseconds counts whole milliseconds, so a request that finishes in under 1
            // ms adds 0. Any number of such requests can be served in one frame.
            time += sw.ElapsedMilliseconds;
        }
    }
    public void RequestPath(Vector3 startPos, Vector3 endPos, System.Action<List<Vector3>> callback){
        requestQueue.Add(new PathRequest(startPos,endPos,callback));
    }
    public List<Vector3> FindPath(Vector3 start, Vector3 End){
        List<Vector3> path = new List<Vector3>();
        
        GetNodes(start,End);
        // DirectMove is set here for this call and read further down, so it must run before the
        // path is built.
        DisallowedCollisionCheck(End); 
        if(startNode != null && endNode != null){
            
            System.Array.Clear(openListArray,0,openListArray.Length);
            // Both arrays are sized from Map.Length, so openListArray.Length also covers the
            // closed array.
            System.Array.Clear(closedListArray,0,openListArray.Length);
            if(openList.Count > 0){
                openList.Clear();
            }
            //The only reason we take access to the arrays directly is so that we can call the clear method which is very efficient
            openListArray[startNode.ID] = startNode;
            // The start node has all costs at zero and no parent, and that null parent ends the
            // walk back below.
            openListInsert(new PriorityNode(startNode.ID,startNode.totalCost));
            
            
            /*Reqired Variables*/
            bool pathFound = false;
            while(!pathFound)
            {
                if(openList.Count == 0){//If no solution found, return empty list
                    print("Empty Openlist, closedList");
                    return new List<Vector3>();
                }
                
                int temp = openListPopMin();
                current = openListArray[temp]; //Move the Node with the Least cost from the
                closedListArray[current.ID] = current; //Move the node to the closed list
                openListArray[temp] = null; // Remove the node from the open list
                
                // IDs are compared because endNode is its own PathNode object from GetNode, not
                // the one created during the search.
                if(current.ID == endNode.ID){
                    pathFound = true;
                    continue;
                }
                else{
                    ExploreNeighbors();
                }
            }
            while(true){
                path.Add(current.position);
                if(current.parent != null){
                    current = current.parent;
                }else{
                    break;
                }
            }
            path.Reverse();    
            if(DirectMove && SearchMethod == WaypointMethod.ExactPosition){
                path.Add(End);
                // Drops the last waypoint when the exact end is closer to the waypoint before it
                // than that waypoint is to the last one. For example, with A at 0, B at 10 and End
                // at 4, B is removed.
                if(path.Count > 2 && Vector3.Distance(path[path.Count - 1],path[path.Count - 3]) < Vector3.Distance(path[path.Count - 3],path[path.Count - 2]) && DirectMove){
                    path.RemoveAt(path.Count - 2);
                }
            }
            // Drops the first waypoint when the start position is already closer to the second
            // waypoint than the first waypoint is.
            if(path.Count > 1 && Vector3.Distance(path[1], start) < Vector3.Distance(path[0], path[1])){
                path.RemoveAt(0);
            }
            
            return path;
        }
        else{
            return null;
        }
    }
    private void DisallowedCollisionCheck(Vector3 pos){//checks the end position for obstructions 
        // The sphere has radius 0.5. It starts 1 unit above pos and sweeps 1.5 units down,
        // reaching 0.5 below pos.
        RaycastHit[] hit = Physics.SphereCastAll(pos + Vector3.up,.5f,Vector3.down,1.5f);
        foreach(RaycastHit i in hit){
            foreach(string j in DisallowedTags){
                if(i.transform.tag == j){
                    DirectMove = false;
                    return;
                }
            }
        }
        DirectMove = true;
    }
    private void GetNodes(Vector3 Start, Vector3 End){
        startNode = GetNode(Start);
        endNode = GetNode(End);
    }
    private PathNode GetNode(Vector3 pos){//Moved code into a subfunction for cleaner code
        int index = -1;
        float Distance = Mathf.Infinity;
        foreach(WaypointNode i in Map){
            float len = Vector3.Distance(i.position,pos);
            if(len < Distance){
                index = i.ID;
                Distance = len;
            }
        }
        if(index > -1){
            // Returns a fresh node with zero costs and no parent. Ties keep the first waypoint
            // found in Map.
            return new PathNode(Map[index].position, Map[index].ID, null, Map[index].neighbors, 0,0,0);
        }else{
            return null;
        }
    }
    private void ExploreNeighbors(){//Sorting through the Neighbors to Find the cheapest Nodes
        foreach(WaypointNode i in current.neighbors){
            if(i!= null){
                if((closedListCheck(i.ID) == false)){
                    /*If not in open list*/
                    if (!(openListCheck(i.ID))){
                        PathNode temp = new PathNode(i.position,i.ID,current,i.neighbors,0,0,0);
                        temp.estimateToEnd = EstimateDistance(endNode.position,i.position);
                        // costFromStart adds up the travelled cost from the start through current,
                        // while estimateToEnd holds the straight-line estimate to the end.
                        temp.costFromStart = CalculateDistance(current.position, i.position) + current.costFromStart;
                        temp.totalCost = temp.estimateToEnd + temp.costFromStart;
                        openListArray[temp.ID] = temp;
                        openListInsert(new PriorityNode(temp.ID,temp.totalCost));
                        continue;
                    }
                    else{
                        PathNode temp = getNav(i.ID);
                        // Reparents only when the route through current is strictly shorter. Equal
                        // costs keep the existing parent.
                        if(current.costFromStart + CalculateDistance(current.position, i.position) < openListArray[i.ID].costFromStart){
                            temp.parent = current;
                            
                            temp.costFromStart = current.costFromStart + CalculateDistance(current.position, i.position);
                            temp.totalCost = temp.costFromStart + temp.estimateToEnd;
                            openListDecrease(temp.ID,temp.totalCost);
                        }
                    }
                }
            }
        }
    }
    #region OpenList Functions
    #region SubFunctions
    private void openListSetPriority(int id, int priority){
        foreach(PriorityNode i in openList){
            if(i.ID == id){
                i.Priority = priority;
            }
        }
    }
    /// <summary>
    /// This can only move the entry up, so it holds only when newValue is not larger than the old
    /// weight. heapSlot must already point to the node's slot in the heap.
    /// </summary>
    private void openListDecrease(int id, float newValue){
        /*Finds the corresponding PathNode which the id refrences
         * And Updates the cost and Heap*/
        bool keepSorting = true;// using a bool instead of a break statement so that other options can be explored easily if needed.
        int rootIndex = openListArray[id].heapSlot;
        
        openList[rootIndex].Weight = newValue;
        while(keepSorting){
            int parent = (rootIndex - 1) / 2;
            if(rootIndex == 0)
            {
                openListArray[openList[rootIndex].ID].heapSlot = 0;
                keepSorting = false;
            }
            else if(openList[rootIndex].Weight < openList[parent].Weight){
                PriorityNode temp = openList[parent];
                openList[parent] = openList[rootIndex];
                openList[rootIndex] = temp;
                
                openListArray[openList[rootIndex].ID].heapSlot = rootIndex;
                openListArray[openList[parent].ID].heapSlot = parent;
                rootIndex = parent;
            }
            else{
                keepSorting = false;
            }
        }
    }
    /// <summary>
    /// openList is a binary min-heap on Weight with the parent of slot i at (i - 1) / 2. Every move
    /// has to update heapSlot in openListArray, or openListDecrease will change the wrong
    /// slot.
    /// </summary>
    private void openListInsert(PriorityNode item){
        /*Inserts an item into the Open list specifically into the heap and sets its heapSlot */
        
        /*If the Heap doesn't have anything in it, insert and skip the algorithm*/
        if(openList.Count == 0){
            openList.Add(item);
            openListArray[item.ID].heapSlot = 0;
            return;
        }
        /*Adding the new item into the array and translation variable*/
        openList.Add(item);
        bool keepSorting = true;
        int index = openList.Count - 1;
        openListArray[item.ID].heapSlot = index;
        
        while(keepSorting){
            int parent = (index - 1)/2;
            if(index == 0){
                openListArray[openList[index].ID].heapSlot = 0;
                keepSorting = false;
            }
            else if(openList[index].Weight < openList[parent].Weight){
                
                PriorityNode temp = openList[parent];
                openList[parent] = openList[index];
                openList[index] = temp;
                
                openListArray[openList[index].ID].heapSlot = index;
                openListArray[openList[parent].ID].heapSlot = parent;
                index = parent;
            }
            else{
                keepSorting = false;
            }
        }
    }
    /// <summary>
    /// Moves the last entry to the root and sifts it down toward the smaller child. Returns -1 on
    /// an empty heap, but FindPath checks Count first.
    /// </summary>
    private int openListPopMin(){//Removes the item with the smallest cost out of the heap
        if(openList.Count == 1){
            int temp = openList[0].ID;
            openList.RemoveAt(0);
            return temp;
        }
        else if(openList.Count > 1)
        {
            int temp = openList[0].ID;
            openList[0] = openList[openList.Count - 1];
            openList.RemoveAt(openList.Count - 1);
            openListArray[openList[0].ID].heapSlot = 0;
            int rootIndex = 0;
            bool keepSorting = true;
            while(keepSorting){
                int leftNode = rootIndex * 2 + 1;
                int rightNode = rootIndex * 2 + 2;
                int minIndex = -1;
                
                if(leftNode < openList.Count){
                    minIndex = leftNode;
                }else{
                    break;
                }
                if(rightNode < openList.Count && openList[rightNode].Weight < openList[leftNode].Weight){
                    minIndex = rightNode;
                }
                if(openList[rootIndex].Weight > openList[minIndex].Weight){
                    PriorityNode temporary = openList[rootIndex];
                    openList[rootIndex] = openList[minIndex];
                    openList[minIndex] = temporary;
                    
                    openListArray[openList[rootIndex].ID].heapSlot = rootIndex;
                    openListArray[openList[minIndex].ID].heapSlot = minIndex;
                    rootIndex = minIndex;
                }
                else{
                    break;
                }
            }
            return temp;
        }
        return -1;
    }
    #endregion
    #region checkfunctions
    private bool openListCheck(int ID){return openListArray[ID] != null;}
    private bool closedListCheck(int ID){return closedListArray[ID] != null;}
    private float EstimateDistance(Vector3 a, Vector3 b){
        return Vector3.Distance(a,b);
    }
    private float CalculateDistance(Vector3 a, Vector3 b){
        return Vector3.Distance(a,b);
    }
    #endregion
    private PathNode getNav(int ID){
        return openListArray[ID];
    }
    #endregion
}
