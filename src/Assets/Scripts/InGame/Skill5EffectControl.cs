using UnityEngine;

public class Skill5EffectControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Remove()
    {
        Destroy(this.gameObject);
    }
}
