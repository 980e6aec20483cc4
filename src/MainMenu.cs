using UnityEngine;
using UnityEngine.UI; 

public class MainMenu : MonoBehaviour {
	public Button[] m_menuButtons;
	public GameObject m_Chargement;

	/* SoundFeedBack*/
	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
		// Selecting a button first lets the arrow keys move through the menu.
		m_menuButtons[0].Select ();
		m_Chargement.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyUp (KeyCode.UpArrow) || Input.GetKeyUp (KeyCode.DownArrow)) {
			audioSource.Play ();
		}
	}

	public void Play(){
		m_Chargement.SetActive (true);
		foreach(Button bt in m_menuButtons)
			bt.gameObject.SetActive (false);

		// Scene 1 holds the game, scene 0 the menu.
		UnityEngine.SceneManagement.SceneManager.LoadScene (1); // les levels de jeu
	}

	public void ExitGame(){
		Application.Quit ();
	}
}
