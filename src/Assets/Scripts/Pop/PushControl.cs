/*
 * Shows a push-notice popup. setData parents it under a given transform and fills its texts and
 * buttons according to a numeric sort code. Action and close button clicks play a click sound, run
 * whichever callback was registered through setOnClickAction or setOnClickClose, and then fire the
 * popup animator's "Finish" trigger. The audio controller is found or created in Awake, so setData
 * and both click handlers depend on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System;

public class PushControl : MonoBehaviour {
	// variable //

	public GameObject gl_Flower;

	public Animator am_Popup; 
	
	public Text tx_PushTitle;
	public Text tx_PushMessage;
	public Text tx_PushMessage2;
	public Text tx_PushSale;
	public Text tx_PushBuff;
	public Text tx_Action;
	public Text tx_PushTime;
	public Transform tf_PushItem;

	public Button bt_Action;
	public Button bt_Close;

	public Action OnActionClick;
	public Action OnCloseClick;

	private AudioControl audioControl;

	/// <summary>
	/// Item-icon prefab, loaded only when setData handles sort 1 and then instantiated once per
	/// listed item.
	/// </summary>
	private UnityEngine.Object oj_PushItem2;

	// function //

	void Awake () {
		// Reuses an audio object already in the scene, found by its exact clone name, and
		// otherwise instantiates the Audio prefab from Resources.
		GameObject go_Audio = GameObject.Find("Audio(Clone)");
		
		// don't find Audio(Clone) Object //
		if(go_Audio == null) {
			go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
			audioControl = go_Audio.GetComponent<AudioControl>();
		} else {
			audioControl = go_Audio.GetComponent<AudioControl>();
		}
	}

	void Update () {
		
	}

	// notice off //

	public void Close () {
		// Destroys the whole popup; the click handlers only set the animator trigger and never
		// call this themselves.
		Destroy(gameObject);
	}

	public void setOnClickAction(Action action) {
		// Clearing before adding leaves only the most recent callback registered, so repeated
		// calls do not stack handlers.
		OnActionClick = null;
		OnActionClick += action;
	}

	public void setOnClickClose(Action close) {
		OnCloseClick = null;
		OnCloseClick += close;
	}

	public void OnClickAction () {
		audioControl.PlayButtonClick();
		
		if( OnActionClick!= null ) {
			OnActionClick();
		}

		// The trigger fires whether or not a callback was registered.
		am_Popup.SetTrigger("Finish");
	}

	public void OnClickClose () {
		audioControl.PlayButtonClick();
		
		if( OnCloseClick!= null ) {
			OnCloseClick();
		}

		am_Popup.SetTrigger("Finish");
	}

	// data set //

	public void setData(Transform tf_Parent, int it_PushSort, string st_PushTitle, string st_PushMessage, string st_PushSubSort, string st_PushSubCount, string st_PushStartTime, string st_PushFinishTime) {
		// Sort -1 and sorts 0 through 4 each select a layout; any other value sets only the title
		// and placement. Elements that a branch does not switch on or off keep their prefab state.
		audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
		
		transform.SetParent(tf_Parent);
		// Zero offsets stretch the popup to fill its new parent's rect.
		GetComponent<RectTransform> ().offsetMin = new Vector2(0,0);
		GetComponent<RectTransform> ().offsetMax = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = new Vector3(0,0,0);
		transform.localRotation = Quaternion.identity;

		tx_PushTitle.text = st_PushTitle;

		// user push no sales //
		if(it_PushSort == -1) {
			tx_PushMessage.gameObject.SetActive(true);
			tx_PushMessage.text = st_PushMessage;
			tx_Action.text = "친구 창으로 이동";

			bt_Close.gameObject.SetActive(true);
		} else {
			// Both dates are parsed for every sort except -1, including sort 0, which never
			// displays them.
			DateTime dt_PushStartTime = Util.getParsedDate(st_PushStartTime);
			DateTime dt_PushFinishTime = Util.getParsedDate(st_PushFinishTime);

			// door push no sales //
			if(it_PushSort == 0) {
				tx_PushMessage.gameObject.SetActive(true);
				tx_PushMessage.text = st_PushMessage;
				tx_Action.text = "확인";

				bt_Close.gameObject.SetActive(false);
			}
			// item push //
			else if(it_PushSort == 1) {
				gl_Flower.SetActive( true );

				tx_PushMessage2.gameObject.SetActive(true);
				tx_PushMessage2.text = st_PushMessage;

				tf_PushItem.gameObject.SetActive(true);

				oj_PushItem2 = Resources.Load("Prefabs/UIs/PushItem2");

				// The sort and count lists are read in parallel by index, so the count list needs
				// at least as many entries as the sort list.
				string[] st_PushSubSortList = st_PushSubSort.Split(new char[] { ',' });
				string[] st_PushSubCountList = st_PushSubCount.Split(new char[] { ',' });
				for(int i = 0; i < st_PushSubSortList.Length; i++) {
					GameObject pushItem = Instantiate(oj_PushItem2) as GameObject;
					pushItem.transform.SetParent(tf_PushItem);
					pushItem.transform.localScale = new Vector3(1,1,1);
					// Spaces icons 120 apart and centres the row. With three items, i = 0, 1 and 2
					// give x = -120, 0 and 120.
					pushItem.GetComponent<RectTransform>().anchoredPosition = new Vector2( i * 120 - (st_PushSubSortList.Length - 1) * 60, 0 );
					// Every entry must be an integer; int.Parse throws on anything else.
					int it_ItemSort = int.Parse( st_PushSubSortList[i] );
					pushItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;
					
					if( it_ItemSort == 0 ) {	// asset item //
						// Only the asset item parses its count, as a long, and formats it with
						// Util.getUnitNumber; the other item kinds show the count string as it
						// stands.
						pushItem.transform.GetChild(0).GetComponent<Text>().text = "재산\r\n" + Util.getUnitNumber(long.Parse(st_PushSubCountList[i])) + " 만원";
					} else if( it_ItemSort == 1 ) {
						pushItem.transform.GetChild(0).GetComponent<Text>().text = "마계석\r\n" + st_PushSubCountList[i] + " 개";
					} else if( it_ItemSort == 2 ) {
						pushItem.transform.GetChild(0).GetComponent<Text>().text = "스킨 조각\r\n" + st_PushSubCountList[i] + " 개";
					} else if( it_ItemSort == 3 ) {
						pushItem.transform.GetChild(0).GetComponent<Text>().text = "경쟁전 티켓\r\n" + st_PushSubCountList[i] + " 개";
					} else if( it_ItemSort >= 10 ) {
						// Codes of 10 and above map to a shop sort by their last digit, so 13
						// becomes ShopSort 3.
						pushItem.transform.GetChild(0).GetComponent<Text>().text = Params.getShopName((Params.ShopSort)(it_ItemSort %	10)) + "\r\n" + st_PushSubCountList[i] + " 개";
					}
				}

				tx_PushTime.gameObject.SetActive(true);
				tx_PushTime.text = dt_PushStartTime.ToString("MM/dd HH:mm") + "부터 " + dt_PushFinishTime.ToString("MM/dd HH:mm") + "까지";
				tx_Action.text = "아이템 받으러 이동";

				bt_Close.gameObject.SetActive(true);
			}
			// shop sale //
			else if(it_PushSort == 2) {
				tx_PushMessage2.gameObject.SetActive(true);
				tx_PushMessage2.text = st_PushMessage;

				tx_PushSale.gameObject.SetActive(true);

				string st_Sale = string.Empty;

				string[] st_PushSubSortList = st_PushSubSort.Split(new char[] { ',' });
				string[] st_PushSubCountList = st_PushSubCount.Split(new char[] { ',' });
				for(int i = 0; i < st_PushSubSortList.Length; i++) {
					// Adds a separator before every entry after the first, building text such as
					// "A 10%, B 20%".
					if(i != 0) { st_Sale += ", "; }

					st_Sale += Params.getShopName((Params.ShopSort)int.Parse(st_PushSubSortList[i]));
					st_Sale += " " + st_PushSubCountList[i] + "%";
				}

				tx_PushSale.text = st_Sale;

				tx_PushTime.gameObject.SetActive(true);
				tx_PushTime.text = dt_PushStartTime.ToString("MM/dd HH:mm") + "부터 " + dt_PushFinishTime.ToString("MM/dd HH:mm") + "까지";
				tx_Action.text = "게임 다시 시작";

				bt_Action.gameObject.SetActive(true);
				bt_Close.gameObject.SetActive(true);
			}
			// exchange sale //
			else if(it_PushSort == 3) {
				tx_PushMessage2.gameObject.SetActive(true);
				tx_PushMessage2.text = st_PushMessage;

				tx_PushSale.gameObject.SetActive(true);

				string st_Sale = string.Empty;

				string[] st_PushSubSortList = st_PushSubSort.Split(new char[] { ',' });
				string[] st_PushSubCountList = st_PushSubCount.Split(new char[] { ',' });
				for(int i = 0; i < st_PushSubSortList.Length; i++) {
					if(i != 0) { st_Sale += ", "; }

					// Exchange names come from SaveData rather than from Params, which supplies
					// the names in the shop sale branch.
					st_Sale += SaveData.Instance().getDataExchange((Params.Exchange)int.Parse(st_PushSubSortList[i]));
					st_Sale += " " + st_PushSubCountList[i] + "%";
				}

				tx_PushSale.text = st_Sale;

				tx_PushTime.gameObject.SetActive(true);
				tx_PushTime.text = dt_PushStartTime.ToString("MM/dd HH:mm") + "부터 " + dt_PushFinishTime.ToString("MM/dd HH:mm") + "까지";
				tx_Action.text = "게임 재시작";

				bt_Action.gameObject.SetActive(true);
				bt_Close.gameObject.SetActive(true);
			} else if( it_PushSort == 4 ) {	// buff up //
				tx_PushMessage2.gameObject.SetActive(true);
				tx_PushMessage2.text = st_PushMessage;

				tx_PushBuff.gameObject.SetActive(true);

				tx_Action.text = "확인";

				bt_Close.gameObject.SetActive(false);

				// These are exact string comparisons on a single code, so a comma-separated list
				// or any other value leaves the buff text at its prefab content.
				if( st_PushSubSort == "0" ) {	// work buff up //
					tx_PushBuff.text = "회사 출근 버프 " + st_PushSubCount + "%";
				}

				if( st_PushSubSort == "1" ) {	// conquest buff up //
					tx_PushBuff.text = "세계 정복 버프 " + st_PushSubCount + "%";
				}

				if( st_PushSubSort == "2" ) {	// conqueror buff up //
					tx_PushBuff.text = "정복자 버프 " + st_PushSubCount + "%";
				}

				tx_PushTime.gameObject.SetActive(true);
				tx_PushTime.text = dt_PushStartTime.ToString("MM/dd HH:mm") + "부터 " + dt_PushFinishTime.ToString("MM/dd HH:mm") + "까지";

				// Buff notices show the action button and hide the close button, leaving a single
				// way to dismiss the popup.
				bt_Action.gameObject.SetActive(true);
			}
		}
	}
}
