using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class SplashScript : MonoBehaviour {
 
    /// <summary>
    /// Each logo goes through FadeIn, then Show, then FadeOut, then Finish. After the last logo it
    /// goes to ChangeScene.
    /// </summary>
    public enum eIntroState {
        None  ,
        FadeIn,
        Show  ,
        FadeOut,
        Finish,
        ChangeScene,
    }
 
    public float fadeInTime     =  1.0f;
    public float showTime       =  2.5f;
    public float fadeOutTime    =  1.0f;
 
    public Image      Background;
    public Image      Logo;
 
    public eIntroState IntroState;
    public string LevelToLoad     = string.Empty;
    public int  StartIndex        = 0;
 
    private int  actualIndex      = 0;
    public Sprite[] Logos;
 
    private float showTimer       =  0;

    private AudioSource aSource;
    public AudioClip temaClip;
 
    void Awake()
    {
        aSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () 
    {
        Invoke("TocaTema", 4.3f);

        Background.gameObject.SetActive(false);
        // With no logos, or with the state left at None, the scene loads at once.
        if (Logos.Length == 0 || IntroState == eIntroState.None) 
        {
            SwitchScene();
            return;
        }
 
        // StartIndex must be a valid index into Logos.
        Logo.sprite = Logos[StartIndex];
        actualIndex = StartIndex;
        Background.gameObject.SetActive(true);
        var tempColor = Logo.color;
        // The logo starts fully transparent for the first fade in.
        tempColor.a = 0;
        Logo.color = tempColor;    
    }

    void TocaTema()
    {
        aSource.PlayOneShot(temaClip);
    }
 
    void StartIntro()
    {             
        IntroState = eIntroState.FadeIn;
    }
 
    // Update is called once per frame
    void Update () 
    {
        Color tempColor = Logo.color;

        switch(IntroState)
        {
            case eIntroState.None:
            break;
            case eIntroState.FadeIn:
            // Alpha rises by 1/fadeInTime each second, so with fadeInTime 1 the fade in takes
            // about 1 s.
            tempColor.a += (1.0f / fadeInTime) *Time.deltaTime;
            if (tempColor.a > 1.0f)
            {
                tempColor.a = 1;
                IntroState  = eIntroState.Show;
                showTimer   = showTime;
            }
            break;
            case eIntroState.Show:
            showTimer -= Time.deltaTime;
            if (showTimer <= 0.0f)
            {
                IntroState = eIntroState.FadeOut;
            }
            break;
            case eIntroState.FadeOut:
            tempColor.a -= (1.0f/fadeOutTime) * Time.deltaTime;
            if (tempColor.a <= 0.0f)
            {
                tempColor.a = 0.0f;
                IntroState = eIntroState.Finish;
            }
            break;
            case eIntroState.Finish:
 
            // Moves on to the next logo and repeats the full fade cycle.
            if (actualIndex < Logos.Length - 1)
            {
                ++actualIndex;
                Logo.sprite = Logos[actualIndex];
                IntroState = eIntroState.FadeIn;  
                
            }
            else
            {
                IntroState = eIntroState.ChangeScene;
            }
 
            break;
            case eIntroState.ChangeScene:
            Invoke("SwitchScene", 0.5f);
            // Setting None right away means the scene switch is scheduled only once.
            IntroState = eIntroState.None;
            break;
        }
 
        Logo.color = tempColor;            
    }
 
    void SwitchScene()
    {
        SceneManager.LoadScene("intro");
    }
}
