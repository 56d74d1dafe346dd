/*
 * Builds the connection graph between rooms. Triangulate runs a Delaunay triangulation over the
 * rooms' positions projected onto the XZ plane and gives each room the triangle sides that start
 * from it. GenerateUnduplicatedGraph merges those into one list in which each pair of rooms
 * appears once, and DeleteOverlapingEdges drops pairs whose straight line first hits some other
 * object on the Collider layer. SetupEdges turns each remaining edge into two linked doors chosen
 * by compass direction, while DrawEdges only draws debug lines.
 */
using System.Collections.Generic;
using UnityEngine;
using DelaunayTriangulation;

public class SimpleTriangulation : Singleton<SimpleTriangulation>
{
    /// <summary>
    /// Every point has to carry a RoomManager, because triangle corners are turned back into rooms
    /// through GetComponent.
    /// </summary>
    public List<GameObject> triangulationPoints;

    List<int> indecies;
    Triangulation triangulation;

    public void Triangulate(List<GameObject> points)
    {
        triangulationPoints = points;

        // Setup the mesh
        Mesh msh = new Mesh();
        List<Vertex> vertices = new List<Vertex>();
        List<Vector3> vecVertices = new List<Vector3>();
        indecies = new List<int>();

        for (int i = 0; i < triangulationPoints.Count; ++i)
        {
            Vector3 circlePos = triangulationPoints[i].transform.position;
            vecVertices.Add(circlePos);
            // Height is dropped, and each Vertex keeps its list index and GameObject so that
            // triangle corners can be traced back to rooms.
            vertices.Add(new Vertex(new Vector2(circlePos.x, circlePos.z), i, triangulationPoints[i]));
        }

        triangulation = new Triangulation(vertices);

        for (int i = 0; i < triangulation.triangles.Count; ++i)
        {
            indecies.Add(triangulation.triangles[i].vertex0.index);
            indecies.Add(triangulation.triangles[i].vertex1.index);
            indecies.Add(triangulation.triangles[i].vertex2.index);
        }

        //Convert triangulation into lines
        foreach (Triangle tri in triangulation.triangles)
        {
            indecies.Add(tri.vertex0.index);
            indecies.Add(tri.vertex1.index);
            indecies.Add(tri.vertex2.index);

            // Each triangle yields the cycle 0 to 1, 1 to 2 and 2 to 0, and each edge is given to
            // its origin room, which AddEdge accepts; a side shared by two triangles can reach two
            // rooms this way.
            Edge e1 = new Edge(tri.vertex0.gameObject.GetComponent<RoomManager>(), tri.vertex1.gameObject.GetComponent<RoomManager>());
            Edge e2 = new Edge(tri.vertex1.gameObject.GetComponent<RoomManager>(), tri.vertex2.gameObject.GetComponent<RoomManager>());
            Edge e3 = new Edge(tri.vertex2.gameObject.GetComponent<RoomManager>(), tri.vertex0.gameObject.GetComponent<RoomManager>());

            tri.vertex0.gameObject.GetComponent<RoomManager>().AddEdge(e1);
            tri.vertex1.gameObject.GetComponent<RoomManager>().AddEdge(e2);
            tri.vertex2.gameObject.GetComponent<RoomManager>().AddEdge(e3);
        }
    }

    public List<Edge> GenerateUnduplicatedGraph(List<RoomManager> allRooms)
    {
        List<Edge> allEdges = new List<Edge>();

        for (int i = 0; i < allRooms.Count; i++)
        {
            // Walking each room's list backwards lets duplicates be removed without shifting the
            // entries still to be visited.
            for (int Y = allRooms[i].Edges.Count - 1; Y >= 0; Y--)
            {
                bool edgeIsDuplicated = false;

                for (int k = 0; k < allEdges.Count; k++)
                {
                    // The match ignores direction: if room A's edge A to B is already listed, a
                    // later B to A from room B counts as the same pair.
                    if (allRooms[i].Edges[Y].Origin.vertexID == allEdges[k].Origin.vertexID && allRooms[i].Edges[Y].Destiny.vertexID == allEdges[k].Destiny.vertexID || allRooms[i].Edges[Y].Destiny.vertexID == allEdges[k].Origin.vertexID && allRooms[i].Edges[Y].Origin.vertexID == allEdges[k].Destiny.vertexID)
                    {
                        edgeIsDuplicated = true;
                        // The duplicate is also removed from the room's own Edges, so afterwards
                        // each pair is stored in the first room that listed it.
                        allRooms[i].Edges.Remove(allRooms[i].Edges[Y]);
                        break;
                    }
                }

                if (!edgeIsDuplicated)
                {
                    allEdges.Add(allRooms[i].Edges[Y]); ;
                }
            }
        }

        return allEdges;
    }

