// Stand-in for UnityEngine (PhysicsModule): Rigidbody, moved by its velocity each fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        private Vector3 _force;

        public void AddForce(float x, float y, float z)
        {
            _force = _force + new Vector3(x, y, z);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                _force = Vector3.zero;
                return;
            }
            // Force acts as acceleration, ignoring mass; Unity also applies gravity.
            velocity = velocity + _force * dt;
            _force = Vector3.zero;
            transform.position = transform.position + velocity * dt;
        }
    }
}
