/*
 * Drives waves, score and popup text. Start begins at level 0; each enemy death reports to
 * ContaMosquitoMortos, and a full wave raises the level, awards a bonus for healthy allies, adds a
 * child every third level and schedules GeraSpawn. Both text labels share one hide deadline that
 * FixedUpdate checks, and MostraRetry shows the end panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	
	//References
	private InimigoSpawnScript iniSpawn;
	private ItemSpawn itmSpawn;
	private AudioSource aSource;
	private PlayerScript ps;
	private EsposaScript es;
	
	private Text playerQualificador;
	private Text playerLabel;
	private Text scoreLabel;
	private Text scoreLabelPainel;
	
	private CameraShake camShaker;
	
	//Varieaveis locais
	private int level;
	private int quantidadeMosquitosEmJogo;
	private int quantidadeMosquitosMortos;
	private int score;
	private float tempoTexto = 2f;
	private float tempo;
	
	//shake
	public float amplitudeShake;
	public float duracaoShake;
	
	//Painel Retry
	public Image painelRetry;
	
	//Audio
	public AudioClip hitClip;
	public AudioClip perdeClip;
	
	
	
	void Awake()
	{
		GameObject _qual = GameObject.Find("PlayerQualificador");
		playerQualificador = _qual.GetComponent<Text>();
		playerQualificador.enabled=false;
		
		GameObject _lab = GameObject.Find("PlayerLabel");
		playerLabel = _lab.GetComponent<Text>();
		playerLabel.enabled=false;
		
		GameObject _score = GameObject.Find("ScoreLabel");
		scoreLabel = _score.GetComponent<Text>();
		
		GameObject _score2 = GameObject.Find("ScoreLabelPainel");
		scoreLabelPainel = _score2.GetComponent<Text>();
		
		
		GameObject _es = GameObject.Find("Esposa");
		es = _es.GetComponent<EsposaScript>();
		
		iniSpawn = GetComponent<InimigoSpawnScript>();
		itmSpawn = GetComponent<ItemSpawn>();
		
		aSource = GetComponent<AudioSource>();
		
		GameObject _obj = GameObject.FindGameObjectWithTag("Player");
		ps = _obj.GetComponent<PlayerScript>();
		
		camShaker = Camera.main.GetComponent<CameraShake>();
		
		painelRetry.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		level = 0;
		GeraSpawn();
	}
	
	void GeraSpawn()
	{
		if(level == 0)
		{
			// Wave size is two at level 0 and level * 2 after that, so levels 0 and 1 both bring
			// two enemies and level 5 brings ten.
			quantidadeMosquitosEmJogo = 2;
		}
		else
		{
			quantidadeMosquitosEmJogo = level * 2;
		}
		
		GameObject[] _rep = GameObject.FindGameObjectsWithTag("Repelente");
		
		// A repellent item has a 30 percent chance per wave, and only when the player is
		// unshielded and no item is already on the field.
		if (!ps.protegido && _rep.Length == 0 && Random.value >= 0.7f)
		{
			itmSpawn.NasceItem();
		}	
		// The kill counter resets before spawning, so kills are compared against this wave's size.
		quantidadeMosquitosMortos = 0;
		
		iniSpawn.NasceMosquito(quantidadeMosquitosEmJogo);
	}

	public void MostraTextoPlayer(string texto)
	{
		playerLabel.text = texto;
		
		playerLabel.enabled = true;
		// Both Mostra methods overwrite the single deadline tempo, so the label shown last decides
		// when both hide, two seconds later.
		tempo = Time.time + tempoTexto;
	}
	
	public void MostraTextoQualificador(string texto, Vector2 pos, float esc)
	{
		playerQualificador.text = texto;
		
		playerQualificador.enabled = true;
		// The label is placed 90 canvas units above the given position.
		playerQualificador.GetComponent<RectTransform>().localPosition = new Vector2(pos.x,pos.y + 90);
		playerQualificador.GetComponent<RectTransform>().localScale = new Vector2(esc,esc);
		tempo = Time.time + tempoTexto;
	}
	
	void OcultaTexto()
	{
		playerLabel.enabled = false;
		playerQualificador.enabled = false;
	}
	
	void FixedUpdate () 
	{
		if(Time.time >= tempo)
		{
			OcultaTexto();
		}
	}
	
	void ContaMembrosSadios()
	{
		int _qtd = 0;
		
		GameObject[] _temp = GameObject.FindGameObjectsWithTag("Aliado");
		foreach(GameObject go in _temp)
		{
			if(!go.GetComponent<AliadoScript>().doente)
			{
				_qtd ++;
			}
		}
		
		if(_qtd > 0)
		{
			// Each healthy ally is worth 1000 points, so three healthy allies give + 3000 and the
			// plural label.
			int _bonus = _qtd*1000;
			
			MostraTextoQualificador("+ "+_bonus,new Vector2(0f,0f),1.5f);
			
			string _p = " ";
			if(_qtd>1)
			{
				_p=" membros sadios";
			} else 
			{
				_p=" membro sadio";
			}
			
			MostraTextoPlayer(_qtd+_p);
			AddScore(_bonus);
		}
	}
	
	void NovoFilho()
	{
		es.NasceFilho();
	}
	
	public void ContaMosquitoMortos()
	{
		camShaker.Shake (amplitudeShake, duracaoShake);
		quantidadeMosquitosMortos++;
		AddScore(100);
		aSource.PlayOneShot(hitClip);
		
		
		if(quantidadeMosquitosMortos == quantidadeMosquitosEmJogo)
		{
			level++;
			Invoke("ContaMembrosSadios",0.5f);
			
			// The listed levels are the multiples of three up to 36. On those levels the child
			// comes at 2 seconds and the next wave at 3.5; on other levels the wave comes at 2.5,
			// after the bonus at 0.5.
			if(level == 3 || level == 6
				|| level == 9|| level == 12
				|| level == 15 || level == 18
				|| level == 21 || level == 24
				|| level == 27|| level == 30
				|| level == 33|| level == 36)
			{
				Invoke("NovoFilho",2f);
				Invoke("GeraSpawn",3.5f);
			}
			else
			{
				Invoke("GeraSpawn",2.5f);
			}
			
		}
	}
	
	public void AddScore(int qtd)
	{
		score += qtd;
		scoreLabel.text = score.ToString();
		scoreLabel.GetComponent<RectTransform>().localScale = new Vector2(1.5f,1.5f);
		// Each call enlarges the score to 1.5 scale and schedules a reset to normal size after 1
		// second.
		Invoke("NormalizaTexto",1f);
	}
	
	void NormalizaTexto()
	{
		scoreLabel.GetComponent<RectTransform>().localScale = new Vector2(1f,1f);
	}
	
	public void MostraRetry()
	{
		aSource.PlayOneShot(perdeClip);
		scoreLabel.enabled=false;
		scoreLabelPainel.text = "Sua pontuacao: " + score.ToString();
		scoreLabelPainel.enabled=true;
		painelRetry.gameObject.SetActive(true);
		Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
		
	}
}
