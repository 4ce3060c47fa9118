/*
 * Spawns enemies at random points of a grid built in Awake. The columns come from the posX values
 * set in the Inspector, and there are qtdY rows one unit apart starting at inicioY. NasceMosquito
 * places qtd copies, and several may land on the same slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class InimigoSpawnScript : MonoBehaviour 
{
	public GameObject mosquitoPrefab;
	
	public int qtdY;
	public float inicioX;
	public float inicioY;
	
	private List<Vector3> slots = new List<Vector3>();
	
	public List<float> posX = new List<float>();
	private List<float> posY = new List<float>();
	
	void Awake()
	{
		//Popando Y
		for(int b = 0; b < qtdY; b ++)
		{
			float newY = inicioY + b;
			posY.Add(newY);
		}
		
		//Popanlod array de slots
		for(int c = 0; c<posY.Count;c++)
		{
			for(int d = 0; d<posX.Count;d++)
			{
				Vector3 newSlot = new Vector3(posX[d],posY[c],0);
				slots.Add(newSlot);
			}
		}
	}
	
	public void NasceMosquito(int qtd)
	{
		for(int i = 0; i < qtd; i ++)
		{
			Instantiate(mosquitoPrefab,slots[Random.Range(0,slots.Count)],Quaternion.identity);
		}
	}
}
