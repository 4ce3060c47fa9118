/*
 * Drives a top-down 2D player. Each physics step turns axis input into Rigidbody2D velocity, aims
 * a weapon pivot at the mouse, flips the body to face the cursor and clamps the position inside
 * the min/max bounds. Holding Fire1 throws a projectile from the pivot and hides the weapon sprite
 * until the cooldown in tempo expires. Touching a Repelente trigger starts a shield on the player
 * and on every Aliado-tagged object, then a chain of Invoke calls blinks the shield and removes
 * it. Morre only acts while unprotected, and hands off to the GameManager found in Awake.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Time.time after which the next shot is allowed and the weapon sprite reappears.
    /// </summary>
    private float tempo;
    private bool viradoDireita;
    
    /// <summary>
    /// True only during the blinking phase that ends the shield.
    /// </summary>
    private bool piscaRepelente;

    public int ammoDois;

    public float velocidade;
    public float velocidadeBala;
    public float velocidadeTiroDois;

    public float maxX;
    public float minX;

    public float maxY;
    public float minY;

    public float delayTiroChinelo;

    public GameObject tiroPrefab;
    public GameObject tiroDoisPrefab;
    public GameObject arma;
    public GameObject armaPHolder;
    public GameObject escudo;

    public Texture2D cursorTexture;
    
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;

    public bool protegido;

    public AudioClip lancaChineloClip;
    public AudioClip pegaEscudo;
    public AudioClip acabaEscudo;
    public AudioClip sprayClip;

    private Rigidbody2D rb2d;
    private Animator anim;
    private AudioSource aSource;

    private Vector3 mousePosition;
    private Vector3 mouseWorldPosition;
    private GameObject[] placeholders;
    private SpriteRenderer armaRenderer;
    private SpriteRenderer rend;
    private SpriteRenderer escudoRend;

    private GameManager manager;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        aSource = GetComponent<AudioSource>();

        // Cached once. Atira picks a random rotation from these when destroi is true.
        placeholders = GameObject.FindGameObjectsWithTag("Placeholder");

        armaRenderer = arma.GetComponent<SpriteRenderer>();
        rend = GetComponent<SpriteRenderer>();
        escudoRend = escudo.GetComponent<SpriteRenderer>();
        escudo.SetActive(false);

        // Find returns null if no object is named Manager, so GetComponent would then throw.
        GameObject go = GameObject.Find("Manager");
        manager = go.GetComponent<GameManager>();
    }

    void Start()
    {
        // Integer division centers the hotspot, so a 32x32 texture gives (16,16).
        hotSpot = new Vector2(cursorTexture.width/2, cursorTexture.height/2);
        
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);        
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "BalaDois")
        {
            Destroy(other.gameObject);
        }
        if(other.tag == "Repelente")
        {
            MostraTextoRepelente();
            PassaRepelente();
            Destroy(other.gameObject);
        }
    
    }

    void MostraTextoRepelente()
    {
        Vector2 offset = new Vector2(0f, 0f);
        string text = "repelente";
        float escala = 1.4f;

        manager.MostraTextoQualificador(text, offset, escala);
        manager.MostraTextoPlayer("protege a familia");
    }

    void PassaRepelente()
    {
        protegido = true;
        escudo.SetActive(true);
        aSource.PlayOneShot(pegaEscudo);

        GameObject[] alvos = GameObject.FindGameObjectsWithTag("Aliado");
        foreach (GameObject alvo in alvos)
        {
            alvo.GetComponent<AliadoScript>().PassaRepelente();
        }

        // The shield stays solid for 4 s, then blinks for 2 s until the second PiscaRepelente call
        // ends it, about 6 s in all.
        Invoke("PiscaRepelente", 4f);
    }

    void PiscaRepelente()
    {
        piscaRepelente = !piscaRepelente;
        if(piscaRepelente) Invoke("PiscaRepelente", 2f);
        else
        {
            protegido = false;
            aSource.PlayOneShot(acabaEscudo);
            escudo.SetActive(false);
        }
    }

    void PiscaSprite(SpriteRenderer spt)
    {
        // Inside each 0.2 s window the sprite is hidden for the first 0.08 s. At fixedTime 1.05
        // the remainder is 0.05, so it is hidden; at 1.15 the remainder is 0.15, so it is shown.
        if(Time.fixedTime % 0.2f < 0.08f) spt.enabled = false;
        else spt.enabled = true;
    }
    
    void FixedUpdate()
    {
        if(piscaRepelente) PiscaSprite(escudoRend);

        // This runs before the fire check, so a shot in the same step hides the weapon again.
        if(!armaRenderer.enabled && Time.time > tempo) armaRenderer.enabled = true;
        
        Move();

        if(Input.GetButton("Fire1") && Time.time > tempo)
        { 
            Atira(tiroDoisPrefab, velocidadeTiroDois, false);
            armaRenderer.enabled = false;
            tempo = Time.time + delayTiroChinelo;
        }
    }
    
    void Move()
    {         
        mousePosition = Input.mousePosition;
        mouseWorldPosition = Camera.main.ScreenToWorldPoint(mousePosition);

        // The rotation looks from the mouse toward the pivot, with forward as up. Keeping only the
        // z euler angle limits it to the 2D plane.
        var desiredRotQ = Quaternion.LookRotation(armaPHolder.transform.position - mouseWorldPosition, Vector3.forward);
        armaPHolder.transform.rotation = desiredRotQ;
        armaPHolder.transform.eulerAngles = new Vector3(0,0,armaPHolder.transform.eulerAngles.z);

        if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");
            anim.SetBool("Andando", true);
            rb2d.velocity = new Vector2(x * velocidade, y * velocidade);
        }
        else
        {
            anim.SetBool("Andando", false);
            rb2d.velocity = new Vector2(0f,0f);
        }

        // viradoDireita stops the 180-degree flip from repeating every step. When the x values are
        // equal, nothing changes.
        if(mouseWorldPosition.x > transform.position.x && !viradoDireita)
        {
            transform.Rotate(0f, 180f, 0f);
            viradoDireita = true;
        }
        if(mouseWorldPosition.x < transform.position.x && viradoDireita)
        {
            transform.Rotate(0f, 180f, 0f);
            viradoDireita = false;
        }

        // Clamping writes the transform directly, and assigning a Vector2 sets z to 0.
        if(transform.position.x > maxX) transform.position = new Vector2(maxX, transform.position.y);
        if(transform.position.x < minX) transform.position = new Vector2(minX, transform.position.y);

        if(transform.position.y > maxY) transform.position = new Vector2(transform.position.x, maxY);
        if(transform.position.y < minY) transform.position = new Vector2(transform.position.x, minY);
    }

    void Atira(GameObject pref, float vel, bool destroi)
    {
        var placQ = armaPHolder.transform.rotation;

        if(destroi)
        {
            // The int overload of Random.Range excludes the maximum, so the index is always in
            // range.
            placQ = placeholders[Random.Range(0,placeholders.Length)].transform.rotation;
            aSource.PlayOneShot(sprayClip);
        }
        else
        {
            aSource.PlayOneShot(lancaChineloClip);
        }
        
        GameObject instance = Instantiate(pref, armaPHolder.transform.position, placQ);
        Rigidbody2D instanceRb = instance.GetComponent<Rigidbody2D>();
        // The push follows the instance's local up, so the chosen rotation sets the flight
        // direction.
        instanceRb.AddForce(instance.transform.up * vel);

        // Projectiles fired with destroi are removed after half a second.
        if(destroi) Destroy(instance, 0.5f);    
    
    }   
    
    public void Morre()
    {
        if(!protegido)
        {
            rend.color = Color.green;
            manager.MostraRetry();
            // Disabling the component stops FixedUpdate, which ends movement, aiming and firing.
            enabled = false;            
        }
    }
}
