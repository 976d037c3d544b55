using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuffItemControl : MonoBehaviour {
    public void Remove()
    {
        Destroy(gameObject);
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
