/*
 * Makes the camera follow the Player-tagged object. The target is clamped to the min and max
 * bounds on each axis, and the camera eases toward it with SmoothDamp over about 0.15 seconds
 * while keeping its own z.
 */
using UnityEngine;

public class CameraHolderScript : MonoBehaviour 
{
	public float maxX;
	public float minX;
	public float maxY;
	public float minY;
	
	
	private float posX;
	private float posY;
	
	private GameObject player; 
	
	private float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;
	
	void Awake () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	void FixedUpdate () 
	{
		
		posX = player.transform.position.x;
		posY = player.transform.position.y;
		if(posX>maxX)
		{
			posX = maxX;
		}
		
		if(posX<minX)
		{
			posX=minX;
		}
		
		if(posY>maxY)
		{
			posY = maxY;
		}
		
		if(posY<minY)
		{
			posY=minY;
		}
		
		Vector3 destination = new Vector3(posX,posY,transform.position.z);
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	}
}
