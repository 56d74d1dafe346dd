/*
 * Builds a 2D Delaunay-style triangulation with an incremental insertion method. The points
 * constructor wraps the input in a large starting triangle. It then inserts each point by removing
 * every triangle whose circumcircle contains it and fanning new triangles from the hole's border
 * to the point, and finally drops triangles that touch the starting corners. AddInternal repeats
 * one insertion step on the stored list, and the list constructor adopts ready triangles and
 * measures their extent.
 */
namespace DelaunayTriangulation
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Triangulation.
    /// </summary>
    public class Triangulation
    {
        private List<Triangle> m_Trinagles;

        /// <summary>
        /// Stores the vertices' extent with x and y as the minimum coordinates and with width and
        /// height as the maximum coordinates rather than sizes; it stays default when there are no
        /// triangles or fewer than three points.
        /// </summary>
        private Rect m_BoundingBox;

        public Triangulation()
        {
            m_Trinagles = new List<Triangle>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelaunayTriangulation.Triangulation"/> class.
        /// </summary>
        /// <param name="triangles">Triangles.</param>
        public Triangulation(List<Triangle> triangles)
        {
            // Keeps the caller's list itself rather than a copy, so later changes on either side,
            // including AddInternal, are seen by both.
            m_Trinagles = triangles;

            if (m_Trinagles.Count > 0)
            {
                Vertex temp = m_Trinagles[0].vertex0;

                float x = temp.position.x;
                float y = temp.position.y;

                Rect boundingBox = new Rect(x, y, x, y);

                foreach (Triangle triangle in m_Trinagles)
                {
                    List<Vertex> vertexList = new List<Vertex>();

                    vertexList.Add(triangle.vertex0);
                    vertexList.Add(triangle.vertex1);
                    vertexList.Add(triangle.vertex2);

                    foreach (Vertex vertex in vertexList)
                    {
                        boundingBox.x = Mathf.Min(boundingBox.x, vertex.position.x);
                        boundingBox.y = Mathf.Min(boundingBox.y, vertex.position.y);

                        // Width and height take the largest x and y seen; for example, vertices
                        // (2,5) then (7,1) end as x=2, y=1, width=7, height=5.
                        boundingBox.width = Mathf.Max(boundingBox.width, vertex.position.x);
                        boundingBox.height = Mathf.Max(boundingBox.height, vertex.position.y);
                    }
                }
                this.boundingBox = boundingBox;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelaunayTriangulation.Triangulation"/> class.
        /// </summary>
        /// <param name="points">Points.</param>
        public Triangulation(List<Vertex> points): this()
        {
            // No triangle can form from fewer than three points, so the empty list from the
            // chained constructor is kept.
            if (points.Count < 3)
            {
                return;
            }
            // Defining the triangles place in the plane

            List<Triangle> triangles = new List<Triangle>();

            float x = points[0].position.x;
            float y = points[0].position.y;

            Rect boundingBox = new Rect(x, y, x, y);

            foreach (Vertex vertex in points)
            {
                boundingBox.x = Mathf.Min(boundingBox.x, vertex.position.x);
                boundingBox.y = Mathf.Min(boundingBox.y, vertex.position.y);

                boundingBox.width = Mathf.Max(boundingBox.width, vertex.position.x);
                boundingBox.height = Mathf.Max(boundingBox.height, vertex.position.y);
            }
            this.boundingBox = boundingBox;

            // Here size is (max x, max y), so dx and dy are three times the x and y spans plus
            // one; spans of 4 and 2 give dx=13 and dy=7, which the corners below then scale by
            // 100.
            float dx = (this.boundingBox.size.x - this.boundingBox.position.x) * 3 + 1;
            float dy = (this.boundingBox.size.y - this.boundingBox.position.y) * 3 + 1;

            // The starting corners get indices -1, -2 and -3 because Vertex equality compares
            // index only; this keeps them apart from input vertices with other indices.
            Vertex v1 = new Vertex(this.boundingBox.position - (new Vector2(10, 12) * 100), -1);
            Vertex v2 = new Vertex(new Vector2(this.boundingBox.position.x + dx * 100, this.boundingBox.position.y * 100 - 0.95f), -2);
            Vertex v3 = new Vertex(new Vector2(this.boundingBox.position.x - 0.95f, this.boundingBox.position.y + dy * 100), -3);

            Triangle triangle = new Triangle(v1, v2, v3);

            triangles.Add(triangle);

            foreach (Vertex vertex in points)
            {
                List<Triangle> badTriangles = new List<Triangle>();
                List<Edge> samples = new List<Edge>();
                List<Edge> badEdges = new List<Edge>();

                foreach (Triangle t in triangles)
                {
                    // A triangle whose circumcircle holds the new point is discarded, and its
                    // edges become candidates for the hole's border.
                    if (t.PointInCurcumcircle(vertex))
                    {
                        badTriangles.Add(t);
                        samples.Add(t.edge0);
                        samples.Add(t.edge1);
                        samples.Add(t.edge2);
                    }
                }

                triangles.RemoveAll(tri => badTriangles.Contains(tri));

                // An edge shared by two bad triangles lies inside the hole and appears twice; for
                // edges AB,BC,CA and BC,CD,DB, the pairs (1,3) and (3,1) push BC into badEdges,
                // assuming Edge.Equals matches the shared edge.
                for (int i = 0; i < samples.Count; i++)
                {
                    for (int j = 0; j < samples.Count; j++)
                    {
                        if (i == j) continue;
                        if (samples[i].Equals(samples[j]))
                        {
                            //Remove both sides of the bad edge
                            badEdges.Add(samples[i]);
                            badEdges.Add(samples[j]);
                        }
                    }
                }

                // Dropping every sample equal to a bad edge leaves the border, here AB, CA, CD and
                // DB, and each of these forms a triangle with the new point.
                samples.RemoveAll(sample => badEdges.Contains(sample));

                foreach (Edge edge in samples)
                {
                    triangles.Add(new Triangle(edge.point0, edge.point1, vertex));
                }
            }

            // Walking backward lets RemoveAt delete entries without skipping any, and each
            // triangle holding a starting corner is discarded.
            for (int i = triangles.Count - 1; i >= 0; i--)
            {
                bool TriangleContainsSupraTrianglePoint = triangles[i].Contains(v1);
                TriangleContainsSupraTrianglePoint = TriangleContainsSupraTrianglePoint || (triangles[i].Contains(v2));
                TriangleContainsSupraTrianglePoint = TriangleContainsSupraTrianglePoint || (triangles[i].Contains(v3));
                if (TriangleContainsSupraTrianglePoint)
                {
                    triangles.RemoveAt(i);
                }
            }
            m_Trinagles = triangles;
        }

        /// <summary>
        /// Gets the triangles.
        /// </summary>
        /// <value>The triangles.</value>
        public List<Triangle> triangles
        {
            get
            {
                return m_Trinagles;
            }
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <value>The bounding box.</value>
        private Rect boundingBox
        {
            get
            {
                return m_BoundingBox;
            }
            set 
            {
                m_BoundingBox = value;
            }
        }

        /// <summary>
        /// Runs the same cavity-and-fan step as the points constructor, but without a starting
        /// triangle, cleanup or bounding-box update; a vertex outside every circumcircle removes
        /// and adds nothing.
        /// </summary>
        public void AddInternal(Vertex vertex)
        {
            List<Triangle> badTriangles = new List<Triangle>();
            List<Edge> samples = new List<Edge>();
            List<Edge> badEdges = new List<Edge>();

            foreach (Triangle t in m_Trinagles)
            {
                if (t.PointInCurcumcircle(vertex))
                {
                    badTriangles.Add(t);
                    samples.Add(t.edge0);
                    samples.Add(t.edge1);
                    samples.Add(t.edge2);
                }
            }

            m_Trinagles.RemoveAll(x => badTriangles.Contains(x));

            for (int i = 0; i < samples.Count; i++)
            {
                for (int j = 0; j < samples.Count; j++)
                {
                    if (i == j) continue;
                    if (samples[i].Equals(samples[j]))
                    {
                        //Remove both sides of the bad edge
                        badEdges.Add(samples[i]);
                        badEdges.Add(samples[j]);
                    }
                }
            }

            samples.RemoveAll(x => badEdges.Contains(x));

            foreach (Edge edge in samples)
            {
                m_Trinagles.Add(new Triangle(edge.point0, edge.point1, vertex));
            }
        }
    }
}
