/*
 * Fills one friend-ranking row from a JSON record: setData writes the name, hides go_Showing on
 * the local user's own row, and shows the score or a growth percentage.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class RankFriendItem : MonoBehaviour 
{
	public GameObject go_Showing;
	public UnityEngine.UI.Text tx_Name;
	public UnityEngine.UI.Text tx_Grow;

	WWWHelper wwwHelper;

	JObject jo_RankData;

	SaveData saveData;

	// Use this for initialization
	void Start () {
		wwwHelper = WWWHelper.Instance;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void setData(JObject jo_RankData, int it_Sort)
	{
		this.jo_RankData = jo_RankData;
		if( SaveData.Instance().getUserData().it_UserIdx == (int)jo_RankData["it_UserIdx"] ) {  
			go_Showing.SetActive( false );
		}
		tx_Name.text = jo_RankData["st_UserDevilkingName"].ToString();

		// A sort of 0 shows the raw score; any other value shows growth.
		if( it_Sort == 0 ) {
			tx_Grow.text = jo_RankData["it_UserDevilScore"].ToString();
		} else {
			// The fraction is scaled to a percent with one decimal, so 0.1234 becomes "12.3%".
			tx_Grow.text = string.Format ("{0:f1}", ((double)jo_RankData["fl_UserGrow"]) * 100f) + "%";
		}
	}
}
