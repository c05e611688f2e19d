// A stand-in for the Unity engine's navigation (UnityEngine.AI), not the real engine: there is no
// navigation mesh, and an agent goes in a straight line to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        public bool isStopped;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Moves toward the destination at its speed, facing where it goes.
        internal void Move(float deltaTime)
        {
            if (isStopped || destination == null)
            {
                return;
            }
            var way = destination.Value - transform.position;
            way.y = 0;
            float length = way.magnitude;
            if (length < 1e-4f || speed <= 0)
            {
                return;
            }
            velocity = way / length * speed;
            transform.position += way / length * System.Math.Min(speed * deltaTime, length);
            transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
