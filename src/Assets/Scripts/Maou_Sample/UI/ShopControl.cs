/*
 * Drives the shop screen. On Start it attaches itself under the UI object and fills every shop row
 * and exchange row from SaveData: holdings, sale badges and discounted prices. It then starts a
 * once-per-second SaleTimer that keeps those rows in step as sales begin and end. Button handlers
 * store the selected item index and quantity in fields, open a quantity dialog or a name-change
 * dialog, check the local balance, and post ShopBuy, DuplicateCheck or DevilkingNameChange through
 * the shared WWWHelper. Responses come back through OnHttpRequest, which updates SaveData,
 * refreshes labels, closes dialogs and calls the registered ShopItemChange callback; it also
 * handles DevilGoldBuy_v2 and NotifShop responses.
 */
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using CompleteProject;

/// <summary>
/// Reads the prefab hierarchy by child position. In a shop row, child 3 is the holding label, child
/// 4 holds the money (0) and devil-gold (1) price buttons, and child 5 is the sale badge. In an
/// exchange row, child 1 is the normal amount, child 2 the boosted amount and child 4 the sale
/// badge.
/// </summary>
public class ShopControl : MonoBehaviour
{
    /// <summary>
    /// Callback with no arguments, fired after a successful ShopBuy, DevilGoldBuy_v2 or
    /// DevilkingNameChange response so the owner can refresh its own view.
    /// </summary>
    public delegate void ShopItemChange();

    public GameObject go_ShopList;
    public GameObject go_ExchangeList;
    public GameObject go_ShopCount;
    public GameObject go_LoadingShop;
    public GameObject go_NameChange;

    public Text tx_Change;
    public Text tx_Money;
    public Text tx_DevilGold;
    public Text tx_ShopCount;
    public Text tx_ShopCountMoney;
    public Text tx_ShopCountDevilGold;
    public Text tx_ShopCountTitle;
    public Text tx_DevilkingName;
    public Text tx_DuplicateName;

    public Text tx_Exchange60Money;
    public Text tx_Exchange210Money;
    public Text tx_Exchange640Money;
    public Text tx_Exchange1100Money;

    public Button bt_NameSet;

    /// <summary>
    /// Given the same WWWHelper and the loading overlay in Start; OnHttpRequest hides that overlay
    /// when a DevilGoldBuy_v2 response arrives.
    /// </summary>
    public Purchaser purchaser;

    /// <summary>
    /// Holds one callback only; setOnShopItemChange replaces any earlier one, and each invocation
    /// checks it for null first.
    /// </summary>
    private ShopItemChange shopItemChange;

    /// <summary>
    /// Container whose children are the shop rows; child index i is cast to Params.ShopSort, so row
    /// order must match that enum.
    /// </summary>
    private Transform tf_ShopList;
    /// <summary>
    /// Each child is an exchange row; child index j is cast to Params.Exchange, so row order must
    /// match that enum.
    /// </summary>
    private Transform tf_ExchangeList;
    private WWWHelper wwwHelper;

    /// <summary>
    /// Shared by the quantity dialog, the name dialog, both buy handlers and SaleTimer; set only in
    /// OnClickShopItem.
    /// </summary>
    private int it_ShopIdx; //상점 - 선택한 상품 인덱스
    /// <summary>
    /// Kept between 1 and 20 by the up and down handlers, and reset to 1 each time a non-name item
    /// is opened.
    /// </summary>
    private int it_ShopCount; //상점 - 총 구매량

