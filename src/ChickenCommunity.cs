using UnityEngine;

public class ChickenCommunity : MonoBehaviour {
	
	public ChickenCommunity() {
	}
		
	void Start() {
		OnConnection();
	}
	
	// Update is called once per frame
	void Update() {
		
	}
	
	
	private void OnConnection() {
		
		// Sign-in is requested once at startup; the result is ignored and nothing retries it.
		Social.localUser.Authenticate((bool success) => {
		});
	
		
	}
}
