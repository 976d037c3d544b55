/*
 * Builds a file URL from a fixed local root plus a relative path, and starts a WWW request for it.
 */
using UnityEngine;


public class Storage : MonoBehaviour {
    private string st_OriginPath = "D:/";

	private void Start () {
		
	}
	
	private void Update () {
		
	}

    public WWW getResource(string st_Path)
    {
        string st_ResourcePath = "file://" + st_OriginPath + "/" + st_Path;
        return new WWW(st_ResourcePath);
    }
}
