using UnityEngine;

/// <summary>
/// Moves the object up and down on the y axis by changing the velocity vector at intervals.
/// </summary>
public class MoveUpDown : MonoBehaviour
{
    public Vector2 velocity = Vector2.up;
    public float interval = 1.5f;

    // Use this for initialization
    void Start()
    {
        // The first reversal comes after one interval and then repeats every interval, so with the
        // defaults each leg covers 1.5 units.
        InvokeRepeating("ChangeDir", interval, interval);
    }

    void Update()
    {
        transform.position += (Vector3)velocity * Time.deltaTime;
    }

    void ChangeDir()
    {
        velocity = -velocity;
    }
}
