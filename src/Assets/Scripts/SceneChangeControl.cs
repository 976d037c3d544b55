using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeControl : MonoBehaviour
{
    string st_SceneName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setScene(string st_SceneName)
    {
        this.st_SceneName = st_SceneName;
    }

    public void Animate(string st_Trigger)
    {
        this.GetComponent<Animator>().SetTrigger(st_Trigger);
    }

    public void Move()
    {
        SceneManager.LoadScene(st_SceneName);
    }
}
