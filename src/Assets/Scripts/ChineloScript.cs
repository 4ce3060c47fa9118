/*
 * Runs a thrown projectile that lives 1.5 seconds and counts the enemies it hits. Each enemy not
 * yet counted raises the combo, adds 100 points and tells the enemy to die. It also shows a praise
 * word, scaled by the combo, at the projectile's canvas position.
 */
using UnityEngine;

public class ChineloScript : MonoBehaviour 
{
	private GameManager manager;
	private PlayerScript ps;
	private Canvas canv;
	private Camera camera;
	
	private int qtdInimigos;
	private float tempo;
	private float tempoRetorno = 1.5f;
	
	void Awake () 
	{
		GameObject _man = GameObject.Find("Manager");
		manager = _man.GetComponent<GameManager>();
		GameObject _obj = GameObject.FindGameObjectWithTag("Player");
		ps = _obj.GetComponent<PlayerScript>();
		canv = GameObject.Find("Canvas").GetComponent<Canvas>();
		camera = Camera.main;
	}
	
	void Start()
	{
		tempo = Time.time + tempoRetorno;
	}
	
	void FixedUpdate () 
	{
		if(Time.time >= tempo)
		{
			Destroy(gameObject);
		}
	}
	
	
	void OnCollisionEnter2D (Collision2D col) 
	{
		if(col.gameObject.tag == "Inimigo")
		{
			// contado is set by InimigoScript.Morre, so an enemy that is touched twice or is
			// already dying adds nothing.
			if(!col.gameObject.GetComponent<InimigoScript>().contado)
			{
				qtdInimigos ++;
				
				Vector2 phPosition = GetScreenPosition(transform,canv,camera);
				
				string qualificador = " ";
				float escala = 1f;
				
				// The combo count picks the word and the scale. For example, the third hit shows
				// scale 1.3, and any count above seven falls to the default at 1.7.
				switch(qtdInimigos)
				{
				case 1: qualificador = "boa!";
					escala = 1.1f;
					break;
				case 2: qualificador = "massa!";
					escala = 1.2f;
					break;
				case 3: qualificador = "eita!";
					escala = 1.3f;
					break;
				case 4: qualificador = "o loco, meu!";
					escala = 1.4f;
					break;
				case 5: qualificador = "caraca!";
					escala = 1.5f;
					break;
				case 6: qualificador = "inacreditavel!";
					escala = 1.6f;
					break;
				case 7: qualificador = "legolas!";
					escala = 1.6f;
					break;
				default: qualificador = "mestre!";
					escala = 1.7f;
					break;
				}
				
				manager.AddScore(100);
				manager.MostraTextoQualificador(qualificador,phPosition,escala);
				manager.MostraTextoPlayer("x "+qtdInimigos);
				
				col.gameObject.GetComponent<InimigoScript>().Morre();
			}
		}
	}
	
	/// <summary>
	/// Maps a world position to canvas-local coordinates with the canvas centre as origin. The
	/// screen point is normalised to 0..1, multiplied by the canvas size and shifted by half, so a
	/// point at screen centre gives (0,0).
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
