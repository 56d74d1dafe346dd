/*
 * Holds an undirected edge between two Vertex objects, with its length computed once at
 * construction. Equality and hashing ignore endpoint order, so an edge and its reverse are treated
 * as the same key in hashed collections.
 */
using UnityEngine;

namespace DelaunayTriangulation {

    public class Edge {
        private float m_Length;
        private Vertex m_Point0;

        private Vertex m_Point1;

        public Edge(Vertex point0, Vertex point1) {
            m_Point0 = point0;
            m_Point1 = point1;

            // The length is taken from the positions at construction and never recomputed.
            Vector2 v = m_Point1.position - m_Point0.position;
            m_Length = v.magnitude;
        }

        /// <summary>
        /// The length property and Length() both return the same cached value.
        /// </summary>
        public float length { get { return m_Length; } }
        public Vertex point0 { get { return m_Point0; } }

        public Vertex point1 { get { return m_Point1; } }

        public float Length() { return m_Length; }

        public override bool Equals(object obj) {
            Edge edge = obj as Edge;
            if (edge != null) {
                bool condition = edge.point0.Equals(point0) && edge.point1.Equals(point1);
                // Also accepts the reversed pairing, so edge (a,b) equals edge (b,a).
                condition |= (edge.point1.Equals(point0) && edge.point0.Equals(point1));
                return condition;
            }
            return false;
        }

        /// <summary>
        /// This hash ignores point order, so an edge and its reversed twin hash alike.
        /// </summary>
        public override int GetHashCode() {
            return m_Point0.GetHashCode() + m_Point1.GetHashCode();
        }
    }
}