    private SaveData saveData;
    private void Start()
    {
        // Fixed price labels for the four exchange packages; they are not read from SaveData.
        tx_Exchange60Money.text = "3300원";
        tx_Exchange210Money.text = "11000원";
        tx_Exchange640Money.text = "33000원";
        tx_Exchange1100Money.text = "55000원";

        // Moves the shop under the scene object named UI and zeroes offsets, position, scale and
        // rotation so the panel fills its parent; zero offsets fill it only when the RectTransform
        // is anchored to stretch.
        transform.SetParent(GameObject.Find("UI").transform);
        GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GetComponent<RectTransform>().localRotation = Quaternion.identity;

        // The shop rows are the children of the first grandchild of go_ShopList, so this path
        // depends on that prefab layout.
        tf_ShopList = go_ShopList.transform.GetChild(0).GetChild(0);
        tf_ExchangeList = go_ExchangeList.transform;
        
        // Subscribing before the NotifShop post means that response cannot arrive with no handler
        // attached.
        wwwHelper = WWWHelper.Instance;
        wwwHelper.OnHttpRequest += OnHttpRequest;
        purchaser.setWWWHelper(wwwHelper);
        purchaser.go_Loading = go_LoadingShop;

        saveData = SaveData.Instance();

        // The stored list is a comma-separated string of shop indexes, e.g. "2,5" gives entries
        // "2" and "5". An empty string gives an empty list rather than Split's single empty entry.
        ArrayList notifShopidxList = saveData.getNotifData().st_NotifShopIdxList == string.Empty ? new ArrayList() : new ArrayList(saveData.getNotifData().st_NotifShopIdxList.Split(','));
        if(notifShopidxList.Count > 0)
        {
            // Tells the server the notifications were seen; an OK response clears the stored list
            // in OnHttpRequest, but the dots set below still use the list read here.
            wwwHelper.post("NotifShop", null, true, null);
        }

        // Fills each row's holding label, notification dot and price buttons. The holding-label
        // logic is repeated in the ShopBuy OK branch of OnHttpRequest, so changes must be made in
        // both places.
        for(int i = 0; i < tf_ShopList.childCount; i++)
        {
            if(i == (int)Params.ShopSort.PVETicket)
            {
                // PVE tickets show the user's ticket count plus the shop-held count, e.g. 3 + 2
                // shows 5.
                tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "현재 보유 : " + (saveData.getUserData().it_UserPVETicket + saveData.getUserShopCount((Params.ShopSort)i)) + " 개";
            }
            else if(i == 8 || i == 9)
            {
                // Rows 8 and 9 show the dt_UserADFreeFinishTime expiry instead of a count. An
                // empty or past time shows the applies-on-purchase text; a future time shows its
                // month, day, hour and minute.
                if(saveData.getUserData().dt_UserADFreeFinishTime == string.Empty || Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime) < Util.NowTime())
                {
                    tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "<size=25>구매 시 바로 적용</size>";
                }
                else
                {
                    tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime).ToString("MM월 dd일\r\nHH시 mm분까지");
                }
            }
            else if(i != (int)Params.ShopSort.NameChange)
            {
                tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "현재 보유 : " + saveData.getUserShopCount((Params.ShopSort)i) + " 개";
            }

            // Shows the row's dot when its index, turned into a string to match the split entries,
            // is in the list.
            tf_ShopList.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive((notifShopidxList.Contains(i + string.Empty)));