    public void DeleteOverlapingEdges(List<Edge> edges)
    {
        List<Edge> outOfLayerEdges = new List<Edge>();

        for (int i = 0; i < edges.Count; i++)
        {
            RaycastHit hit = new RaycastHit();

            // The line runs from one room's pivot to the other's and tests only objects on the
            // Collider layer.
            if (Physics.Linecast(edges[i].Origin.transform.position, edges[i].Destiny.transform.position, out hit, (1 << LayerMask.NameToLayer("Collider"))))
            {
                // An edge is dropped when the first object hit is named neither like the origin
                // room nor like the destination room.
                if (hit.collider.name != edges[i].Destiny.name && hit.collider.name != edges[i].Origin.name)
                {
                    outOfLayerEdges.Add(edges[i]);
                }
            }
        }

        // Removal waits until the scan ends so the list being indexed does not change during the
        // loop.
        foreach (Edge e in outOfLayerEdges)
        {
            edges.Remove(e);
        }
    }

    public void SetupEdges(List<Edge> edges, List<Edge> initialEdges, bool drawInitialEdges)
    {
        for (int i = 0; i < edges.Count; i++)
        {
            Vector3 offset = edges[i].Destiny.transform.position - edges[i].Origin.transform.position;

            // The angle is measured from the offset to the world right of this object about the up
            // axis: with a default transform, a destination at +Z gives 90, which is cima, +X
            // gives 0, which is direita, and -X gives 180, which is esquerda.
            float angle = Vector3.SignedAngle(offset, transform.right, Vector3.up);
            string dir = GetDirection(angle);

            GameObject toPos = null;
            GameObject fromPos = null;

            if (dir == "cima")
            {
                toPos = edges[i].Origin.NorthExit;
                fromPos = edges[i].Destiny.SouthExit;
            }

            if (dir == "baixo")
            {
                toPos = edges[i].Origin.SouthExit;
                fromPos = edges[i].Destiny.NorthExit;
            }

            if (dir == "esquerda")
            {
                toPos = edges[i].Origin.WestExit;
                fromPos = edges[i].Destiny.EastExit;
            }

            if (dir == "direita")
            {
                toPos = edges[i].Origin.EastExit;
                fromPos = edges[i].Destiny.WestExit;
            }

            // Each edge records its two doors, and each door learns both the facing door's
            // transform and the edge.
            edges[i].OriginDoor = toPos;
            edges[i].DestinyDoor = fromPos;

            toPos.GetComponent<Door>().AddDoorConnection(fromPos.transform);
            fromPos.GetComponent<Door>().AddDoorConnection(toPos.transform);

            toPos.GetComponent<Door>().AddNewEdge(edges[i]);
            fromPos.GetComponent<Door>().AddNewEdge(edges[i]);

            // Doors are switched on only when an edge uses them.
            toPos.SetActive(true);
            fromPos.SetActive(true);
        }
    }

    public void DrawEdges(List<Edge> edges, List<Edge> initialEdges, bool drawInitialEdges)
    {
        for (int i = 0; i < edges.Count; i++)
        {
            Vector3 offset = edges[i].Destiny.transform.position - edges[i].Origin.transform.position;

            float angle = Vector3.SignedAngle(offset, transform.right, Vector3.up);
            string dir = GetDirection(angle);

            GameObject toPos = null;
            GameObject fromPos = null;

            if (dir == "cima")
            {
                toPos = edges[i].Origin.NorthExit;
                fromPos = edges[i].Destiny.SouthExit;
            }

            if (dir == "baixo")
            {
                toPos = edges[i].Origin.SouthExit;
                fromPos = edges[i].Destiny.NorthExit;
            }

            if (dir == "esquerda")
            {
                toPos = edges[i].Origin.WestExit;
                fromPos = edges[i].Destiny.EastExit;
            }

            if (dir == "direita")
            {
                toPos = edges[i].Origin.EastExit;
                fromPos = edges[i].Destiny.WestExit;
            }

            // Without a duration the line lasts one frame, so this has to be called every frame to
            // stay visible in the Scene view.
            Debug.DrawLine(toPos.transform.position, fromPos.transform.position, Color.yellow);
        }

        if (!drawInitialEdges)
        {
            return;
        }

        // Initial edges are drawn from pivot to pivot rather than door to door.
        for (int i = 0; i < initialEdges.Count; i++)
        {
            Debug.DrawLine(initialEdges[i].Origin.transform.position, initialEdges[i].Destiny.transform.position, Color.yellow);
        }
    }

    /// <summary>
    /// Exactly 45 and 135 degrees, and their negatives, fall into cima or baixo, because those
    /// checks run first and include their bounds.
    /// </summary>
    private string GetDirection(float angle)
    {
        if (angle >= 45 && angle <= 135)
        {
            return "cima";
        }
        if (angle <= -45 && angle >= -135)
        {
            return "baixo";
        }

        if (angle > 135 || angle < -135)
        {
            return "esquerda";
        }

        else if (angle > -45 && angle < 45)
        {
            return "direita";
        }
        return "none";
    }
}
