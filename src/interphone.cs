/*
 * On Start, shows this object and restarts its alpha tween from the beginning. OnFadeOut hides it
 * at once, with no fade.
 */
using UnityEngine;

public class interphone : MonoBehaviour {
	private TweenAlpha interphone_ta;

	// Use this for initialization
	void Start () 
	{
		interphone_ta = transform.GetComponent<TweenAlpha>();
        OnFadeIn();
	}

	private void OnFadeIn() 
	{
		gameObject.SetActive(true);
		interphone_ta.enabled = true;
		interphone_ta.ResetToBeginning();
	}
	
	public void OnFadeOut() 
	{
		gameObject.SetActive(false);
	}
}