            // A sale applies only when the percent is nonzero and now lies between start and
            // finish, both ends inclusive. The same test is repeated in SaleTimer,
            // setShopCountMoney, OnClickShopItem and both buy handlers.
            if(saveData.getDataShop((Params.ShopSort)i).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleFinish) >= Util.NowTime())
            {
                tf_ShopList.GetChild(i).GetChild(5).gameObject.SetActive(true);
                // Badge text is the percent followed by the time left until the sale finishes.
                tf_ShopList.GetChild(i).GetChild(5).GetChild(0).GetComponent<Text>().text = saveData.getDataShop((Params.ShopSort)i).it_ShopSale + "% 할인\r\n" + Util.getRemainTime(Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleFinish));
                // An it_ShopMoney of -1 marks the item as not buyable with money, so the label
                // shows the unavailable text instead of a price.
                if(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney == -1)
                {
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = "구매 불가";
                }
                else
                {
                    // The discounted unit price is truncated to int: 1000 at 15 percent gives 1000
                    // * 85 / 100f = 850, while 999 gives 849.15, shown as 849.
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney * (100 - saveData.getDataShop((Params.ShopSort)i).it_ShopSale) / 100f)) + " 만원";
                }
                // The devil-gold price is discounted and truncated the same way as the money
                // price.
                tf_ShopList.GetChild(i).GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)i).it_ShopDevilGold * (100 - saveData.getDataShop((Params.ShopSort)i).it_ShopSale) / 100f)) + " 개";
            }
            else
            {
                // Without a live sale the badge is hidden and the undiscounted prices are shown.
                tf_ShopList.GetChild(i).GetChild(5).gameObject.SetActive(false);
                if(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney == -1)
                {
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = "구매 불가";
                }
                else
                {
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney) + " 만원";
                }
                tf_ShopList.GetChild(i).GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)i).it_ShopDevilGold) + " 개";
            }
        }

        // During a sale, exchange rows show a bonus amount instead of a lower price.
        for(int j = 0; j < tf_ExchangeList.childCount; j++)
        {
            if(saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale != 0 && Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleFinish) >= Util.NowTime())
            {
                tf_ExchangeList.GetChild(j).GetChild(4).gameObject.SetActive(true);
                tf_ExchangeList.GetChild(j).GetChild(4).GetChild(0).GetComponent<Text>().text = saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale + "% 할인\r\n" + Util.getRemainTime(Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleFinish));

                // Only one of the normal and boosted amounts is visible at a time.
                tf_ExchangeList.GetChild(j).GetChild(1).gameObject.SetActive(false);
                tf_ExchangeList.GetChild(j).GetChild(2).gameObject.SetActive(true);
                // The sale percent is added: 60 at 10 percent gives 60 * 110 / 100f = 66.
                tf_ExchangeList.GetChild(j).GetChild(2).GetChild(1).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataExchange((Params.Exchange)j).it_DevilGold * (100 + saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale) / 100f));
            }
            else
            {
                tf_ExchangeList.GetChild(j).GetChild(4).gameObject.SetActive(false);

                tf_ExchangeList.GetChild(j).GetChild(1).gameObject.SetActive(true);
                tf_ExchangeList.GetChild(j).GetChild(2).gameObject.SetActive(false);
            }
        }
        // Top balances are filled last, once saveData is set.
        setShopMoney();
        // Started by name, so it keeps running until the object is destroyed or the coroutine is
        // stopped by that name.
        StartCoroutine("SaleTimer");
    }
    

    private void Update()
    {

    }

    /// <summary>
    /// Waits a second, re-applies the sale state to all rows, then starts a fresh copy of itself,
    /// so the loop lasts as long as the object is alive.
    /// </summary>
    private IEnumerator SaleTimer()
    {
        yield return new WaitForSeconds(1f);
        // Badge text is rewritten on each pass so the remaining time counts down. Prices are
        // rewritten only when the badge state flips, which marks a sale starting or ending since
        // the last pass.
        for(int i = 0; i < tf_ShopList.childCount; i++)
        {
            if (saveData.getDataShop((Params.ShopSort)i).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleFinish) >= Util.NowTime())
            {
                tf_ShopList.GetChild(i).GetChild(5).GetChild(0).GetComponent<Text>().text = saveData.getDataShop((Params.ShopSort)i).it_ShopSale + "% 추가\r\n" + Util.getRemainTime(Util.getParsedDate(saveData.getDataShop((Params.ShopSort)i).dt_ShopSaleFinish));
                // An inactive badge while a sale is live means the sale just started, so the
                // discounted prices are applied.
                if(!tf_ShopList.GetChild(i).GetChild(5).gameObject.activeSelf)
                {
                    tf_ShopList.GetChild(i).GetChild(5).gameObject.SetActive(true);
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney * (100 - saveData.getDataShop((Params.ShopSort)i).it_ShopSale) / 100f)) + " 만원";
                    tf_ShopList.GetChild(i).GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)i).it_ShopDevilGold * (100 - saveData.getDataShop((Params.ShopSort)i).it_ShopSale) / 100f)) + " 개";
                    // If the quantity dialog belongs to this row, its totals are recomputed too;
                    // setShopCountMoney returns at once when the dialog is closed.
                    if(i == it_ShopIdx)
                    {
                        setShopCountMoney();
                    }
                }
            }
            else if(tf_ShopList.GetChild(i).GetChild(5).gameObject.activeSelf)
            {
                tf_ShopList.GetChild(i).GetChild(5).gameObject.SetActive(false);
                tf_ShopList.GetChild(i).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)i).it_ShopMoney) + " 만원";
                tf_ShopList.GetChild(i).GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)i).it_ShopDevilGold) + " 개";
                if (i == it_ShopIdx)
                {
                    setShopCountMoney();
                }
            }
        }
        // Exchange rows are rewritten in full on every pass.
        for (int j = 0; j < tf_ExchangeList.childCount; j++)
        {
            if (saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale != 0 && Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleFinish) >= Util.NowTime())
            {
                tf_ExchangeList.GetChild(j).GetChild(4).gameObject.SetActive(true);
                tf_ExchangeList.GetChild(j).GetChild(4).GetChild(0).GetComponent<Text>().text = saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale + "% 할인\r\n" + Util.getRemainTime(Util.getParsedDate(saveData.getDataExchange((Params.Exchange)j).dt_DevilGoldSaleFinish));

                tf_ExchangeList.GetChild(j).GetChild(1).gameObject.SetActive(false);
                tf_ExchangeList.GetChild(j).GetChild(2).gameObject.SetActive(true);
                tf_ExchangeList.GetChild(j).GetChild(2).GetChild(1).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataExchange((Params.Exchange)j).it_DevilGold * (100 + saveData.getDataExchange((Params.Exchange)j).it_DevilGoldSale) / 100f));
            }
            else
            {
                tf_ExchangeList.GetChild(j).GetChild(4).gameObject.SetActive(false);

                tf_ExchangeList.GetChild(j).GetChild(1).gameObject.SetActive(true);
                tf_ExchangeList.GetChild(j).GetChild(2).gameObject.SetActive(false);
            }
        }

        // Starts the next pass, which begins by waiting one second.
        StartCoroutine("SaleTimer");
    }

    /// <summary>
    /// 상점 구매 이벤트
    /// </summary>
    /// <param name="shopItemChange"></param>
    public void setOnShopItemChange(ShopItemChange shopItemChange)
    {
        // Replaces rather than adds; only the most recent callback is kept.
        this.shopItemChange = shopItemChange;
    }

    /// <summary>
    /// 상점 상단 자원 정보
    /// </summary>
    public void setShopMoney()
    {
        // Reads balances from SaveData user data; called after every response that changes them.
        tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원";
        tx_DevilGold.text = Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개";
    }

    /// <summary>
    /// 상점 가격 계산 표시 함수
    /// </summary>
    public void setShopCountMoney()
    {
        // Does nothing while the quantity dialog is hidden, so OnClickShopItem must activate the
        // dialog before calling here.
        if (go_ShopCount.activeSelf)
        {
            if (saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleFinish) >= Util.NowTime())
            {
                if(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney == -1)
                {
                    tx_ShopCountMoney.text = "구매 불가";
                    // The money button is the label's parent. It is disabled for items not buyable
                    // with money and re-enabled otherwise, because the dialog is reused across
                    // items.
                    tx_ShopCountMoney.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    // The unit price is discounted and truncated before it is multiplied by the
                    // count: 999 at 15 percent with count 3 gives 849 * 3 = 2547, the same total
                    // OnClickBuyMoney checks.
                    tx_ShopCountMoney.text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney * (100 - saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale) / 100f) * it_ShopCount) + " 만원";
                    tx_ShopCountMoney.transform.parent.GetComponent<Button>().interactable = true;
                }
                tx_ShopCountDevilGold.text = Util.getUnitNumber((int)(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopDevilGold * (100 - saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale) / 100f) * it_ShopCount) + " 개";
            }
            else
            {
                if (saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney == -1)
                {
                    tx_ShopCountMoney.text = "구매 불가";
                    tx_ShopCountMoney.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    tx_ShopCountMoney.text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney * it_ShopCount) + " 만원";
                    tx_ShopCountMoney.transform.parent.GetComponent<Button>().interactable = true;
                }
                // The devil-gold total is the unit price times the count, discounted first when a
                // sale is live.
                tx_ShopCountDevilGold.text = Util.getUnitNumber(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopDevilGold * it_ShopCount) + " 개";
            }
        }
    }

    /// <summary>
    /// 상점 창 띄운 메뉴 GameObject 설정
    /// </summary>
    /// <param name="tf_Parent">상점의 parent</param>
    public void setParent(Transform tf_Parent)
    {
        // Puts the shop under the menu that opened it and resets world position and offsets to
        // fill that parent.
        transform.SetParent(tf_Parent);
        transform.position = new Vector3(0, 0, 0);

        GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// 상점 창 닫기
    /// </summary>
    public void Close()
    {
        // Destroying the object also runs OnDestroy, which removes the response subscription.
        Destroy(gameObject);
    }

    /// <summary>
    /// 상점창 닫기 버튼 클릭
    /// </summary>
    public void OnClickClose()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        // Only starts the Finish animation; the object is not destroyed here.
        GetComponent<Animator>().SetTrigger("Finish");

    }

    /// <summary>
    /// 환전소 변경 버튼 클릭
    /// </summary>
    public void OnClickChange()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        // Flips both lists, so exactly one is visible as long as one was visible before; the
        // button text names the list that is not shown.
        go_ShopList.SetActive(!go_ShopList.activeSelf);
        go_ExchangeList.SetActive(!go_ExchangeList.activeSelf);
        tx_Change.text = go_ShopList.activeSelf ? "환전소로 이동" : "상점으로 이동";
    }

    /// <summary>
    /// 아이템 구매 버튼 클릭
    /// </summary>
    /// <param name="it_ShopIdx">상품 인덱스</param>
    public void OnClickShopItem(int it_ShopIdx)
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Stored first because the dialogs, buy handlers and SaleTimer all read this field.
        this.it_ShopIdx = it_ShopIdx;
        if(it_ShopIdx == (int)Params.ShopSort.NameChange)
        {
            // Opening the name dialog clears the name and requires a fresh duplicate check; only
            // an OK DuplicateCheck response enables the set button.
            bt_NameSet.interactable = false;
            tx_DevilkingName.text = string.Empty;
            tx_DuplicateName.text = "중복 확인";

            // The button label shows the name-change price in devil gold, discounted when a sale
            // is live.
            if (saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleFinish) >= Util.NowTime())
            {
                bt_NameSet.transform.GetChild(1).GetComponent<Text>().text = Util.getUnitNumber((int)(saveData.getDataShop(Params.ShopSort.NameChange).it_ShopDevilGold * (100 - saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale) / 100f)) + " 개";
            }
            else
            {
                bt_NameSet.transform.GetChild(1).GetComponent<Text>().text = Util.getUnitNumber(saveData.getDataShop(Params.ShopSort.NameChange).it_ShopDevilGold) + " 개";
            }
            go_NameChange.SetActive(true);
        }
        else
        {
            // Every other item opens the quantity dialog starting at one unit.
            it_ShopCount = 1;
            tx_ShopCountTitle.text = Params.getShopName((Params.ShopSort)it_ShopIdx);
            tx_ShopCount.text = it_ShopCount + "";
            // Must come before setShopCountMoney, which skips its work while the dialog is
            // inactive.
            go_ShopCount.SetActive(true);
            setShopCountMoney();
        }
    }

    /// <summary>
    /// 상점 구매량 증가
    /// </summary>
    public void OnClickShopCountUp()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Caps the quantity at 20; further clicks only play the sound.
        if (it_ShopCount < 20)
        {
            it_ShopCount++;
            tx_ShopCount.text = it_ShopCount + "";
            setShopCountMoney();
        }
    }

    /// <summary>
    /// 상점 구매량 감소
    /// </summary>
    public void OnClickShopCountDown()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Keeps the quantity at one or more.
        if (it_ShopCount > 1)
        {
            it_ShopCount--;
            tx_ShopCount.text = it_ShopCount + "";
            setShopCountMoney();
        }
    }

    /// <summary>
    /// 구매량 선택 닫기
    /// </summary>
    public void OnClickShopCountClose()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Closes whichever dialog the selected item opened.
        if(it_ShopIdx == (int)Params.ShopSort.NameChange)
        {
            go_NameChange.SetActive(false);
        }
        else
        {
            go_ShopCount.SetActive(false);
        }
        
    }

    /// <summary>
    /// 마계석으로 구매 버튼 클릭
    /// </summary>
    public void OnClickBuyDevilGold()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Computes the same total the dialog shows, so the local check matches the displayed
        // price.
        int DevilGold = 0;
        if (saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleFinish) >= Util.NowTime())
        {
            DevilGold = (int)(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopDevilGold * (100 - saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale) / 100f) * it_ShopCount;
        }
        else
        {
            DevilGold = saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopDevilGold * it_ShopCount;
        }

        // This is only a local check; the server may still answer NO_REGISTRATION, which
        // OnHttpRequest handles.
        if (saveData.getUserData().it_UserDevilGold >= DevilGold)
        {
            WWWForm form = new WWWForm();
            form.AddField("it_ShopIdx", it_ShopIdx + "");
            form.AddField("it_ShopCount", it_ShopCount + "");
            // it_ShopBuySort 1 means devil gold and 0 means money; the ShopBuy response echoes it
            // back to choose which balance to update.
            form.AddField("it_ShopBuySort", 1 + "");
            wwwHelper.post("ShopBuy", null, true, form);
        }
        else
        {
            // Builds a popup from a Resources prefab under the UI object, showing the required and
            // held amounts.
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 부족", "마계석이 부족합니다\r\n\r\n필요 마계석 " + Util.getUnitNumber(DevilGold) + " 개\r\n현재 마계석 " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개", "확인");
        }
    }

    /// <summary>
    /// 현금으로 구매 버튼 클릭
    /// </summary>
    public void OnClickBuyMoney()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        int money = 0;
        if (saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale != 0 && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleStart) <= Util.NowTime() && Util.getParsedDate(saveData.getDataShop((Params.ShopSort)it_ShopIdx).dt_ShopSaleFinish) >= Util.NowTime())
        {
            money = (int)(saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney * (100 - saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopSale) / 100f) * it_ShopCount;
        }
        else
        {
            money = saveData.getDataShop((Params.ShopSort)it_ShopIdx).it_ShopMoney * it_ShopCount;
        }

        // User money is a long and is compared with the int total.
        if (saveData.getUserData().lg_UserMoney >= money)
        {
            WWWForm form = new WWWForm();
            form.AddField("it_ShopIdx", it_ShopIdx + "");
            form.AddField("it_ShopCount", it_ShopCount + "");
            form.AddField("it_ShopBuySort", 0 + "");
            wwwHelper.post("ShopBuy", null, true, form);
        }
        else
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "현금 부족", "현금이 부족합니다\r\n\r\n필요 현금 " + Util.getUnitNumber(money) + " 만원\r\n현재 현금 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원", "확인");
        }
    }

    /// <summary>
    /// 닉네임 사용 가능 여부 확인 버튼 클릭
    /// </summary>
    public void OnClickDuplicateCheck()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // The name must be 1 to 6 characters before the server check is sent.
        if (tx_DevilkingName.text.Length == 0)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "이름을 입력해주세요", "확인");
        }
        else if(tx_DevilkingName.text.Length > 6)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);
            // The result arrives in OnHttpRequest, which sets the status text and the set button's
            // state.
            wwwHelper.post("DuplicateCheck", null, true, form);
        }
    }

    /// <summary>
    /// 닉네임 변경 버튼 클릭
    /// </summary>
    public void OnClickDevilkingNameSet()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();

        // Checks the balance against the NameChange entry's it_ShopDevilGold before the length
        // check.
        if (saveData.getUserData().it_UserDevilGold < saveData.getDataShop(Params.ShopSort.NameChange).it_ShopDevilGold)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 부족", "마계석이 부족합니다\r\n\r\n필요 마계석 " + Util.getUnitNumber(saveData.getDataShop(Params.ShopSort.NameChange).it_ShopDevilGold) + " 개\r\n현재 마계석 " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개", "확인");
        }
        else if (tx_DevilkingName.text.Length <= 6)
        {
            // Sends names of up to 6 characters; the server can still answer DUPLICATED or
            // NOT_EXISTS.
            WWWForm form = new WWWForm();
            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);
            wwwHelper.post("DevilkingNameChange", null, true, form);
        }
        else
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }
    }

    /// <summary>
    /// Resets the name dialog to its unchecked state, as opening it does: cleared name, default
    /// status text and a disabled set button.
    /// </summary>
    public void OnChangeDevilkingName()
    {
        bt_NameSet.interactable = false;
        tx_DevilkingName.text = string.Empty;
        tx_DuplicateName.text = "중복 확인";
    }
    /// <summary>
    /// WWW 응답
    /// </summary>
    /// <param name="st_Url">호출 url</param>
    /// <param name="unityWebRequest">요청</param>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // Every response through the shared helper arrives here, so this branches on the request
        // name. The body must be JSON with a Header.Code, and request names not listed are
        // ignored.
        JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
        if (st_Url == "ShopBuy")
        {
            // Header.Code is compared as a string with the WWWHelper constants.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // lg_UserAsset is the new balance for whichever currency was spent, chosen by the
                // echoed it_ShopBuySort.
                if ((int)jObject["Data"]["it_ShopBuySort"] == 0) saveData.getUserData().lg_UserMoney = (long)jObject["Data"]["lg_UserAsset"];
                else saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["lg_UserAsset"];

                // Adds the bought count to the held count for the item index the server returns,
                // e.g. 2 held plus 3 bought becomes 5.
                saveData.setUserShopCount((Params.ShopSort)(int)jObject["Data"]["it_ShopIdx"], saveData.getUserShopCount((Params.ShopSort)(int)jObject["Data"]["it_ShopIdx"]) + (int)jObject["Data"]["it_ShopCount"]);
                JToken temp;
                // The ad-free time is present only in some responses, so it is read with
                // TryGetValue and left unchanged otherwise.
                if (((JObject)jObject["Data"]).TryGetValue("dt_UserADFreeFinishTime", out temp))
                {
                    saveData.getUserData().dt_UserADFreeFinishTime = (string)temp;
                }

                // Refreshes holding labels with the same rules as Start; prices and badges are
                // left to SaleTimer.
                for (int i = 0; i < tf_ShopList.childCount; i++)
                {
                    if(i == (int)Params.ShopSort.PVETicket)
                    {
                        tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "현재 보유 : " + (saveData.getUserData().it_UserPVETicket + saveData.getUserShopCount((Params.ShopSort)i)) + " 개";
                    }
                    else if(i == 8 || i == 9)
                    {
                        if(saveData.getUserData().dt_UserADFreeFinishTime == string.Empty || Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime) < Util.NowTime())
                        {
                            tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "<size=25>구매 시 바로 적용</size>";
                        }
                        else
                        {
                            tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime).ToString("MM월 dd일\r\nHH시 mm분까지");
                        }
                    }
                    else if(i != (int)Params.ShopSort.NameChange)
                    {
                        tf_ShopList.GetChild(i).GetChild(3).GetComponent<Text>().text = "현재 보유 : " + saveData.getUserShopCount((Params.ShopSort)i) + " 개";
                    }
                }

                GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().SubPlayEffectSound(Params.AudioClip.ItemGet);
                setShopMoney();
                // The owner is notified only after SaveData and the labels are updated.
                if (shopItemChange != null) shopItemChange();
                go_ShopCount.SetActive(false);
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NO_REGISTRATION)
            {
                // The server rejected the purchase for lack of funds; its balances replace the
                // local ones before the popup is shown.
                saveData.getUserData().lg_UserMoney = (long)jObject["Data"]["lg_UserMoney"];
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                setShopMoney();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                // it_AllShop is the total the server required.
                if((int)jObject["Data"]["it_ShopBuySort"] == 0) go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "현금 부족", "현금이 부족합니다\r\n\r\n필요 현금 " + Util.getUnitNumber((int)jObject["Data"]["it_AllShop"]) + " 만원\r\n현재 현금 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원", "확인");
                else go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 부족", "마계석이 부족합니다\r\n\r\n필요 마계석 " + Util.getUnitNumber((int)jObject["Data"]["it_AllShop"]) + " 개\r\n현재 마계석 " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개", "확인");
                go_ShopCount.SetActive(false);
            }
        }
        else if(st_Url == "DevilGoldBuy_v2")
        {
            // Clears the pending-purchase PlayerPrefs key and hides the loading overlay for every
            // result code, before the code is examined.
            PlayerPrefs.DeleteKey("it_DevilGoldBuying");
            go_LoadingShop.SetActive(false);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                setShopMoney();
                if (shopItemChange != null) shopItemChange();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 충전", "마계석 충전이\r\n완료 되었습니다!\r\n마계석 " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개", "확인");

            }

            // ALREADY syncs the balance the server reports but does not call the owner callback.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                setShopMoney();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 충전", "이미 결제 처리가\r\n완료된 영수증입니다", "확인");

            }

            // NOT_EXISTS leaves the balance untouched and only shows a popup.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 충전", "잘못된 영수증입니다\r\n불법 프로그램 사용 시\r\n법적인 책임이 있습니다", "확인");

            }
        }
        else if(st_Url == "NotifShop")
        {
            if(jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Clears the stored notification list so the dots stay off the next time the shop
                // opens.
                saveData.getNotifData().st_NotifShopIdxList = string.Empty;
            }
        }
        else if(st_Url == "DuplicateCheck")
        {
            if(jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                tx_DuplicateName.text = "사용 가능한 이름입니다";
                // Only this branch enables the set button; other codes leave it as it was.
                bt_NameSet.interactable = true;
            }
            else if(jObject["Header"]["Code"].ToString() == WWWHelper.DUPLICATED)
            {
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
        }
        else if(st_Url == "DevilkingNameChange")
        {
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // The new name and balance both come from the server response.
                saveData.getUserDevilkingData().st_UserDevilkingName = jObject["Data"]["st_UserDevilkingName"].ToString();
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().SubPlayEffectSound(Params.AudioClip.ItemGet);
                setShopMoney();
                if (shopItemChange != null) shopItemChange();
                go_NameChange.SetActive(false);

                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "이름 변경", "마왕 이름 변경 완료!\r\n새로운 마왕 이름\r\n" + saveData.getUserDevilkingData().st_UserDevilkingName, "확인");
            }
            else if(jObject["Header"]["Code"].ToString() == WWWHelper.DUPLICATED)
            {
                // DUPLICATED here disables the set button, so the user must check another name.
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
            else if(jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // NOT_EXISTS shows the shortage popup, then replaces the local balance with the
                // server's.
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 부족", "마계석이 부족합니다\r\n\r\n필요 마계석 " + Util.getUnitNumber(saveData.getDataShop(Params.ShopSort.NameChange).it_ShopDevilGold) + " 개\r\n현재 마계석 " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + " 개", "확인");
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
            }
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes from the singleton helper so it does not call into a destroyed shop.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }
}
