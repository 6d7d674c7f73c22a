using UnityEngine;

public class GOTools{
	/// <summary>
	/// A null or empty receiver or message is ignored. Missing handlers raise no error.
	/// </summary>
	static public void Send(GameObject receiver, string msg, object param=null){
		if((receiver == null || msg == null) || msg == string.Empty) return;
		receiver.SendMessage(msg, param, SendMessageOptions.DontRequireReceiver);
	}
}
