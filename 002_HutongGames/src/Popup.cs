/*
 * Base popup that slides a child object in and out with iTween and switches the game state while
 * it is open. Show plays sounds, lets a subclass prepare through ConfigShow, changes to statePopup
 * and tweens the slide object from its initial to its shown position. Exit tweens it away at a
 * third of that time and hides the panel when the tween completes.
 */
using UnityEngine;
                                                                                                                               
public class Popup : MonoBehaviour {

	[Header("Popup")]
	public ItweenPosition itween;
	public GameObject panel;
	public GameState statePopup;

	void Start()
	{
		DisablePanel ();
	}

	void ItweenMove(GameObject go, Vector3 targetPos, float time, bool isLocal, string callback)
	{
		iTween.MoveTo (go, iTween.Hash ("position", targetPos,
			"time", time,
			"islocal", isLocal,
			"easetype", iTween.EaseType.spring,
			"ignoretimescale", true,
			"oncomplete", callback,
			"oncompletetarget", this.gameObject));
	}
	
	void DisablePanel()
	{
		panel.SetActive(false);
	}

	void EnablePanel()
	{
		panel.SetActive(true);
	}

	public void Show()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_PopupShow);
		iTween.Stop (this.gameObject);
		// ConfigShow runs before the state change, so a subclass can still read the state the
		// popup was opened from.
		this.ConfigShow ();
		TSingleton<Transitions>.Instance.ChangeGameState (statePopup);
		itween.transform.localPosition = itween.initPosition;
		panel.SetActive (true);
		ItweenMove (itween.gameObject, itween.showPosition, itween.time, true, "EnablePanel");
	}

	public void Exit()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_PopupHide);
		iTween.Stop (this.gameObject);
		ItweenMove (itween.gameObject, itween.hidePosition, itween.time/3f, true, "DisablePanel");
	}

	public void EventBtn_Exit()
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_Click);
		ResetExit ();
		Exit ();
	}

	public virtual void ConfigShow()
	{
		
	}

	public virtual void ResetExit()
	{
		
	}
}
