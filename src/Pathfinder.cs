using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A node used for the pathfinding
/// </summary>
public class GridNode {
    public int x; //The position of the node
    public int y; //The position of the node
    public float height;    //The height at this position
    public float worldX;  //The original x coord
    public float worldZ;  //The original z coord
    public int ID;
    public GridNode parent;    //The parent of the node
    
    public int GCost = 0;   //G cost will store the cost from the starting node
    public int HCost = 0;    //H cost will store the distance from the end node
    /// <summary>
    /// FCost is meant to hold GCost plus HCost; the constructor resets all three to 0, so a new
    /// node starts with no cost.
    /// </summary>
    public int FCost = 0;   //F cost will store the sum of g cost and h cost
    public bool isWalkable = true;  //Used to check whether an object is within the node's boundaries
    /// <summary>
    /// -1 marks a node that has no place in the heap.
    /// </summary>
    public int heapIndex = -1; //The raw heap index of the node.
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="indexX">The index position of the node</param>
    /// <param name="indexY">The index position of the node</param>
    /// <param name="height">The height of the node</param>
    /// <param name="idValue">The ID of the node</param>
    /// <param name="xcoord">The original X coord</param>
    /// <param name="zcoord">The original Z coord</param>
    /// <param name="w">If the node is walkable</param>
    /// <param name="p">The parent node</param>
    public GridNode(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w, GridNode p = null) {
        x = indexX;
        y = indexY;
        this.height = height;
        ID = idValue;
        this.worldX = xcoord;
        this.worldZ = zcoord;
        isWalkable = w;
        parent = p;
        GCost = 0;
        FCost = 0;
        HCost = 0;
    }
}

/// <summary>
/// Orders entries by Priority alone; the constructor that takes a float sets only Weight, so
/// Priority stays 0 and those entries all compare as equal.
/// </summary>
public class PriorityNode : System.IComparable<PriorityNode> {
    private int id;
    public int Priority;
    public float Weight;
    public PriorityNode(int i, int f) {
        ID = i;
        Priority = f;
    }
    public PriorityNode(int i, float f) {
        ID = i;
        Weight = f;
    }
    public int ID {
        get { return id; }
        private set { id = value; }
    }
    public int CompareTo(PriorityNode b) {
        return Priority.CompareTo(b.Priority);
    }
}
public class NodeComparer : IComparer<PriorityNode>
{
    /// <summary>
    /// Same ordering as PriorityNode.CompareTo, for lower Priority first in sorted collections; a
    /// null argument throws.
    /// </summary>
    public int Compare(PriorityNode a, PriorityNode b)
    {
        if (a.Priority > b.Priority)
            return 1;
        if (a.Priority < b.Priority)
            return -1;
        else
            return 0;
        
    }
}

/// <summary>
/// A grid of GridNode cells over the area from MapStartPosition, Width by Length cells of Tilesize. Obstacles
/// mark the cells they cover as not walkable and free them again.
/// </summary>
public class Pathfinder : MonoBehaviour {
    public static Pathfinder Instance;
    public Vector3 MapStartPosition;
    public int Width = 10;
    public int Length = 10;
    public float Tilesize = 1f;
    public GridNode[,] Map;
    void Awake() {
        Instance = this;
        Map = new GridNode[Width, Length];
        for (int x = 0; x < Width; x++)
            for (int y = 0; y < Length; y++)
                Map[x, y] = new GridNode(x, y, MapStartPosition.y, y * Width + x, MapStartPosition.x + x * Tilesize, MapStartPosition.z + y * Tilesize, true);
    }
    /// <summary>
    /// Marks the cell under each point as not walkable and hands the distinct cells to done.
    /// </summary>
    public void BlockCellsUnder(List<Vector3> points, System.Action<List<Vector2>> done) {
        List<Vector2> cells = new List<Vector2>();
        foreach (Vector3 p in points) {
            int x = Mathf.FloorToInt((p.x - MapStartPosition.x) / Tilesize);
            int y = Mathf.FloorToInt((p.z - MapStartPosition.z) / Tilesize);
            if (x < 0 || y < 0 || x >= Width || y >= Length || cells.Contains(new Vector2(x, y)))
                continue;
            Map[x, y].isWalkable = false;
            cells.Add(new Vector2(x, y));
        }
        done(cells);
    }
    /// <summary>
    /// Marks the given cells walkable again.
    /// </summary>
    public void FreeCells(List<Vector2> cells) {
        foreach (Vector2 c in cells)
            Map[(int)c.x, (int)c.y].isWalkable = true;
    }
}
