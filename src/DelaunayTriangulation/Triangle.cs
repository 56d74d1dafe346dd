namespace DelaunayTriangulation
{
    using UnityEngine;

    /// <summary>
    /// Triangle of the Bowyer-Watson triangulation. Its edges run vertex0-vertex1, vertex1-vertex2
    /// and vertex2-vertex0; the circumcircle is fixed at construction, like Edge's length.
    /// </summary>
    public class Triangle
    {
        public Vertex vertex0;
        public Vertex vertex1;
        public Vertex vertex2;

        public Edge edge0;
        public Edge edge1;
        public Edge edge2;

        private double m_CenterX;
        private double m_CenterY;
        private double m_RadiusSquared;

        public Triangle(Vertex point0, Vertex point1, Vertex point2)
        {
            vertex0 = point0;
            vertex1 = point1;
            vertex2 = point2;

            edge0 = new Edge(vertex0, vertex1);
            edge1 = new Edge(vertex1, vertex2);
            edge2 = new Edge(vertex2, vertex0);

            // Doubles keep the test steady for the far supra-triangle corners.
            double ax = point0.position.x, ay = point0.position.y;
            double bx = point1.position.x, by = point1.position.y;
            double cx = point2.position.x, cy = point2.position.y;

            double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            double a2 = ax * ax + ay * ay;
            double b2 = bx * bx + by * by;
            double c2 = cx * cx + cy * cy;

            // Three points on a line have no circumcircle; the centre stays NaN and no point is
            // inside.
            m_CenterX = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            m_CenterY = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            m_RadiusSquared = (ax - m_CenterX) * (ax - m_CenterX) + (ay - m_CenterY) * (ay - m_CenterY);
        }

        /// <summary>
        /// Strictly inside: a point on the circle, such as the fourth corner of a square, leaves
        /// the triangle in place.
        /// </summary>
        public bool PointInCurcumcircle(Vertex vertex)
        {
            double dx = vertex.position.x - m_CenterX;
            double dy = vertex.position.y - m_CenterY;
            return dx * dx + dy * dy < m_RadiusSquared;
        }

        public bool Contains(Vertex vertex)
        {
            return vertex0.Equals(vertex) || vertex1.Equals(vertex) || vertex2.Equals(vertex);
        }

        /// <summary>
        /// Equal when both hold the same three vertices in any order, compared as Vertex compares
        /// (by index), so List.Contains and RemoveAll find a triangle by its corners.
        /// </summary>
        public override bool Equals(object obj)
        {
            Triangle triangle = obj as Triangle;
            if (triangle == null)
            {
                return false;
            }

            return Contains(triangle.vertex0) && Contains(triangle.vertex1) && Contains(triangle.vertex2);
        }

        /// <summary>
        /// Order-independent, so equal triangles always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return vertex0.GetHashCode() + vertex1.GetHashCode() + vertex2.GetHashCode();
        }
    }
}
