/*
 * Fills one event list entry from the saved event at a given index, with its layout chosen by the
 * event sort code. A notice (sort 0) shrinks the entry and hides the time and reward areas. Every
 * other sort shows the parsed start and finish times. Sort 1 builds one reward icon per
 * comma-separated item code, sorts 2 and 3 show a fixed sale line, and sort 4 shows a buff
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventItemControl : MonoBehaviour
{
    public Text tx_Title;

    public Text tx_Message;

    public Text tx_Time;

    public Transform tf_SubItemList;

    AudioControl audioControl;

    Object oj_EventSubItem;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sort codes above 4 still get the period text and the message, but the title keeps whatever
    /// text the prefab had.
    /// </summary>
    public void setData(int it_Index)
    {
        SaveData saveData = SaveData.Instance();

        SaveData.EventData eventData = saveData.getEventData(it_Index);

        tx_Message.text = eventData.st_EventMessage;

        if (eventData.it_EventSort == 0)
        {
            tx_Title.text = "[공지] " + eventData.st_EventTitle;

            // Keeps the current width and only sets the height to 110, the compact notice size.
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 110);

            tx_Time.gameObject.SetActive(false);

            tf_SubItemList.gameObject.SetActive(false);
        }
        else
        {
            // DateTime.Parse throws if either stored time string is not a readable date. It reads
            // with the current culture.
            System.DateTime dt_Start = System.DateTime.Parse(eventData.dt_EventStartTime);
            System.DateTime dt_Finish = System.DateTime.Parse(eventData.dt_EventFinishTime);

            tx_Time.text = "기간\r\n" + dt_Start.ToString("MM/dd HH:mm") + "부터 " + dt_Finish.ToString("MM/dd HH:mm") + "까지";
            
            if (eventData.it_EventSort == 1)
            {
                tx_Title.text = "[아이템] " + eventData.st_EventTitle;

                // The prefab is loaded again on each call and then reused for every reward icon in
                // the loop.
                oj_EventSubItem = Resources.Load("Prefabs/UIs/EventSubItem");

                // Sort and count lists are parallel, matched by position. The count list needs at
                // least as many entries as the sort list, or the count lookup goes out of range.
                string[] st_SubSortArray = eventData.st_EventSubSort.Split(new char[] { ',' });

                string[] st_SubCountArray = eventData.st_EventSubCount.Split(new char[] { ',' });

                for (int i = 0; i < st_SubSortArray.Length; i++)
                {
                    GameObject go_SubItem = Instantiate(oj_EventSubItem) as GameObject;

                    go_SubItem.transform.SetParent(tf_SubItemList);

                    go_SubItem.transform.localScale = new Vector3(1, 1, 1);

                    // Icons move right to left: entry 0 sits at x = 0, entry 1 at -70, entry 2 at
                    // -140.
                    go_SubItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * -70, 0);

                    // Item code scheme: 0 to 3 are single kinds, 10 to 19 are shop items, 100 to
                    // 199 are materials and 200 to 299 are weapons. Other codes keep the prefab's
                    // default sprite and text.
                    int it_ItemSort = int.Parse(st_SubSortArray[i]);

                    if(it_ItemSort == 0)
                    {
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;

                        // Money counts are parsed as long and formatted by Util.getUnitNumber,
                        // with 만원 as the unit.
                        go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "재산" + "\r\n" + Util.getUnitNumber(long.Parse(st_SubCountArray[i])) + " 만원";
                    }
                    else if(it_ItemSort == 1)
                    {
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;

                        go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "마계석" + "\r\n" + st_SubCountArray[i] + " 개";
                    }
                    else if (it_ItemSort == 2)
                    {
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;

                        go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "스킨 조각" + "\r\n" + st_SubCountArray[i] + " 개";
                    }
                    else if (it_ItemSort == 3)
                    {
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;

                        go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "경쟁전 티켓" + "\r\n" + st_SubCountArray[i] + " 개";
                    }
                    else if (it_ItemSort / 10 == 1)
                    {
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(it_ItemSort, 0), typeof(Sprite)) as Sprite;

                        // The ones digit selects the shop kind, for example code 13 gives ShopSort
                        // 3.
                        go_SubItem.transform.GetChild(0).GetComponent<Text>().text = Params.getShopName((Params.ShopSort)(it_ItemSort % 10)) + "\r\n" + st_SubCountArray[i] + " 개";
                    }
                    else if (it_ItemSort / 100 == 1)
                    {
                        // The last two digits are the material number, and its tens digit sets the
                        // grade. For example, code 123 gives material 23, which is grade 2 (희귀).
                        // Grades of 4 or higher leave the label text unset.
                        int it_MaterialSort = it_ItemSort % 100;

                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load(Params.getMaterialPath(it_MaterialSort), typeof(Sprite)) as Sprite;

                        if (it_MaterialSort / 10 == 0)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "일반 재료" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_MaterialSort / 10 == 1)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "고급 재료" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_MaterialSort / 10 == 2)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "희귀 재료" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_MaterialSort / 10 == 3)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "전설 재료" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                    }
                    else if (it_ItemSort / 100 == 2)
                    {
                        // Same two-digit split for weapons. For example, code 215 gives weapon 15,
                        // which is grade 1 (고급).
                        int it_WeaponSort = it_ItemSort % 100;

                        // The path is built from the two digits separately, so a leading zero is
                        // kept: code 205 loads "Images/UIs/Weapon/05", not "…/5".
                        go_SubItem.transform.GetComponent<Image>().sprite = Resources.Load("Images/UIs/Weapon/" + it_WeaponSort / 10 + "" + it_WeaponSort % 10, typeof(Sprite)) as Sprite;

                        if (it_WeaponSort / 10 == 0)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "일반 무기" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_WeaponSort / 10 == 1)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "고급 무기" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_WeaponSort / 10 == 2)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "희귀 무기" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                        else if (it_WeaponSort / 10 == 3)
                        {
                            go_SubItem.transform.GetChild(0).GetComponent<Text>().text = "전설 무기" + "\r\n" + st_SubCountArray[i] + " 개";
                        }
                    }
                }
            }
            else if (eventData.it_EventSort == 2)
            {
                tx_Title.text = "[상점 세일] " + eventData.st_EventTitle;

                // For the sale sorts, the reward list transform carries a Text component that
                // receives a fixed line in place of icons.
                tf_SubItemList.GetComponent<Text>().text = "상점 아이템 세일!";
            }
            else if (eventData.it_EventSort == 3)
            {
                tx_Title.text = "[마계석 추가 증정] " + eventData.st_EventTitle;

                tf_SubItemList.GetComponent<Text>().text = "마계석 구매 시 추가 증정!";
            }
            else if (eventData.it_EventSort == 4)
            {
                tx_Title.text = "[버프] " + eventData.st_EventTitle;

                // Exact string matches on the whole sub-sort field. Any other value, or a comma
                // list, leaves the buff text unset.
                if (eventData.st_EventSubSort == "0")
                {
                    tf_SubItemList.GetComponent<Text>().text = "회사 출근 버프 " + eventData.st_EventSubCount + "%";
                }
                if (eventData.st_EventSubSort == "1")
                {
                    tf_SubItemList.GetComponent<Text>().text = "세계 정복 버프 " + eventData.st_EventSubCount + "%";
                }
                if (eventData.st_EventSubSort == "2")
                {
                    tf_SubItemList.GetComponent<Text>().text = "정복자 버프 " + eventData.st_EventSubCount + "%";
                }
            }
        }
    }
}
