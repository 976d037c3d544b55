using UnityEngine;
using Newtonsoft.Json.Linq;

// rank item control class //
public class RankItemControl : MonoBehaviour {

	// show variable //

	public GameObject go_Showing;
	public UnityEngine.UI.Text tx_Name;
	public UnityEngine.UI.Text tx_Fame;

	// helper class //

	WWWHelper wwwHelper;

	// json object data //

	JObject jo_RankData;

	SaveData saveData;
	AudioControl audioControl;

	// function //

	// Use this for initialization
	void Start () {
		GameObject audio = GameObject.Find("Audio(Clone)");

		// don't find Audio(Clone) Object //
		if(audio == null) {
			audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
			audioControl = audio.GetComponent<AudioControl>();
			audioControl.DontDestory();
		} else {
			audioControl = audio.GetComponent<AudioControl>();
		}

		wwwHelper = WWWHelper.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// data app & showing button setting //

	public void setData(JObject jo_RankData, int it_Sort)
	{
		this.jo_RankData = jo_RankData;
		if( SaveData.Instance().getUserData().it_UserIdx == (int)jo_RankData["it_UserIdx"] ) {   
			go_Showing.SetActive( false );
		}
		tx_Name.text = jo_RankData["st_UserDevilkingName"].ToString();

		tx_Fame.text = "마왕 명성 " + (int)jo_RankData["it_UserDevilkingFame"];
	}

	// player info visit button //

	public void OnClickShowing()
	{	
		audioControl.PlayButtonClick();

		WWWForm form = new WWWForm();
		form.AddField("it_UserIdx",  jo_RankData["it_UserIdx"] + "" );
		wwwHelper.post("FriendData", null, true, form);
	}
}
