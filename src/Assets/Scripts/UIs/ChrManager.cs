/*
 * Runs the character screen's skin browser, skin purchases, buffs and reinforcement results for a
 * partial MonoBehaviour whose current selection is held in it_ChrIdx and it_SkinIdx. An it_ChrIdx
 * of -1 is the devil king, and every other value is cast to Params.ChrSort. SkinState reads
 * saveData to decide which of the select, skin-piece and devil-gold buttons show, what they say
 * and whether they respond, and it also sets the left and right arrows. The click handlers either
 * open a PopupControl prefab whose confirm action posts a WWWForm through wwwHelper, or they
 * change scene. Server replies come in as JObjects to the coroutines, which play animator triggers
 * and sounds on fixed waits, write the returned values into saveData, and then rebuild the panels
 * through SetChrData and the weapon setters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

public partial class ChrManager : MonoBehaviour
{
    #region Method region
    /// <summary>
    /// Refreshes the preview and the buttons for the current it_ChrIdx and it_SkinIdx pair, so it
    /// needs calling after either index changes. The hint text is hidden and both images are reset
    /// to white first, because the easter-egg branch below tints them black and nothing else undoes
    /// that.
    /// </summary>
    void SkinState()
    {
        tx_SkinHint.gameObject.SetActive(false);

        im_ChrNow.sprite = Resources.Load(Params.getSkinPath(it_ChrIdx, it_SkinIdx), typeof(Sprite)) as Sprite;
        im_ChrNow.color = Color.white;
        tx_SkinName.text = Params.getSkinName(it_ChrIdx, it_SkinIdx);
        // The animator gets the value from Params.getSkinIdx rather than it_SkinIdx itself, so the
        // animation index can differ from the list position.
        am_InGameChr.SetInteger("it_ChrSkin", Params.getSkinIdx(it_ChrIdx, it_SkinIdx));
        am_InGameChr.GetComponent<Image>().color = Color.white;

        if(it_ChrIdx == -1)
        {
            //마왕
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                // The select button is made interactable here because the ranked branch below can
                // leave it disabled, and that state carries over from earlier calls.
                bt_SkinSelect.interactable = true;
                if (saveData.isExistSkin(-1, it_SkinIdx))
                {
                    bt_SkinSelect.gameObject.SetActive(true);
                    bt_SkinPieceBuy.gameObject.SetActive(false);
                    bt_DevilGoldBuy.gameObject.SetActive(false);
                    bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "스킨 선택";
                }
                else if (it_SkinIdx == 11)
                {
                    //업적 홀더들
                    bt_SkinSelect.gameObject.SetActive(true);
                    bt_SkinPieceBuy.gameObject.SetActive(false);
                    bt_DevilGoldBuy.gameObject.SetActive(false);
                    bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "업적 달성 시 지급";
                }
                else
                {
                    bt_SkinSelect.gameObject.SetActive(false);
                    bt_SkinPieceBuy.gameObject.SetActive(true);
                    bt_DevilGoldBuy.gameObject.SetActive(true);

                    // A shop price of -1 means the skin can't be bought with that currency, so the
                    // button stays visible but disabled and shows the not-for-sale label. For any
                    // other price, e.g. 1500, the label is "-", then Util.getUnitNumber(1500),
                    // then the buy suffix.
                    bt_SkinPieceBuy.interactable = saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney == -1 ? false : true;
                    if (saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney != -1)
                    {
                        bt_SkinPieceBuy.transform.GetChild(0).GetComponent<Text>().text = "-" + Util.getUnitNumber(saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney)+" 구매";
                    }
                    else
                    {
                        bt_SkinPieceBuy.transform.GetChild(0).GetComponent<Text>().text = " 구매 불가";
                    }

                    // Devil gold follows the same -1 rule as the skin-piece price above, but it is
                    // checked on its own, so one currency can be open while the other is closed.
                    bt_DevilGoldBuy.interactable = saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold == -1 ? false : true;
                    if (saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold != -1)
                    {
                        bt_DevilGoldBuy.transform.GetChild(0).GetComponent<Text>().text = "-" + Util.getUnitNumber(saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold) + " 구매";
                    }
                    else
                    {
                        bt_DevilGoldBuy.transform.GetChild(0).GetComponent<Text>().text = " 구매 불가";
                    }

                }
            }
            else
            {
                //마왕은 그대로 유지
                bt_SkinSelect.gameObject.SetActive(true);
                bt_SkinPieceBuy.gameObject.SetActive(false);
                bt_DevilGoldBuy.gameObject.SetActive(false);

                // A ranked devil king can select just one skin, chosen by rank. Rank 0 allows skin
                // 1, ranks below 3 allow skin 2, rank 3 allows skin 3, and higher ranks allow skin
                // 4. For example, rank 2 viewing skin 3 leaves isActivedSkin false, so the button
                // is shown but disabled with the locked label.
                bool isActivedSkin = false;
                if(saveData.getUserDevilkingData().it_UserDevilkingRank == 0) 
                {
                    isActivedSkin = it_SkinIdx == 1 ? true : false;

                }
                else if(saveData.getUserDevilkingData().it_UserDevilkingRank < 3)
                {
                    isActivedSkin = it_SkinIdx == 2 ? true : false;
                }
                else if(saveData.getUserDevilkingData().it_UserDevilkingRank == 3)
                {
                    isActivedSkin = it_SkinIdx == 3 ? true : false;
                }
                else
                {
                    isActivedSkin = it_SkinIdx == 4 ? true : false;
                }
                bt_SkinSelect.interactable = isActivedSkin;

                if (isActivedSkin)
                {
                    bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "스킨 선택";
                }
                else
                {
                    bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "대표가 된 후 구매 가능";
                }
            }
        }
        else
        {
            //마왕이 아닌 네명
            if(saveData.isExistSkin(it_ChrIdx, it_SkinIdx) == true)
            {
                //이미 획득한 스킨
                bt_SkinSelect.gameObject.SetActive(true);
                bt_SkinPieceBuy.gameObject.SetActive(false);
                bt_DevilGoldBuy.gameObject.SetActive(false);
                // An owned skin shows only the select button, and OnClickSkinSelect then decides
                // whether selecting it needs a server call.
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "스킨 선택";
            }
            else if(( it_ChrIdx == (int)Params.ChrSort.Dracula && it_SkinIdx == 3 ) ||
                    ( it_ChrIdx == (int)Params.ChrSort.Dracula && it_SkinIdx == 4) ||
                    ( it_ChrIdx == (int)Params.ChrSort.Zombie && it_SkinIdx == 3))
            {
                //업적 캐릭터들
                bt_SkinSelect.gameObject.SetActive(true);
                // Dracula skins 3 and 4 and Zombie skin 3, when not owned, show only the
                // achievement label. OnClickSkinSelect checks the same pairs to offer a jump to
                // the achievement screen.
                bt_SkinPieceBuy.gameObject.SetActive(false);
                bt_DevilGoldBuy.gameObject.SetActive(false);
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "업적 달성 시 지급";
            }
            else if(it_ChrIdx == (int)Params.ChrSort.Domperignon && it_SkinIdx == 2)
            {
                // Domperignon skin 2 hides all three buttons and shows a hint text instead. Both
                // images are tinted black, so the skin appears as a silhouette until the reset at
                // the top of the next call.
                bt_SkinSelect.gameObject.SetActive(false);
                bt_SkinPieceBuy.gameObject.SetActive(false);
                bt_DevilGoldBuy.gameObject.SetActive(false);
                tx_SkinHint.gameObject.SetActive(true);

                tx_SkinName.text = "이스터에그 스킨";
                tx_SkinHint.text = "출근길에 이 구역 고양이들과\r\n기싸움 중이에요!!";

                im_ChrNow.GetComponent<Image>().color = Color.black;
                am_InGameChr.GetComponent<Image>().color = Color.black;
                
            }
            else
            {
                //획득 하지 않은 캐릭터기 때문에 구매
                bt_SkinSelect.gameObject.SetActive(false);
                // Unowned skins of the other characters use the same price and -1 rules as the
                // devil-king purchase branch above.
                bt_SkinPieceBuy.gameObject.SetActive(true);
                bt_DevilGoldBuy.gameObject.SetActive(true);

                bt_SkinPieceBuy.interactable = saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney == -1 ? false : true;
                if (saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney != -1)
                {
                    bt_SkinPieceBuy.transform.GetChild(0).GetComponent<Text>().text = "-" + Util.getUnitNumber(saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney) + " 구매";
                }
                else
                {
                    bt_SkinPieceBuy.transform.GetChild(0).GetComponent<Text>().text = " 구매 불가";
                }

                bt_DevilGoldBuy.interactable = saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold == -1 ? false : true;
                if (saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold != -1)
                {
                    bt_DevilGoldBuy.transform.GetChild(0).GetComponent<Text>().text = "-" + Util.getUnitNumber(saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold) + " 구매";
                }
                else
                {
                    bt_DevilGoldBuy.transform.GetChild(0).GetComponent<Text>().text = " 구매 불가";
                }

            }
        }

        //버튼 활성화 state
        if (it_SkinIdx == 0)
        {
            // The arrows keep browsing inside 0..Params.getSkinMaxIdx: the left arrow hides at
            // index 0 and the right arrow hides at the maximum. With a maximum of 4, index 4 shows
            // only the left arrow.
            go_Left.SetActive(false);
        }
        else
        {
            go_Left.SetActive(true);
        }

        if (it_SkinIdx == Params.getSkinMaxIdx(it_ChrIdx))
        {
            go_Right.SetActive(false);
        }
        else
        {
            go_Right.SetActive(true);
        }
    }
    /// <summary>
    /// Handles three cases: a ranked devil king, an owned skin and an achievement skin. Any other
    /// pair only plays the click sound. When the view closes, ChrTimer starts only if ct_ChrTimer
    /// is null, so a timer that is already running is not started twice.
    /// </summary>
    public void OnClickSkinSelect()
    {
        audioControl.PlayButtonClick();
        // A ranked devil king sends no request, because SkinState enables the button only on the
        // skin that matches the rank. The skin view simply closes back to the character panel.
        if(it_ChrIdx == -1 && saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
        {
            if (ct_ChrTimer == null)
            {
                StartCoroutine("ChrTimer");
            }
            tx_BuffTime.gameObject.SetActive(true);
            if (bl_BuffActive)
            {
                // The Active trigger fires only while bl_BuffActive is set, so the buff-time text
                // animates only when a buff is running.
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
            }

            bt_Skin.gameObject.SetActive(true);
            bt_Initialize.gameObject.SetActive(false);
            bt_UserChrMain.gameObject.SetActive(true);

            bt_SkinSelect.interactable = false;
            // SetChrData rebuilds the character panel before the SkinFinish trigger is set on
            // am_Chr.
            SetChrData();
            am_Chr.SetTrigger("SkinFinish");
        }
        else if (saveData.isExistSkin(it_ChrIdx, it_SkinIdx) == true)
        {
            // If the chosen skin is already the equipped one (it_UserDevilkingSkinIdx for the
            // devil king, it_UserChrSkinIdx otherwise), the view closes locally and both arrows
            // are re-shown. Otherwise the change goes to the server.
            if( (it_ChrIdx == -1 && saveData.getUserDevilkingData().it_UserDevilkingSkinIdx == it_SkinIdx)
                || it_ChrIdx!=-1 && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx == it_SkinIdx)
            {
                if (ct_ChrTimer == null)
                {
                    StartCoroutine("ChrTimer");
                }
                tx_BuffTime.gameObject.SetActive(true);
                if (bl_BuffActive)
                {
                    tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
                }

                bt_Skin.gameObject.SetActive(true);
                bt_Initialize.gameObject.SetActive(false);
                bt_UserChrMain.gameObject.SetActive(true);

                go_Left.SetActive(true);
                go_Right.SetActive(true);

                bt_SkinSelect.interactable = false;
                SetChrData();
                am_Chr.SetTrigger("SkinFinish");
            }
            else
            {
                //변경
                WWWForm form = new WWWForm();
                // it_ChrIdx is added as an int and it_SkinIdx as a string. This branch changes no
                // local state before posting SkinSelect.
                form.AddField("it_ChrIdx", it_ChrIdx);
                form.AddField("it_SkinIdx", it_SkinIdx + "");
                wwwHelper.post("SkinSelect", null, true, form);
            }
        }
        else if (( it_ChrIdx == -1 && it_SkinIdx == 11) || //업적 스킨
                ( it_ChrIdx == (int)Params.ChrSort.Dracula && it_SkinIdx == 3) ||
                 ( it_ChrIdx == (int)Params.ChrSort.Dracula && it_SkinIdx == 4) ||
                 ( it_ChrIdx == (int)Params.ChrSort.Zombie && it_SkinIdx == 3))
        {
            // Devil-king skin 11 and the Dracula and Zombie achievement skins match the list in
            // SkinState. On confirm, SceneTransport is initialized before the Achieve flag is set,
            // and then the Profile scene loads.
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform,"업적", "업적을 확인하러 이동하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(()=>
            {
                SceneTransport.Initialize();
                SceneTransport.setBoolean("Achieve", true);
                SceneManager.LoadScene("Profile");
            });
        }
        
    }
    /// <summary>
    /// Buys the current skin with devil gold, sending it_UserShopSort 0, after a confirm popup. The
    /// check compares it_UserDevilGold with it_ShopDevilGold: for example, 300 against 500 goes to
    /// the shortfall popup, which offers the shop instead.
    /// </summary>
    public void OnClickDevilGoldBuy()
    {
        GameObject go_Popup = null;
        audioControl.PlayButtonClick();
        if (saveData.getUserData().it_UserDevilGold >= saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopDevilGold)
        {

            go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "스킨 구매", "마계석을 사용하여\r\n스킨을 구매하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                #region Network

                WWWForm form = new WWWForm();
                form.AddField("it_ChrIdx", it_ChrIdx);
                form.AddField("it_SkinIdx", it_SkinIdx + "");
                form.AddField("it_UserShopSort", 0);
                wwwHelper.post("SkinBuy", null, true, form);
                #endregion
            });
        }
        else
        {
            go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "마계석 부족", "스킨을 구매할 마계석이 부족합니다\r\n마계석을 구입하러 이동하시겠어요?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                // The shop is instantiated from oj_Shop and OnClickChange is called on it. Its
                // item-change callback rewrites child 3 of go_DevilGold with the skin-piece count
                // and child 4 with the devil-gold count, so those totals refresh after buying in
                // the shop.
                GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
                go_Shop.GetComponent<ShopControl>().OnClickChange();
                go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() => {
                    go_DevilGold.transform.GetChild(3).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserSkinPiece);
                    go_DevilGold.transform.GetChild(4).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                });
            });

        }
    }
    /// <summary>
    /// Same flow as the devil-gold purchase, but it pays with skin pieces and sends it_UserShopSort
    /// 1. A shortfall shows only a NoClose notice with no follow-up action.
    /// </summary>
    public void OnClickSkinPieceBuy()
    {
        GameObject go_Popup = null;

        audioControl.PlayButtonClick();
        if (saveData.getUserData().it_UserSkinPiece >= saveData.getDataSkin(it_ChrIdx, it_SkinIdx).it_ShopMoney)
        {
            
            go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "스킨 구매", "스킨 조각을 사용하여\r\n스킨을 구매하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                #region Network

                WWWForm form = new WWWForm();
                form.AddField("it_ChrIdx", it_ChrIdx);
                form.AddField("it_SkinIdx", it_SkinIdx + "");
                form.AddField("it_UserShopSort", 1);
                wwwHelper.post("SkinBuy", null, true, form);
                #endregion
            });

        }
        else
        {
            go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "스킨 조각", "스킨을 구매할 스킨 조각이 부족합니다", "확인");
        }
    }
    public void OnClickCapture()
    {
        audioControl.PlayButtonClick();
        // The capture button stays hidden while the Capture prefab is open, and the close callback
        // passed to setOnClose shows it again.
        go_CaptureOn.SetActive(false);
        GameObject go_Capture = Instantiate(Resources.Load("Prefabs/UIs/Capture")) as GameObject;
        go_Capture.GetComponent<CaptureControl>().setOnClose(()=> {
            go_CaptureOn.SetActive(true);
        });
    }
    /// <summary>
    /// Resetting a character's upgrades needs at least one MemoryInitialize shop item. With a count
    /// of 0 the popup leads to the shop; otherwise confirming posts ChrInitialize_v2 with the
    /// character index as a string.
    /// </summary>
    public void OnClickInitialize()
    {
        audioControl.PlayButtonClick();
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        if(saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) == 0)
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "초기화 불가", "강화 초기화 아이템이\r\n부족합니다", "상점으로 이동");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                OnClickShop();
            });
        }
        else
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "초기화", "해당 마왕군의 강화를\r\n초기화 하겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                #region Network

                WWWForm form = new WWWForm();
                form.AddField("it_ChrIdx", it_ChrIdx + "");
                wwwHelper.post("ChrInitialize_v2", null, true, form);
                #endregion
            });
        }
        
    }
    public void OnClickInfo()
    {
        audioControl.PlayButtonClick();

        go_Info.SetActive(true);
    }
    public void OnClickInfoClose()
    {
        audioControl.PlayButtonClick();

        // Closing sets the Finish trigger on go_Info's animator instead of deactivating the object
        // directly, and OnClickInfo sets it active again.
        go_Info.GetComponent<Animator>().SetTrigger("Finish");
    }
    /// <summary>
    /// Requests a character buff. The character image button is disabled first, and in the popup
    /// path only the popup's close action re-enables it here.
    /// </summary>
    public void OnClickBuff()
    {
        im_ChrNow.GetComponent<Button>().interactable = false;
        audioControl.PlayButtonClick();

        #region Network
        // While the ad-free period has not ended, with <= so the exact finish time still counts,
        // the buff is requested straight away with it_TimeMachineUse 2 and no popup appears.
        if (Util.NowTime() <= Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime))
        {

            WWWForm form = new WWWForm();
            form.AddField("it_ChrIdx", it_ChrIdx + "");
            form.AddField("it_TimeMachineUse", "2");
            wwwHelper.post("ChrBuffReceive", null, true, form);
        }
        else
        {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                // The AD popup has two actions: the first shows an ad, and the second spends a
                // time machine ticket with it_TimeMachineUse 1. The ticket route falls back to a
                // shop prompt when the ticket count is 0.
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.AD
                    , GameObject.Find("UI").transform, "버프 받기",
                     "광고를 보고\r\n특수 버프를 받을까요?\r\n(버프는 최대 99개까지 쌓입니다)", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    ShowAD();
                });
                go_Popup.GetComponent<PopupControl>().setOnClickAction2(() =>
                {
                    if (saveData.getUserShopCount(Params.ShopSort.TimeMachineTicket) > 0)
                    {
                        WWWForm form = new WWWForm();
                        form.AddField("it_ChrIdx", it_ChrIdx + "");
                        form.AddField("it_TimeMachineUse", "1");
                        wwwHelper.post("ChrBuffReceive", null, true, form);
                    }
                    else
                    {
                        GameObject go_Popup2 = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                        go_Popup2.GetComponent<PopupControl>().setData(PopupControl.Mode.All
                        , GameObject.Find("UI").transform, "버프 받기",
                        "타임머신 티켓이 부족해요\r\n상점으로 이동하시겠습니까?", "확인");
                        go_Popup2.GetComponent<PopupControl>().setOnClickAction(() =>
                        {
                            OnClickShop();
                        });
                    }
                });
                go_Popup.GetComponent<PopupControl>().setOnClickClose(() =>
                {
                    im_ChrNow.GetComponent<Button>().interactable = true;
                });

        }

        #endregion
        
    }
    /// <summary>
    /// Only forwards to adsControl; anything that follows the ad is not handled in this method.
    /// </summary>
    void ShowAD()
    {
        adsControl.Show();
    }

    /// <summary>
    /// Plays a reinforcement result from the server reply. An it_ReinforceSuccess of 1 is success,
    /// and any other value takes the fail path. The base volume is set to 0 for the sequence and
    /// back to 1 at the end, after 2.8 seconds of waits in total (1.1 + 1.4 + 0.3).
    /// </summary>
    IEnumerator ReinforceFinish(JObject jo_Receive)
    {
        audioControl.setBaseVolume(0f);
        audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceStart);
        if((int)jo_Receive["Data"]["it_ReinforceSuccess"] == 1)
        {
            am_Reinforce.SetTrigger("Success");
        }
        else
        {
            am_Reinforce.SetTrigger("Fail");
        }

        // The 1.1 second wait separates the start sound and trigger from the result sound and
        // particles.
        yield return new WaitForSeconds(1.1f);
        
        if((int)jo_Receive["Data"]["it_ReinforceSuccess"] == 1)
        {
            audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceSuccess);
            ps_ReinforceFlower.Play(true);
        }
        else
        {
            audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceFail);
        }
        yield return new WaitForSeconds(1.4f);
        //튜토리얼 마무리
        if(saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserData().it_UserTutorialWatch == 1 && (int)jo_Receive["Data"]["it_ReinforceSuccess"] == 1)
        {
            //강화 완료하고 화면 미리보기 튜토리얼
            saveData.getUserData().it_UserTutorialWatch = 2;
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 17,null);
        }

        yield return new WaitForSeconds(0.3f);
        audioControl.setBaseVolume(1f);
        // SetReinforceData and SetChrData run only after all the waits, so the panels update once
        // the effects have played.
        SetReinforceData();
        SetChrData();
    }

    /// <summary>
    /// Money and the material list are written to saveData before any animation plays. Success here
    /// is decided by whether Data contains jo_WeaponData, not by a flag, and the volume is not
    /// muted.
    /// </summary>
    IEnumerator WeaponReinforceFinish(JObject jo_Receive)
    {
        audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceStart);
        saveData.getUserData().lg_UserMoney = (long)jo_Receive["Data"]["lg_UserMoney"];
        tx_Money.text = "현재 보유 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원";
        // The material list is passed on as JSON text through ToString.
        saveData.setMaterialList(jo_Receive["Data"]["ja_UserMaterialList"].ToString());

        if (((JObject)jo_Receive["Data"]).TryGetValue("jo_WeaponData", out JToken jt_WeaponData))
        {
            // Only the success path replaces the weapon at it_WeaponIdx and updates
            // st_NotifWeaponList; the fail path touches neither.
            saveData.setWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"], jt_WeaponData.ToString());
            saveData.getNotifData().st_NotifWeaponList = jo_Receive["Data"]["st_NotifWeaponList"].ToString();
            am_Reinforce.SetTrigger("Success");

            yield return new WaitForSeconds(1.1f);
            audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceSuccess);
            ps_ReinforceFlower.Play(true);
        }
        else
        {
            am_Reinforce.SetTrigger("Fail");

            yield return new WaitForSeconds(1.1f);
            audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceFail);
        }

        // Both paths wait 1.1 seconds, then rebuild the weapon dialog, the weapon list and the
        // character panel in that order.
        setWeaponDialog();
        setWeaponList();
        SetChrData();
    }
    /// <summary>
    /// Handles a compose reply. It clears al_ComposeWeaponList, updates money, and sets the weapon
    /// index to -1 for each holder in ja_ChrRemoveWeaponList. In that list, -1 means the devil king
    /// and any other value is a ChrSort index.
    /// </summary>
    IEnumerator WeaponComposeFinish(JObject jo_Receive)
    {
        audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceStart);
        al_ComposeWeaponList.Clear();
        saveData.getUserData().lg_UserMoney = (long)jo_Receive["Data"]["lg_UserMoney"];
        tx_Money.text = "현재 보유 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원";

        // For example, [-1, 2] sets it_UserDevilkingWeaponIdx and the it_UserChrWeaponIdx of
        // ChrSort 2 to -1, so neither still points at a weapon that was consumed.
        for(int i = 0; i < ((JArray)jo_Receive["Data"]["ja_ChrRemoveWeaponList"]).Count;i++)
        {
            if((int)jo_Receive["Data"]["ja_ChrRemoveWeaponList"][i] == -1)
            {
                saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx = -1;
            }
            else
            {
                saveData.getUserChrDataByChrIdx((Params.ChrSort)((int)jo_Receive["Data"]["ja_ChrRemoveWeaponList"][i])).it_UserChrWeaponIdx = -1;
            }
        }

        am_Reinforce.SetTrigger("Compose");
        yield return new WaitForSeconds(1.1f);
        audioControl.SubPlayEffectSound(Params.AudioClip.ReinforceSuccess);
        ps_ReinforceFlower.Play(true);
        // The saved weapon list is replaced with ja_WeaponList only after the 1.1 second Compose
        // animation, and just before the views rebuild from it.
        saveData.setWeaponList(jo_Receive["Data"]["ja_WeaponList"].ToString());
        saveData.getNotifData().st_NotifWeaponList = jo_Receive["Data"]["st_NotifWeaponList"].ToString();
        setWeaponDialog();
        setWeaponList();
        SetChrData();
    }
    #endregion
}
