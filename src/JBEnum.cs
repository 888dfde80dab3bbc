using UnityEngine;

public class JBEnum : MonoBehaviour {

    // enum
    public static readonly string[] weaponName = 
    {
        "nil", "sword", "knife", "axe", "dagger", "bow"
    };

	#region ----- Unity
	
	// Use this for initialization
	void Start () {
	    
	}
	// Update is called once per frame
	void Update () {
	    
	}
	
	#endregion
}
