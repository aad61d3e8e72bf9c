/*
 * Hides the feedback object at start; DisplayFeedback shows it and grows it to 1.1 scale over one
 * second, then Deactivate shrinks it to zero, after a 1.5 second wait for FreeCoins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FeedbackControls : MonoBehaviour {

	//DECLARE//
	public enum feedbackTypes {Ring, FreeCoins};
	public feedbackTypes feedbackType;

	//IMPLEMENT//
	private void Start () {
		this.gameObject.SetActive(false);
	}

	public IEnumerator DisplayFeedback() {
		this.gameObject.SetActive(true);
		// iTween calls Deactivate by name on this object when done; ignoretimescale keeps it
		// animating at zero time scale.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 1, "oncomplete", "Deactivate", "oncompletetarget", this.gameObject, "ignoretimescale", true));  
		yield return null;
	}

	private void Deactivate() {
		float delay;
		if (this.feedbackType == feedbackTypes.FreeCoins) delay = 1.5f; else delay = 0.0f;
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 1, "delay", delay));  
	}
}
