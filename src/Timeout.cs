/*
 * Delays a SendMessage to the receiver's GameObject by time seconds, using a coroutine that the
 * receiver runs. The constructor starts the wait at once, so Set both creates and starts a
 * timeout. Clear does not stop the coroutine; it only ensures nothing is sent when the wait ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Timeout {
	public MonoBehaviour receiver;
	public string callback;
	public float time;
	
	private bool started;
	private Coroutine id;
	
	public Timeout (MonoBehaviour receiver, string callback, float time) {
		this.receiver=receiver;
		this.callback=callback;
		this.time=time;
		Init();
	}
	
	public virtual void Init () {
		started = true;
		receiver.StartCoroutine(Process());
	}
	
	public virtual IEnumerator Process () {
		yield return new WaitForSeconds(time);
		// This flag is checked after the wait, so calling Clear at any time before then cancels
		// the callback.
		if( !started ) yield break;
		receiver.gameObject.SendMessage(callback, null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Clear () {
		started = false;
		receiver = null;
		callback = null;
		time = 0;
	}
	
	public static Timeout Set (MonoBehaviour receiver, string callback, float time) {
		return new Timeout(receiver, callback, time);
	}
	
	public static void Clear (Timeout timeout) {
		if( timeout==null ) return;
		timeout.Clear();
		// This only nulls the parameter; the caller's variable still refers to the cleared
		// timeout.
		timeout = null;
	}
}
