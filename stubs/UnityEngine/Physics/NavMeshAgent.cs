// Stand-in for UnityEngine.AI (AIModule): NavMeshAgent walking straight toward its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        public bool isStopped;
        private Vector3 _destination;
        private bool _hasPath;

        public Vector3 destination
        {
            get { return _destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        /// <summary>
        /// Goes in a straight line over the XZ plane at full speed, with no navmesh, acceleration
        /// or gradual turning, unlike Unity's agent.
        /// </summary>
        internal override void EngineFrame()
        {
            if (!_hasPath || isStopped)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = new Vector3(_destination.x - position.x, 0f, _destination.z - position.z);
            float distance = toTarget.magnitude;
            float step = speed * Time.deltaTime;
            if (distance <= step || distance <= 0f)
            {
                transform.position = new Vector3(_destination.x, position.y, _destination.z);
                velocity = Vector3.zero;
                _hasPath = false;
                return;
            }
            Vector3 direction = toTarget / distance;
            velocity = direction * speed;
            transform.position = position + direction * step;
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
