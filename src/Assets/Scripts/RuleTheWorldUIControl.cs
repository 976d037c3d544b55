using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RuleTheWorldUIControl : MonoBehaviour
{
    public EventSystem eventSystem;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void EventSystemOn()
    {
        eventSystem.enabled = true;
    }

    public void EventSystemOff()
    {
        eventSystem.enabled = false;
    }
}
