/*
 * Plays the shared button sound when a story item is clicked, then loads the Intro scene or opens
 * a Dialog built from the item's two sort values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryItemControl : MonoBehaviour
{
    private AudioControl audioControl;

    public int it_DialogSort;
    public int it_Sort;
    // Start is called before the first frame update
    void Start()
    {
        // Reuses the Audio instance from an earlier Instantiate, found by its "(Clone)" name, or
        // creates one and calls DontDestory on it.
        GameObject audio = GameObject.Find("Audio(Clone)");

        if (audio == null)
        {
            audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;

            audioControl = audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        } else
        {
            audioControl = audio.GetComponent<AudioControl>();
        }       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClickShow()
    {
        audioControl.PlayButtonClick();

        // Only both values at zero loads Intro; a pair such as 1 and 3 opens a Dialog with skip
        // on.
        if (it_DialogSort == 0 && it_Sort == 0)
        {
            SceneManager.LoadScene("Intro");
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;

            obj.GetComponent<DialogControl>().SetData((DialogControl.DialogSort)it_DialogSort, false, it_Sort, null);
            obj.GetComponent<DialogControl>().setSkip(true);
        }
    }
}
