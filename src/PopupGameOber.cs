using UnityEngine;
using UnityEngine.UI; 

public class PopupGameOber : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Scene 1 holds the game; RetourMenu loads scene 0, the menu.
	/// </summary>
	public void RestartGame(){
		UnityEngine.SceneManagement.SceneManager.LoadScene (1); // level de jeu
	}

    public void RetourMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0); // menu
    }
}
