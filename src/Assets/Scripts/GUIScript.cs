/*
 * Menu handler that resets the cursor to the system default, plays a click before loading the
 * named scene, and can open a web page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIScript : MonoBehaviour
{
	
	private AudioSource aSource;
	
	public AudioClip clickClip;
	
	
	
	void Awake () 
	{
		Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
		aSource = GetComponent<AudioSource>();
	}
	
	public void CarregaCena(string cena)
	{
		aSource.PlayOneShot(clickClip);
		SceneManager.LoadScene(cena);
	}
	
	public void LinkSite()
	{
		Application.OpenURL("http://gamestudio.example/");
	}
}
