using UnityEngine;
using T;

/// <summary>
/// Test behaviour that logs a message key on start and a fixed string when its click handler is
/// invoked.
/// </summary>
public class testtest : MonoBehaviour {

	public Message m ;
	// Use this for initialization
	void Start () {
		// Reads a static member of Message from namespace T rather than the serialized field m.
		Debug.Log(Message.Test);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Public so it can be bound as a UI button click target in the inspector.
	/// </summary>
	public void onClick() {
		Debug.Log("jaja");
	}
}
