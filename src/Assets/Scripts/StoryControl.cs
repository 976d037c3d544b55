using UnityEngine;

public class StoryControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Finish()
    {
        this.gameObject.SetActive(false);
    }
}
