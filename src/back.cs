/*
 * Exposes close, which quits the running application.
 */
using UnityEngine;

public class back : MonoBehaviour {

	void Start () {
	
	}
	
	public void close(){
		
		Application.Quit();
		
	}
}
