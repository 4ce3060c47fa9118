/*
 * Forces an 800 by 480 windowed resolution as soon as the object awakes.
 */
using UnityEngine;

public class AjustaResolucaoScript : MonoBehaviour 
{
	void Awake () 
	{
		Screen.SetResolution(800,480,false);	
	}
}
