/*
 * Spawns a child when GameManager asks, but only if this object's AliadoScript is not sick. A
 * random prefab appears at its position, 2000 points are added, and both text labels show the
 * bonus at the canvas centre.
 */
using UnityEngine;

public class EsposaScript : MonoBehaviour 
{
	public GameObject[] filhosPrefab;
	public float tempoNascimento;
	
	private GameManager manager;
	private Canvas canv;
	private Camera camera;
	
	void Awake () 
	{
		GameObject _man = GameObject.Find("Manager");
		manager = _man.GetComponent<GameManager>();
		canv = GameObject.Find("Canvas").GetComponent<Canvas>();
		camera = Camera.main;
	}
	
	void Start () 
	{

	}
	
	public void NasceFilho()
	{
		if(!GetComponent<AliadoScript>().doente)
		{
			string qualificador = "+ 2000";
			float escala = 1.5f;
			
			Instantiate(filhosPrefab[Random.Range(0,filhosPrefab.Length)],transform.position,Quaternion.identity);
			manager.MostraTextoQualificador(qualificador,new Vector2(0f,0f),escala);
			manager.MostraTextoPlayer("+ 1 filho");
			manager.AddScore(2000);
		}
	}
	
	/// <summary>
	/// Uses the same canvas mapping as ChineloScript: normalised screen coordinates times the
	/// canvas size, minus half, so the canvas centre maps to (0,0).
	/// </summary>
	public static Vector3 GetScreenPosition(Transform transform, Canvas canvas, Camera cam)
	{
		Vector3 position;
		
		float width;
		float height;
		
		
		width = canvas.GetComponent<RectTransform>().sizeDelta.x;
		height = canvas.GetComponent<RectTransform>().sizeDelta.y;
		
		float x = Camera.main.WorldToScreenPoint(transform.position).x / Screen.width;
		float y = Camera.main.WorldToScreenPoint(transform.position).y / Screen.height; 
		
		position = new Vector3(width * x - width / 2f, y * height - height / 2f);
		
		return position;
	}
}
