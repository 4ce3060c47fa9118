using UnityEngine;

public class Move : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// check for the mouse button being down
		if (Input.GetMouseButton(0))
		{
			// set the navigation destination to the mouse position
			Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Runs every frame the left button is held, so dragging keeps steering the agent.
			GetComponent<NavMeshAgent2D>().destination = position;
		}
	}
}
