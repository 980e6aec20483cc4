/*
 * Moves this rig toward the active character every frame and animates m_Camera between a menu pose
 * and a play pose. Start records both poses from the two cameras and runs AnimateCameraDown from
 * menu to play; SetCameraMenuPos runs it back. Update reads Main.instance's active character each
 * frame, and the P key toggles post-processing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake overwrites it.
    /// </summary>
    public static CameraManager instance;

    public PostProcessingBehaviour m_PostProcessing;
	public Camera m_Camera;
	public Camera m_CameraStart;

	public float m_Delay = 0.05f;
	private Vector3 m_CamStartPos;
	private Quaternion m_CamStartRot;
	private Vector3 m_CamEndPos;
	private Quaternion m_CamEndRot;
	public float m_CamAnimDuration = 2f;
	public AnimationCurve m_CamAnimCurve;

	private Vector3 m_PlayPos;

	void Awake()
    {
        instance = this;
	}

    void Start()
    {
		// Pose de jeu: celle de m_Camera; pose de menu: celle de m_CameraStart
		m_CamEndPos = m_Camera.transform.localPosition;
		m_CamEndRot = m_Camera.transform.localRotation;
		m_CamStartPos = m_CameraStart.transform.localPosition;
		m_CamStartRot = m_CameraStart.transform.localRotation;

		StartCoroutine(AnimateCameraDown(m_CamStartPos, m_CamStartRot, m_CamEndPos, m_CamEndRot, m_CamAnimDuration, m_CamAnimCurve));
	}

	public void SetCameraMenuPos()
    {
        // Retour a la pose de menu depuis la pose courante
        StartCoroutine(AnimateCameraDown(m_Camera.transform.localPosition, m_Camera.transform.localRotation, m_CamStartPos, m_CamStartRot, m_CamAnimDuration, m_CamAnimCurve));
    }


	public IEnumerator AnimateCameraDown(Vector3 startPos, Quaternion startRot, Vector3 endPos, Quaternion endRot, float duration, AnimationCurve curve)
	{
		float timer = 0f;
		float p = 0f;
		// p passes 1 on the last frame, so the final pose is the curve's value at p of 1 or
		// slightly above. With duration 2 at 60 frames per second, the loop runs about 120 frames.
		while (p < 1f)
		{
			timer += Time.deltaTime;
			p = timer / duration;
			m_Camera.transform.localPosition = Vector3.Lerp(startPos, endPos, curve.Evaluate(p));
			m_Camera.transform.localRotation = Quaternion.Slerp(startRot, endRot, curve.Evaluate(p));
			yield return null;
		}
	}


	void Update()
	{
		if(Main.instance.m_ActiveCharacter != null)
		{
			Vector3 endPos = Main.instance.m_ActiveCharacter.transform.position;

			float delaySpeed = m_Delay;

			if(Main.instance.m_ActiveCharacter != null)
            {
				delaySpeed = m_Delay * Main.instance.m_ActiveCharacter.m_PlayerSpeed;
			}

			// Follow speed scales with the player's speed. With m_Delay 0.05 and m_PlayerSpeed 4,
			// the rig closes 20 percent of the remaining gap each frame.
			transform.position = Vector3.Lerp(transform.position, endPos, delaySpeed);
		}
        
        if(Input.GetKeyDown(KeyCode.P))
        {
            m_PostProcessing.enabled = !m_PostProcessing.enabled;
        }
	}

}
