/*
 * Controls an enemy that walks a NavMeshAgent2D between targets and dies after enough spray hits.
 * Awake builds a grid of walk slots and, only in the scene named demo, finds the player and the
 * GameManager. FixedUpdate picks a new target whenever the enemy is within one unit of its
 * destination, so it keeps moving. Contact hurts allies and the player, and spray removes life
 * until Morre reports the kill.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class InimigoScript : MonoBehaviour 
{
	//References
	private NavMeshAgent2D nav;
	private SpriteRenderer rend;
	
	//Referências demo
	private GameObject player;
	
	//Variáveis locais
	private bool viradoDireita;
	private GameManager manager;
	
	//Area onde pode andar
	public int qtdX;
	public int qtdY;
	public float inicioX;
	public float inicioY;
	
	//Flag de controle
	public bool contado;
	
	//Life
	public int vida;
	
	//Hit game object
	public GameObject hitVFX;

	//Array de slots
	private List<Vector3> slots = new List<Vector3>();
	
	//arrays auxiliares para geracao de slots
	private List<float> posX = new List<float>();
	private List<float> posY = new List<float>();
	
	
	void Awake () 
	{
		nav = GetComponent<NavMeshAgent2D>();
		rend = GetComponent<SpriteRenderer>();
		// Outside the demo scene, player and manager stay unset and SetaDestino uses only the
		// slots.
		if(SceneManager.GetActiveScene().name == "demo")
		{
			player = GameObject.FindGameObjectWithTag("Player");
			manager = GameObject.Find("Manager").GetComponent<GameManager>();
		}
		
		//POping da area onde o objeto pode andar
		for(int a = 0; a < qtdX; a ++)
		{
			float newX = inicioX + a;
			posX.Add(newX);
		}
		
		for(int b = 0; b < qtdY; b ++)
		{
			float newY = inicioY + b;
			posY.Add(newY);
		}
		
		
		for(int c = 0; c<posX.Count;c++)
		{
			for(int d = 0; d<posY.Count;d++)
			{
				Vector3 newSlot = new Vector3(posX[c],posY[d],0);
				slots.Add(newSlot);
			}
		}
	}
	
	void Start()
	{
		SetaDestino();
	}
	
	void FixedUpdate () 
	{
		
		// Arrival means being within one unit on both x and y. For example, an enemy at (3.5,2)
		// with destination (4,2.8) counts as arrived.
		if (((transform.position.x - nav.destination.x) <= 1f && (transform.position.x - nav.destination.x) >= -1f)
			&&((transform.position.y - nav.destination.y) <= 1f && (transform.position.y - nav.destination.y) >= -1f)) 
		{
			SetaDestino();
		}
	}
	
	//Default
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			other.GetComponent<PlayerScript>().Morre();
		}
	}
	
	void OnCollisionEnter2D (Collision2D col)
	{
		if(col.gameObject.tag == "Aliado")
		{
			col.gameObject.GetComponent<AliadoScript>().Morre();
		}
		
		if(col.gameObject.tag=="Spray")
		{
			// Setting the destination to the current position halts the enemy where it was hit;
			// the next arrival check then picks a new target.
			nav.SetDestination(transform.position);
			vida --;
			EfeitoHit();
			if(vida <= 0)
			{
				Morre();
			}
			// The spray object is destroyed on every hit, whether or not the hit kills.
			Destroy (col.gameObject);
		}
	}
	
	
	void SetaDestino()
	{
		if(SceneManager.GetActiveScene().name == "demo")
		{
			// In the demo, a roll of 0.3 or more targets a random healthy ally, or the player if
			// none is healthy. Above 0.1 up to 0.3 targets the player, and 0.1 or less targets a
			// random slot; a roll of 0.2, for example, chases the player.
			float _chance = Random.value;
			if(_chance >= 0.3f)
			{
				GameObject[] _aliados = GameObject.FindGameObjectsWithTag("Aliado");
				List<GameObject> _vivos = new List<GameObject>();
				
				foreach(GameObject go in _aliados)
				{
					if(!go.GetComponent<AliadoScript>().doente)
					{
						_vivos.Add(go);
					}
				}
				
				if(_vivos.Count>0)
				{
					nav.SetDestination(_vivos[Random.Range(0,_vivos.Count)].transform.position);
					_vivos.Clear();
				}
				else
				{
					nav.SetDestination(player.transform.position);
				}
			}
			else if(_chance < 0.3f && _chance > 0.1f)
			{
				nav.SetDestination(player.transform.position);
			}
			else if(_chance <= 0.1f)
			{
				nav.SetDestination(slots[Random.Range(0,slots.Count)]);
			}
		}
		else
		{
			nav.SetDestination(slots[Random.Range(0,slots.Count)]);
		}
		
		// Facing is updated against the new destination with the same one-turn-per-side flag the
		// ally uses.
		if(nav.destination.x > transform.position.x && !viradoDireita)
		{
			transform.Rotate(0,180,0);
			viradoDireita = true;
		}
		
		if(nav.destination.x < transform.position.x && viradoDireita)
		{
			transform.Rotate(0,180,0);
			viradoDireita = false;
		}
		
		
	}
	
	public void Morre()
	{
		// contado makes death happen once, so a second Morre from spray or the projectile cannot
		// count the kill again. The collider goes off after 0.05 seconds, and the object and its
		// effect are destroyed at 0.3.
		if(!contado)
		{
			GameObject _vfx = Instantiate(hitVFX,transform.position,Quaternion.identity);
			Destroy(_vfx,0.3f);
			Invoke ("InativaCollider",0.05f);
			EfeitoHit();
			contado = true;
			manager.ContaMosquitoMortos();
			Destroy(gameObject,0.3f);
		}
		
	}
		
	
	void InativaCollider()
	{
		GetComponent<CircleCollider2D>().enabled=false;
	}
	
	void EfeitoHit()
	{
		rend.color= Color.red;
		Invoke("NormalizaCor",1f);
		
	}
	
	void NormalizaCor()
	{
		rend.color = Color.white;
	}
}
