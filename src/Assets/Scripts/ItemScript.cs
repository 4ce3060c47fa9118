/*
 * Keeps a pickup item for six seconds. From the third second it flashes on a 0.2 second cycle,
 * hidden for 0.08 seconds of each, and at six seconds it is destroyed.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour 
{
	private SpriteRenderer rend;
	
	private float tempoAtePiscar;
	private float tempoExistencia;
	
	void Awake () 
	{
		rend = GetComponent<SpriteRenderer>();
	}
	
	void Start()
	{
		tempoAtePiscar = Time.time + 3f;
		tempoExistencia = Time.time + 6f;
	}
	
	void FixedUpdate () 
	{
		if(Time.time >= tempoAtePiscar)
		{
			PiscaSprite(rend);
		}
		
		if(Time.time >= tempoExistencia)
		{
			Destroy(gameObject);
		}
	}
	
	void PiscaSprite(SpriteRenderer spt)
	{
		if(Time.fixedTime % 0.2f < 0.08f){
			spt.enabled= false;
		}
		else {
			spt.enabled=true;
		}
		
	}
}
