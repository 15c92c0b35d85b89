using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A waypoint of the WaypointPathfinder's map: an object tagged "Waypoint" with its neighbours set in the scene.
/// </summary>
public class WaypointNode : MonoBehaviour {
    public int ID;
    public List<WaypointNode> neighbors = new List<WaypointNode>();
    public Vector3 position { get { return transform.position; } }
}

/// <summary>
/// A waypoint during one search: estimateToEnd is the estimate to the end, costFromStart the cost from the start,
/// heapSlot its slot in the open list's heap.
/// </summary>
public class PathNode {
    public Vector3 position;
    public int ID;
    public PathNode parent;
    public List<WaypointNode> neighbors;
    public float estimateToEnd;
    public float costFromStart;
    public float totalCost;
    public int heapSlot;
    public PathNode(Vector3 position, int ID, PathNode parent, List<WaypointNode> neighbors, float estimateToEnd, float costFromStart, float totalCost) {
        this.position = position;
        this.ID = ID;
        this.parent = parent;
        this.neighbors = neighbors;
        this.estimateToEnd = estimateToEnd;
        this.costFromStart = costFromStart;
        this.totalCost = totalCost;
    }
}

public class PathRequest {
    public Vector3 startNode;
    public Vector3 EndNode;
    public System.Action<List<Vector3>> Callback;
    public PathRequest(Vector3 startNode, Vector3 endNode, System.Action<List<Vector3>> callback) {
        this.startNode = startNode;
        EndNode = endNode;
        Callback = callback;
    }
}
