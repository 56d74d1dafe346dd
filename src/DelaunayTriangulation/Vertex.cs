/*
 * Holds a 2D position, an integer index and an optional GameObject, with equality and hashing
 * based on the index alone.
 */
namespace DelaunayTriangulation
{
    using UnityEngine;

    /// <summary>
    /// Vertex.
    /// </summary>
    public class Vertex
    {
        private Vector2 m_Position;

        private int m_Index;

        private GameObject m_GameObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelaunayTriangulation.Vertex"/> class.
        /// </summary>
        public Vertex(Vector2 position, int index)
        {
            // The GameObject stays null with this constructor.
            m_Position = position;
            m_Index = index;
        }

        public Vertex(Vector2 position, int index, GameObject go)
        {
            m_Position = position;
            m_Index = index;
            m_GameObject = go;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public Vector2 position
        {
            get
            {
                return m_Position;
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int index
        {
            get
            {
                return m_Index;
            }
        }

        public GameObject gameObject
        {
            get
            {
                return m_GameObject;
            }
        }

        /// <summary>
        /// Two vertices are equal whenever their indices match, even at different positions; a null
        /// or non-Vertex argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Vertex p = obj as Vertex;
            if (p == null)
                return false;

            if (p.index != m_Index)
                return false;

            return true;
        }

        /// <summary>
        /// Hashing only the index keeps hash codes consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Index.GetHashCode();
        }

        /// <summary>
        /// The copy keeps the index and the same GameObject reference, so it equals the original.
        /// </summary>
        public Vertex Clone()
        {
            return new Vertex(m_Position, index, m_GameObject);
        }
    }
}
