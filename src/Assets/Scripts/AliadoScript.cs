/*
 * Drives a family member that follows a placeholder object until it is hit, then wanders. Awake
 * builds a grid of slot positions from qtdX, qtdY and the start offsets. While healthy,
 * FixedUpdate steers the agent toward the placeholder and turns the sprite to face it. Morre,
 * called by enemies on contact, marks the ally sick unless a shield from PassaRepelente is active;
 * after that, SetaDestino sends it to random slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class AliadoScript : MonoBehaviour {
	
	//References
	private NavMeshAgent2D nav;
	private AudioSource aSource;
	private GameObject familiaPHolder;
	private GameObject escudoCache;
	private SpriteRenderer rend;
	private SpriteRenderer escudoRend;
	
	//Variáveis locais
	private bool viradoDireita;
	private bool piscaRepelente;
	private bool protegido;
	
	//Area onde pode ir
	public int qtdX;
	public int qtdY;
	public float inicioX;
	public float inicioY;
	
	//Flag de doente
	public bool doente;
	
	//Objetos auxiliares
	public GameObject escudo;
	
	//Audio
	public AudioClip[] ouchClips;
	public AudioClip pegaEscudo;
	public AudioClip acabaEscudo;
	
	//Array de slots
	private List<Vector3> slots = new List<Vector3>();
	
	//arrays auxiliares para geracao de slots
	private List<float> posX = new List<float>();
	private List<float> posY = new List<float>();
	
	void Awake()
	{
		nav = GetComponent<NavMeshAgent2D>();
		aSource = GetComponent<AudioSource>();
		familiaPHolder = GameObject.Find("FamiliaPlaceHolder");
		rend = GetComponent<SpriteRenderer>();
		escudoRend = escudo.GetComponent<SpriteRenderer>();
		escudo.SetActive(false);
		
		// Slots are one world unit apart, for example qtdX 3, qtdY 2 and start (0,0) give six
		// slots from (0,0) to (2,1); a zero count leaves the list empty.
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
	
	
	void OnCollisionEnter2D (Collision2D col)
	{
		if(col.gameObject.tag == "BalaDois" || col.gameObject.tag == "Inimigo")
		{
			aSource.PlayOneShot(ouchClips[Random.Range(0,ouchClips.Length)]);
		}
	}
	
	void FixedUpdate () 
	{
		if(!doente)
		{
			float distanciaX; 
			float distanciaY; 
			
			distanciaX = transform.position.x - familiaPHolder.transform.position.x;
			
			distanciaY = transform.position.y - familiaPHolder.transform.position.y;
			
			
			// A new destination is set only when the ally is more than one unit from the
			// placeholder on either axis, so it stays put inside a 2 by 2 box around it.
			if(distanciaX > 1 || distanciaX < -1 || distanciaY > 1 || distanciaY <-1)
			{
				nav.destination = new Vector2(familiaPHolder.transform.position.x,familiaPHolder.transform.position.y);
			}
			
			// viradoDireita holds the current facing, so the 180 degree turn happens once per
			// change of side rather than on every step.
			if(familiaPHolder.transform.position.x > transform.position.x && !viradoDireita)
			{
				transform.Rotate(0,180,0);
				viradoDireita = true;
			}
			
			if(familiaPHolder.transform.position.x < transform.position.x && viradoDireita)
			{
				transform.Rotate(0,180,0);
				viradoDireita = false;
			}
		}
		
		
		if(piscaRepelente)
		{
			PiscaSprite(escudoRend);
		}
	}
	
	public void Morre()
	{
		if(!protegido)
		{
			// The first call turns the sprite red and sets doente; NormalizaCor turns it white at
			// 1 second, and the delayed second call finds doente true and turns it green at 1.3
			// seconds.
			EfeitoHit();
			Invoke("EfeitoHit",1.3f);
		}
	}
	
	void EfeitoHit()
	{
		if(!doente)
		{
			rend.color = Color.red;
			Invoke("NormalizaCor",1f);
			doente = true;
			// Once sick, the ally picks a random slot after 1 second and again every 8 seconds.
			InvokeRepeating("SetaDestino",1f,8f);
		}
		else
		{
			rend.color = Color.green;
		}
	}
	
	void NormalizaCor()
	{
		rend.color = Color.white;
	}
	
	void SetaDestino()
	{
			nav.SetDestination(slots[Random.Range(0,slots.Count)]);
	}
	
	public void PassaRepelente()
	{
		protegido = true;
		escudo.SetActive(true);
		aSource.PlayOneShot(pegaEscudo);
		// The shield stays solid for 4 seconds, then PiscaRepelente flashes it for 2 more seconds
		// before protection ends.
		Invoke("PiscaRepelente",4);
	}
	
	void PiscaRepelente()
	{
		// The flag toggles: the first call turns blinking on and schedules itself again, and the
		// second turns it off and removes the shield.
		piscaRepelente = !piscaRepelente;
			
		if(!piscaRepelente)
		{
			protegido = false;
			escudo.SetActive(false);
			aSource.PlayOneShot(acabaEscudo);
		}
		else
		{
			Invoke("PiscaRepelente",2);
		}
	}
	
	void PiscaSprite(SpriteRenderer spt)
	{
		// Over a 0.2 second cycle, the sprite is hidden for the first 0.08 seconds of each cycle,
		// which makes it flash.
		if(Time.fixedTime % 0.2f < 0.08f){
			spt.enabled= false;
		}
		else {
			spt.enabled=true;
		}
		
	}
}
