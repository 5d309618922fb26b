// Stand-in for the engine's UnityEngine.AI.NavMeshAgent: with no navmesh, it walks its object straight toward
// the destination each frame while enabled and not stopped, up to its stopping distance.
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    public bool isStopped;
    public float speed = 3.5f;
    public float stoppingDistance;
    public bool hasPath { get; private set; }
    Vector3 goal;

    public Vector3 destination
    {
        get => goal;
        set
        {
            goal = value;
            hasPath = true;
        }
    }

    public float remainingDistance => hasPath ? Vector3.Distance(transform.position, goal) : 0;

    public bool SetDestination(Vector3 target)
    {
        destination = target;
        return true;
    }

    void Update()
    {
        if (isStopped || !hasPath || remainingDistance <= stoppingDistance)
        {
            return;
        }
        float step = speed * Time.deltaTime;
        transform.position = remainingDistance <= step ? goal : transform.position + (goal - transform.position).normalized * step;
    }
}
