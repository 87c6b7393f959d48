// Stand-in for PlayMaker's state machine component: events sent to it are recorded.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public void SendEvent(string eventName)
	{
		Debug.Log("[fsm] " + eventName);
	}
}
