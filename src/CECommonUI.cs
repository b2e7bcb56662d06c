/*
 * Shows and hides a panel over a half-transparent black overlay. It sequences an overlay fade with
 * CEAnimationManager slides and reports each stage to triggerActions as one of four string events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class CECommonUI : MonoBehaviour {

	public Image blackoverlay;
	public Transform mainUIRoot;

	public static string BEFORE_SHOW = "BEFORE_SHOW";
	public static string AFTER_SHOW = "AFTER_SHOW";
	public static string BEFORE_HIDE = "BEFORE_HIDE";
	public static string AFTER_HIDE = "AFTER_HIDE";

	public Action<CECommonUI, string> triggerActions;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show()
	{
		gameObject.SetActive (true);
		StartCoroutine (IEShow ());
	}
	public void Hide()
	{
		StartCoroutine (IEHide ());
	}

	/// <summary>
	/// The overlay starts fading to 0.5 alpha and the panel slides in 0.3 seconds later; AFTER_SHOW
	/// fires as soon as the slide starts, not when it ends.
	/// </summary>
	public IEnumerator IEShow(){
		TriggerEvent (BEFORE_SHOW);
		mainUIRoot.gameObject.SetActive (false);
		Color c = blackoverlay.color;
		c.a = 0f;
		blackoverlay.color = c;
		blackoverlay.DOFade (0.5f, 0.5f);
		yield return new WaitForSeconds (0.3f);
		mainUIRoot.gameObject.SetActive (true);
		CEAnimationManager.Instance.MoveInUI (mainUIRoot);
		TriggerEvent (AFTER_SHOW);
	}
	/// <summary>
	/// The object is deactivated 0.8 seconds after hiding begins, and AFTER_HIDE is raised only
	/// after that.
	/// </summary>
	public IEnumerator IEHide(){
		TriggerEvent (BEFORE_HIDE);
		CEAnimationManager.Instance.MoveOutUI (mainUIRoot);
		yield return new WaitForSeconds (0.3f);
		blackoverlay.DOFade (0f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		gameObject.SetActive (false);
		TriggerEvent (AFTER_HIDE);
	}

	public void TriggerEvent(string eve){
		if (triggerActions != null) {
			triggerActions (this,eve);
		}
	}

	public void BackButtonTapped()
	{
		Hide ();
	}
}
