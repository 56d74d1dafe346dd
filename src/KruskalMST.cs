/*
 * Builds a spanning forest of rooms in Kruskal's manner. OrderEdges sorts edges by ascending
 * length, and GenerateMST walks edges in the order given. It keeps an edge when a depth-first
 * search over the kept edges finds no route between its rooms, and moves it to LoopGraph
 * otherwise. Rooms are matched by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implementation of Kruskal's MST algorithm to generate maze
/// </summary>
public class KruskalMST : Singleton<KruskalMST>
{
    public List<Edge> LoopGraph = new List<Edge>();

    private List<Edge> _visitedEdges = new List<Edge>();
    /// <summary>
    /// GenerateMST returns this same list and clears it on its next call.
    /// </summary>
    private List<Edge> _minimumGraph = new List<Edge>();

    //Main 
    public List<Edge> GenerateMST(List<Edge> allEdges)
    {
        LoopGraph.Clear();
        _minimumGraph.Clear();

        for (int i = 0; i < allEdges.Count; i++)
        {
            // Reset for each candidate so every search starts fresh.
            _visitedEdges.Clear();
            if (!VerifyCycle(allEdges[i].Origin, allEdges[i].Destiny))
            {
                _minimumGraph.Add(allEdges[i]);
            }
            else
            {
                LoopGraph.Add(allEdges[i]);
            }
        }

        return _minimumGraph;
    }


    //Core
    bool VerifyCycle(RoomManager currentVertex, RoomManager finalVertex)
    {
        // Matching names count as the same room, so two rooms sharing a name are treated as
        // already connected.
        if (currentVertex.name == finalVertex.name)
        {
            return true;
        }

        //Vertex has no connections
        List<Edge> children = GetChildren(currentVertex);
        if (children.Count < 1)
        {
            return false;
        }

        //Visit every child
        for (int i = 0; i < children.Count; i++)
        {
            //If already visited edge, continue sarch into other unvisited edges
            if (_visitedEdges.Contains(children[i]))
                continue;

            _visitedEdges.Add(children[i]);

            RoomManager current = children[i].Origin.name == currentVertex.name ? children[i].Destiny : children[i].Origin;
            if (VerifyCycle(current, finalVertex))
            {
                return true;
            }
        }
        return false;
    }

    //Util
    List<Edge> GetChildren(RoomManager vertex)
    {
        List<Edge> children = new List<Edge>();

        for (int i = 0; i < _minimumGraph.Count; i++)
        {
            // InverseOrigin equals Destiny, so this collects kept edges touching the room at
            // either end.
            if (_minimumGraph[i].Origin.name == vertex.name || _minimumGraph[i].InverseOrigin.name == vertex.name)
            {
                children.Add(_minimumGraph[i]);
            }
        }

        return children;
    }


    /// <summary>
    /// Selection sort algorithm, shortest edges first
    /// </summary>
    public List<Edge> OrderEdges(List<Edge> allEdges)
    {
        // Copying leaves the caller's list untouched while edges are removed.
        List<Edge> edges = new List<Edge>();
        foreach (var r in allEdges)
        {
            edges.Add(r);
        }

        List<Edge> orderedEdges = new List<Edge>();
        while (edges.Count > 0)
        {
            Edge min = null;
            for (int i = 0; i < edges.Count; i++)
            {
                if (min == null)
                {
                    min = edges[i];
                    continue;
                }

                // A strict comparison keeps the earliest of equal lengths, so ties stay in input
                // order: lengths 5, 2, 2 come out as the first 2, the second 2, then 5.
                if (min.Length > edges[i].Length)
                {
                    min = edges[i];
                }
            }

            if (min != null)
            {
                orderedEdges.Add(min);
                edges.Remove(min);
            }
        }
        return orderedEdges;
    }
}
