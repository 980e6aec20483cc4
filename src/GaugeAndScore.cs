/*
 * Drives the in-game HUD. Each frame it copies the kill count from Main into both score texts and
 * fills the gauge from the active character's LifePercent. When asked, it rebuilds one picto per
 * recognized symptom, and on game over it fades the popup in after a delay. It needs Main.instance
 * and its active character in place by its first Update. Once the popup is visible, Space or
 * Return reloads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaugeAndScore : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the HUD through it, and the last instance to wake replaces
    /// any earlier one.
    /// </summary>
    public static GaugeAndScore instance;
    [Header("Jauge")]
    [SerializeField]
	private float m_FillAmount;

	public Image m_Content;
	public Transform gauge;

    [Space]
    [Header("Pictos Symptômes")]
    public Sprite[] m_SymptomesSprites;

	public List<Sprite> m_ActualSymptomSprites = new List<Sprite>();
	public RectTransform m_PanelPictos;
	public GameObject m_PictoPrefab;
	public Image m_actualSymptomPicto;

	public Text m_Score;

	public Text m_PopuPGameOverScore;
	public GameObject m_PopupGameOver;

	public AnimationCurve scaleCurve;
    public AnimationCurve alphaCurve;

    private void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        m_PopupGameOver.SetActive(false);
		ResetSymptomPictos();
	}

	void Update()
	{
		// Update du score
		m_Score.text = Main.instance.m_TotalKills.ToString();

		m_PopuPGameOverScore.text = Main.instance.m_TotalKills.ToString() + " contaminations".ToUpper();

		// Update de la jauge
		m_Content.fillAmount = 1 - Main.instance.m_ActiveCharacter.LifePercent;

		// The popup only turns active after the coroutine's 1.5 s wait, so keys pressed during
		// that wait do nothing.
		if(m_PopupGameOver.activeInHierarchy)
		{
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)){
				// On frappe sur une touche afer la fin de partie
				UnityEngine.SceneManagement.SceneManager.LoadScene(1); // les levels de jeu
			}
		}
	}

	// Reset des Pictos de Symptomes
	void ResetSymptomPictos()
	{
		// On recupère tous les enfants du panel de pictos
		RectTransform[] pictosRT = this.m_PanelPictos.transform.GetComponentsInChildren<RectTransform>();

		for (int i = 0; i < pictosRT.Length; i++)
		{
			// GetComponentsInChildren also returns the panel's own RectTransform, which must be
			// skipped or the panel itself would be destroyed.
			if(pictosRT[i] != m_PanelPictos)
			{
				// Destroy takes effect at the end of the frame, so during a refresh the old pictos
				// still exist alongside the new ones.
				Destroy(pictosRT[i].gameObject);
			}
		}
	}

	// Affichage des bon pictos en fonction des symptomes actifs
	public void RefreshSymptomPictos()
	{
		// First reset d'abord!
		ResetSymptomPictos();

		foreach (var symptom in Main.instance.m_ActiveCharacter.m_Symptoms)
		{
			// Matching uses the symptom GameObject's name, so an object whose name matches none of
			// the cases gets no picto.
			string symptomClassName = symptom.name;

			Sprite spriteToInstaniate = null; // le sprite du picto

			switch(symptomClassName)
			{
				case "SymptomCouleur":
				{
					spriteToInstaniate = m_SymptomesSprites[0];
					break;
				}

				case "SymptomToux":
				{
					spriteToInstaniate = m_SymptomesSprites[1];
					break;
				}

				case "SymptomFolie":
				{
					spriteToInstaniate = m_SymptomesSprites[2];
					break;
				}

				case "SymptomHallucination":
				{
					spriteToInstaniate = m_SymptomesSprites[3];
					break;
				}
				case "SymptomPustule":
				{
					spriteToInstaniate = m_SymptomesSprites[4];
					break;
				}
				case "SymptomVomi":
				{
					spriteToInstaniate = m_SymptomesSprites[5];
					break;
				}				
			}

			if(spriteToInstaniate != null)
			{
				GameObject pictoGameObject = Instantiate(m_PictoPrefab);
				pictoGameObject.transform.SetParent(m_PanelPictos);
				// Setting the parent can change the local scale under a scaled canvas, so it is
				// set back to one.
				pictoGameObject.transform.localScale = Vector3.one;

				Image pictoImage = pictoGameObject.GetComponent<Image>();
				pictoImage.sprite = spriteToInstaniate;
			}
		}
	}

	// Affichage du PopupGameOver
	public void ShowGameOver()
	{
		// The camera moves at once, while the popup waits 1.5 s inside the coroutine.
		StartCoroutine(ShowGameOverCoroutine());

		// Move de la camera aussi
		CameraManager.instance.SetCameraMenuPos();
	}

	// Co-routine de Popup GameOver
	public IEnumerator ShowGameOverCoroutine()
	{
		yield return new WaitForSeconds(1.5f);

		float timer = 0;
		m_PopupGameOver.gameObject.SetActive(true);

		while(timer < 1)
		{
			// At 1.5 per second the timer reaches 1 in about 0.67 s; clamping makes the last frame
			// evaluate both curves exactly at 1.
			timer += Time.deltaTime * 1.5f;
            if(timer > 1f)
            {
                timer = 1f;
            }

			// The popup object must carry a CanvasGroup, since both alpha and scale are driven
			// through it.
			CanvasGroup cv = m_PopupGameOver.GetComponent<CanvasGroup>();
			cv.alpha = alphaCurve.Evaluate(timer);

			cv.transform.localScale = Vector3.one * scaleCurve.Evaluate(timer);

			yield return null;
		}

	}
}
