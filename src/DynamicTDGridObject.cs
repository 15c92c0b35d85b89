using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Registers the cells this obstacle covers with Pathfinder and refreshes them when the transform
/// changes, either every frame or on a timer when SetTimer is set.
/// </summary>
public class DynamicTDGridObject : MonoBehaviour {
    public float lowestY;
    public float timer;
    public bool SetTimer;
    private List<Vector2> affectedGrids = new List<Vector2>();
    private Vector3 lastPosition = Vector3.zero;
    private Quaternion lastRotation = Quaternion.identity;
    void Start () {
        StartCoroutine(InitializeGrid());
    }
    // Update is called once per frame
    void Update () {
        if (!SetTimer) {
            if (this.transform.position != lastPosition || this.transform.rotation != lastRotation) {
                lastPosition = transform.position;
                lastRotation = transform.rotation;
                // The old cells are released before the new ones are registered; the reverse order
                // would free cells the obstacle still covers.
                UnregisterGrid();
                RebuildGrid();
            }
        }
    }
    void OnDestroy() {
        UnregisterGrid();
    }
    /// <summary>
    /// Gets the affected grids at the current location of the obstacle.
    /// </summary>
    public void RebuildGrid () {
        List<Vector3> list; //Hold all points that are contained within the object's collider, its bounds
        Bounds rendererBounds = GetComponent<Renderer>().bounds;   //Get the object's world-space bounds, which we will use to get all the points contained within this object
        Bounds unrdMeshBnds = gameObject.GetComponent<MeshFilter>().mesh.bounds;
        //Get the affected points with their original height within
        list = GetPointsInBounds(rendererBounds.min.x, rendererBounds.max.x, rendererBounds.min.z, rendererBounds.max.z, rendererBounds, unrdMeshBnds);
        // The affected cells come back through SetAffectedGrids, and they are freed the next time
        // the object moves and when it is destroyed.
        Pathfinder.Instance.BlockCellsUnder(list, SetAffectedGrids);
    }
    /// <summary>
    /// Clears the previously affected grids.
    /// </summary>
    public void UnregisterGrid () {
        // Only null is checked here, so an empty list still reaches the Pathfinder.
        if (affectedGrids != null) //Clear the previously affected indices if they exist
            Pathfinder.Instance.FreeCells(affectedGrids);
    }
    private void SetAffectedGrids (List<Vector2> grids) {
        affectedGrids = grids;
    }
    private List<Vector3> GetPointsInBounds(float minX, float maxX, float minZ, float maxZ, Bounds bounds, Bounds meshBounds) {
        List<Vector3> ret = new List<Vector3>(); //An array to hold the points contained in the collider.
        float step = Pathfinder.Instance.Tilesize;  //The amount that one grid_point is away from another
        //Check each point within the given point's parameters by stepping with the tilesize
        for (float z = minZ; z < maxZ; z += step / 2) {
            for (float x = minX; x < maxX; x += step / 2) {
                for (float y = bounds.min.y; y < bounds.max.y; y += step) {
                    // Samples at or below lowestY are dropped, so they never mark a cell.
                    if (y > lowestY) {
                        // The sample is tested against the local mesh bounds, so a rotated object
                        // only claims the cells its mesh covers and not its whole world-space box.
                        Vector3 pos = transform.InverseTransformPoint(new Vector3(x, y, z));
                        if (meshBounds.Contains(pos))
                            ret.Add(new Vector3(x, y, z));
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Finds the affected grids at the current location of the obstacle every
    /// X seconds.
    /// </summary>
    /// <param name="_timer">The seconds between each check.</param>
    IEnumerator UpdateGridsOnTimer(float _timer) {
        if (this.transform.position != lastPosition || this.transform.rotation != lastRotation) {
            lastPosition = transform.position;
            lastRotation = transform.rotation;
            UnregisterGrid();
            RebuildGrid();
        }
        // Each pass waits and then starts a fresh coroutine rather than looping, so the check
        // repeats every _timer seconds until the object is destroyed.
        yield return new WaitForSeconds(_timer);
        StartCoroutine(UpdateGridsOnTimer(_timer));
    }
    IEnumerator InitializeGrid() {
        // Waits to the end of the first frame so the bounds are read after the object has been
        // placed, and so the Pathfinder instance exists before it is used.
        yield return new WaitForEndOfFrame();
        lastPosition = transform.position;
        lastRotation = transform.rotation;
        RebuildGrid();
        if (SetTimer)
            StartCoroutine(UpdateGridsOnTimer(timer));
    }
}
