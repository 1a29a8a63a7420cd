using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Adds a Button to this object when it starts.
        Button b = this.gameObject.AddComponent<Button>();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
