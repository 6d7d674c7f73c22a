/*
 * Controls the Bob's Home scene. Awake sets up Dreamland and InputHandler. Start adjusts the
 * layout for iPad, plays the main theme, wires the back button to GoToIntro and starts a timed
 * "bobsHome" tracker event. GoToIntro ends that event, plays the tap sound and calls
 * Dreamland.GoToIntro.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang;

[System.Serializable]
[AddComponentMenu("Dreamland/BobsHome")]
public class BobsHome : MonoBehaviour {

	public virtual void Awake(){
		
		useGUILayout = false;
		
		Dreamland.Init();
		InputHandler.Init();
		
	}
		
	public virtual void Start(){
		
		this.LayoutAdjustments();
		
		SoundFX.Get("MainTheme").Play(1, true);
		
		Button.SetupButton("BtnBack", this.gameObject, "GoToIntro", new BehaviourBounce());
		
		Tracker.LogEvent("bobsHome", true, string.Empty);
		
	}
	
	public virtual IEnumerator GoToIntro(){
		
		Tracker.EndTimedEvent("bobsHome");
		
		SoundFX.Get("Tap").PlayOneShot();
		Dreamland.GoToIntro();

		// All the work happens before returning, and the returned enumerator is empty.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;

	}
	
	void LayoutAdjustments(){
		
		if ( Settings.platform != Platform.IPAD ) return;
		
		Vector3 btnBackPosition = GameObject.Find("BtnBack").transform.position;
		// On iPad this back button moves 50 units left, the opposite way from the achievements
		// screen's 50 units right.
		btnBackPosition.x = GameObject.Find("BtnBack").transform.position.x - 50;
		GameObject.Find("BtnBack").transform.position = btnBackPosition;
		
	}

}
