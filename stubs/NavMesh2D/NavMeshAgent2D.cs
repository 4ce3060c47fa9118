// Stand-in for NavMeshAgent2D of the asset store's 2D navigation package (not its code): no mesh,
// each frame the agent walks its object straight toward the destination at its speed and stops there.
using UnityEngine;

public class NavMeshAgent2D : MonoBehaviour
{
    public float speed = 3.5f;

    bool going;
    Vector2 target;

    public Vector2 destination
    {
        get { return going ? target : (Vector2)transform.position; }
        set { target = value; going = true; }
    }

    public bool SetDestination(Vector2 v)
    {
        destination = v;
        return true;
    }

    void Update()
    {
        if (!going) return;
        Vector2 way = target - (Vector2)transform.position;
        float step = speed * Time.deltaTime;
        Vector2 next = way.magnitude <= step ? target : (Vector2)transform.position + way * (step / way.magnitude);
        transform.position = new Vector3(next.x, next.y, transform.position.z);
    }
}
