using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveData
{
    static private SaveData saveData;

    #region UserData
    /// <summary>
    /// 유저 데이터
    /// </summary>
    UserData userData;

    /// <summary>
    /// 생성자
    /// </summary>
    SaveData()
    {
        userData = JsonConvert.DeserializeObject<UserData>(PlayerPrefs.GetString("UserData"));
        userData = null;
    }
    
    /// <summary>
    /// 싱글톤
    /// </summary>
    /// <returns></returns>
    static public SaveData Instance()
    {
        if (saveData == null)
        {
            saveData = new SaveData();
        }

        return saveData;
    }
    
    /// <summary>
    /// 유저 토큰 얻기
    /// </summary>
    /// <returns></returns>
    public string getUserToken()
    {
        return PlayerPrefs.GetString("st_UserToken");
    }

    /// <summary>
    /// 유저 토큰 셋
    /// </summary>
    /// <param name="st_UserToken"></param>
    public void setUserToken(string st_UserToken)
    {
        PlayerPrefs.SetString("st_UserToken", st_UserToken);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 유저 데이터 얻기
    /// </summary>
    /// <returns></returns>
    public UserData getUserData()
    {
        NoUserData();

        return userData;
    }

    /// <summary>
    /// 모든 유저 데이터 셋
    /// </summary>
    /// <param name="st_Data"></param>
    /// <returns></returns>
    public UserData setAllUserData(string st_Data)
    {
        userData = JsonConvert.DeserializeObject<UserData>(st_Data);
        PlayerPrefs.SetString("UserData", st_Data);

        return userData;
    }

    /// <summary>
    /// 유저 데빌킹 데이터 얻기 
    /// </summary>
    /// <returns></returns>
    public UserDevilkingData getUserDevilkingData()
    {
        NoUserData();

        return userData.jo_UserDevilkingData;
    }

    /// <summary>
    /// 유저 캐릭터 데이터가 있는지
    /// </summary>
    /// <param name="chrSort"></param>
    /// <returns></returns>
    public bool hasUserChrDataByChrIdx(Params.ChrSort chrSort)
    {
        NoUserData();

        bool bl_Is = false;

        for (int i = 0; i < userData.ja_UserChrList.Length; i++)
        {
            bl_Is = userData.ja_UserChrList[i].it_ChrIdx == (int)chrSort;
            if (bl_Is)
            {
                break;
            }
        }

        return bl_Is;
    }

    /// <summary>
    /// 유저 캐릭터 데이터가 있는지
    /// </summary>
    /// <param name="it_UserChrIdx"></param>
    /// <returns></returns>
    public bool hasUserChrDataByUserChrIdx(int it_UserChrIdx)
    {
        NoUserData();

        bool bl_Is = false;

        for (int i = 0; i < userData.ja_UserChrList.Length; i++)
        {
            bl_Is = userData.ja_UserChrList[i].it_UserChrIdx == it_UserChrIdx;
            if (bl_Is)
            {
                break;
            }
        }

        return bl_Is;
    }

    /// <summary>
    /// 유저 캐릭터 데이터 얻기
    /// </summary>
    /// <param name="it_UserChrIdx"></param>
    /// <returns></returns>
    public UserChrData getUserChrDataByUserChrIdx(int it_UserChrIdx)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_UserChrList.Length; i++)
        {
            if (userData.ja_UserChrList[i].it_UserChrIdx == it_UserChrIdx)
            {
                return userData.ja_UserChrList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 유저 캐릭터 데이터 얻기
    /// </summary>
    /// <param name="chrSort"></param>
    /// <returns></returns>
    public UserChrData getUserChrDataByChrIdx(Params.ChrSort chrSort)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_UserChrList.Length; i++)
        {
            if (userData.ja_UserChrList[i].it_ChrIdx == (int)chrSort)
            {
                return userData.ja_UserChrList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 유저 캐릭터 데이터 추가
    /// </summary>
    /// <param name="st_UserChrData"></param>
    public void addUserChrData(string st_UserChrData)
    {
        NoUserData();

        UserChrData[] ja_UserChrList = new UserChrData[userData.ja_UserChrList.Length + 1];

        for (int i = 0; i < userData.ja_UserChrList.Length; i++)
        {
            ja_UserChrList[i] = userData.ja_UserChrList[i];
        }

        ja_UserChrList[ja_UserChrList.Length - 1] = JsonConvert.DeserializeObject<UserChrData>(st_UserChrData);

        userData.ja_UserChrList = ja_UserChrList;
    }

    /// <summary>
    /// 무기 데이터 추가
    /// </summary>
    /// <param name="st_WeaponData"></param>
    public void addWeaponData(string st_WeaponData)
    {
        NoUserData();

        WeaponData[] ja_WeaponList = new WeaponData[userData.ja_WeaponList.Length + 1];

        for (int i = 0; i < userData.ja_WeaponList.Length; i++)
        {
            ja_WeaponList[i] = userData.ja_WeaponList[i];
        }

        ja_WeaponList[ja_WeaponList.Length - 1] = JsonConvert.DeserializeObject<WeaponData>(st_WeaponData);

        userData.ja_WeaponList = ja_WeaponList;
    }

    /// <summary>
    /// 무기 데이터 설정
    /// </summary>
    /// <param name="it_WeaponIdx"></param>
    /// <param name="st_WeaponData"></param>
    public void setWeaponData(int it_WeaponIdx, string st_WeaponData)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_WeaponList.Length; i++)
        {
            if (userData.ja_WeaponList[i].it_WeaponIdx == it_WeaponIdx)
            {
                userData.ja_WeaponList[i] = JsonConvert.DeserializeObject<WeaponData>(st_WeaponData);
                
                return;
            }
        }
    }

    /// <summary>
    /// 무기 데이터 리스트 설정
    /// </summary>
    /// <param name="st_WeaponList"></param>
    public void setWeaponList(string st_WeaponList)
    {
        NoUserData();

        userData.ja_WeaponList = JsonConvert.DeserializeObject<WeaponData[]>(st_WeaponList);
    }

    /// <summary>
    /// 무기 데이터 삭제
    /// </summary>
    /// <param name="it_WeaponIdx"></param>
    public void removeWeaponData(int it_WeaponIdx)
    {
        NoUserData();

        WeaponData[] ja_WeaponList = new WeaponData[userData.ja_WeaponList.Length - 1];

        int it_Index = 0;

        for (int i = 0; i < userData.ja_WeaponList.Length; i++)
        {
            if(userData.ja_WeaponList[i].it_WeaponIdx != it_WeaponIdx)
            {
                ja_WeaponList[it_Index] = userData.ja_WeaponList[i];
                ++it_Index;
            }
        }

        userData.ja_WeaponList = ja_WeaponList;
    }

    /// <summary>
    /// 무기 데이터 얻기
    /// </summary>
    /// <param name="it_WeaponIdx"></param>
    /// <returns></returns>
    public WeaponData getWeaponData(int it_WeaponIdx)
    {
        NoUserData();
        
        for(int i = 0; i < userData.ja_WeaponList.Length; ++i)
        {
            if(userData.ja_WeaponList[i].it_WeaponIdx == it_WeaponIdx)
            {
                return userData.ja_WeaponList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 재료함 설정
    /// </summary>
    /// <param name="st_UserMaterialList"></param>
    public void setMaterialList(string st_UserMaterialList)
    {
        userData.ja_UserMaterialList = JsonConvert.DeserializeObject<int[][]>(st_UserMaterialList);
    }

    /// <summary>
    /// 유저 콤 전체 얻기
    /// </summary>
    /// <returns></returns>
    public ComData[] getComList()
    {
        NoUserData();

        return userData.ja_ComList;
    }

    /// <summary>
    /// 유저 콤 얻기
    /// </summary>
    /// <param name="it_ComPos"></param>
    /// <returns></returns>
    public ComData getComDataByComPos(int it_ComPos)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_ComList.Length; i++)
        {
            if(userData.ja_ComList[i].it_ComPos == it_ComPos)
            {
                return userData.ja_ComList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 유저 콤 얻기
    /// </summary>
    /// <param name="it_ComIdx"></param>
    /// <returns></returns>
    public ComData getComDataByComIdx(int it_ComIdx)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_ComList.Length; i++)
        {
            if (userData.ja_ComList[i].it_ComIdx == it_ComIdx)
            {
                return userData.ja_ComList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// 유저 콤 데이터 존재 여부 확인
    /// </summary>
    /// <param name="it_ComPos"></param>
    /// <returns></returns>
    public bool hasComDataByComPos(int it_ComPos)
    {
        NoUserData();

        bool bl_Is = false;

        for (int i = 0; i < userData.ja_ComList.Length; i++)
        {
            bl_Is = userData.ja_ComList[i].it_ComPos == it_ComPos;
            if(bl_Is)
            {
                break;
            }
        }

        return bl_Is;
    }

    /// <summary>
    /// 유저 콤 추가
    /// </summary>
    /// <param name="st_ComData"></param>
    public void addComData(string st_ComData)
    {
        NoUserData();

        ComData[] ja_ComList = new ComData[userData.ja_ComList.Length + 1];

        for (int i = 0; i < userData.ja_ComList.Length; i++)
        {
            ja_ComList[i] = userData.ja_ComList[i];
        }

        ja_ComList[ja_ComList.Length - 1] = JsonConvert.DeserializeObject<ComData>(st_ComData);

        userData.ja_ComList = ja_ComList;
    }

    /// <summary>
    /// 유저 콤 리스트 설정
    /// </summary>
    /// <param name="st_ComList"></param>
    public void setComList(string st_ComList)
    {
        NoUserData();

        userData.ja_ComList = JsonConvert.DeserializeObject<ComData[]>(st_ComList);
    }

    /// <summary>
    /// 유저 콤 데이터 삭제
    /// </summary>
    /// <param name="it_ComIdx"></param>
    public void removeComData(int it_ComIdx)
    {
        NoUserData();

        ComData[] ja_ComList = new ComData[userData.ja_ComList.Length - 1];

        int it_Index = 0;

        for(int i = 0; i < userData.ja_ComList.Length; i++)
        {
            if(userData.ja_ComList[i].it_ComIdx != it_ComIdx)
            {
                ja_ComList[it_Index] = userData.ja_ComList[i];
                ++it_Index;
            }
        }
        
        userData.ja_ComList = ja_ComList;
    }

    /// <summary>
    /// 상점 정보 얻기
    /// </summary>
    /// <param name="shopSort"></param>
    /// <returns></returns>
    public DataShop getDataShop(Params.ShopSort shopSort)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_DataShopList.Length; i++)
        {
            if (userData.ja_DataShopList[i].it_ShopIdx == (int)shopSort)
            {
                return userData.ja_DataShopList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 스킨 상점 데이터 가져오기
    /// </summary>
    /// <param name="it_ChrIdx"></param>
    /// <param name="it_SkinIdx"></param>
    /// <returns></returns>
    public DataShop getDataSkin(int it_ChrIdx, int it_SkinIdx)
    {
        NoUserData();

        int it_ShopIdx = 1000 + ((it_ChrIdx + 1) * 100) + it_SkinIdx;

        for (int i = 0; i < userData.ja_DataShopList.Length; i++)
        {
            if (userData.ja_DataShopList[i].it_ShopIdx == it_ShopIdx)
            {
                return userData.ja_DataShopList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 교환 상품 정보 얻기
    /// </summary>
    /// <param name="exchange"></param>
    /// <returns></returns>
    public DataDevilGold getDataExchange(Params.Exchange exchange)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_DataDevilGoldList.Length; i++)
        {
            if (userData.ja_DataDevilGoldList[i].it_DevilGoldIdx == (int)exchange)
            {
                return userData.ja_DataDevilGoldList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 유저 상점 구매횟수
    /// </summary>
    /// <param name="shopSort"></param>
    /// <returns></returns>
    public int getUserShopCount(Params.ShopSort shopSort)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_UserShopList.Length; i++)
        {
            if (userData.ja_UserShopList[i].it_ShopIdx == (int)shopSort)
            {
                return userData.ja_UserShopList[i].it_ShopCount;
            }
        }

        return 0;
    }

    /// <summary>
    /// 유저 상점 구매횟수
    /// </summary>
    /// <param name="it_ShopSort"></param>
    /// <returns></returns>
    public int getUserShopCount(int it_ShopSort)
    {
        NoUserData();

        for (int i = 0; i < userData.ja_UserShopList.Length; i++)
        {
            if (userData.ja_UserShopList[i].it_ShopIdx == it_ShopSort)
            {
                return userData.ja_UserShopList[i].it_ShopCount;
            }
        }

        return 0;
    }

    /// <summary>
    /// 유저 상점 구매횟수 설정
    /// </summary>
    /// <param name="shopSort"></param>
    /// <param name="it_ShopCount"></param>
    public void setUserShopCount(Params.ShopSort shopSort, int it_ShopCount)
    {
        NoUserData();

        bool bl_Is = false;

        for (int i = 0; i < userData.ja_UserShopList.Length; i++)
        {
            if (userData.ja_UserShopList[i].it_ShopIdx == (int)shopSort)
            {
                bl_Is = true;
                userData.ja_UserShopList[i].it_ShopCount = it_ShopCount;
                break;
            }
        }

        if (!bl_Is)
        {
            UserShopData[] userShopDatas = new UserShopData[userData.ja_UserShopList.Length + 1];

            for (int i = 0; i < userData.ja_UserShopList.Length; i++)
            {
                userShopDatas[i] = userData.ja_UserShopList[i];
            }

            userShopDatas[userShopDatas.Length - 1] = new UserShopData();
            userShopDatas[userShopDatas.Length - 1].it_ShopIdx = (int)shopSort;
            userShopDatas[userShopDatas.Length - 1].it_ShopCount = it_ShopCount;

            userData.ja_UserShopList = userShopDatas;
        }
    }

    /// <summary>
    /// 스킨 추가
    /// </summary>
    /// <param name="it_ShopIdx"></param>
    public void addSkin(int it_ShopIdx)
    {
        NoUserData();

        bool bl_Is = false;

        for (int i = 0; i < userData.ja_UserShopList.Length; i++)
        {
            if (userData.ja_UserShopList[i].it_ShopIdx == it_ShopIdx)
            {
                bl_Is = true;
                break;
            }
        }

        if (!bl_Is)
        {
            UserShopData[] userShopDatas = new UserShopData[userData.ja_UserShopList.Length + 1];

            for (int i = 0; i < userData.ja_UserShopList.Length; i++)
            {
                userShopDatas[i] = userData.ja_UserShopList[i];
            }

            userShopDatas[userShopDatas.Length - 1] = new UserShopData();
            userShopDatas[userShopDatas.Length - 1].it_ShopIdx = it_ShopIdx;
            userShopDatas[userShopDatas.Length - 1].it_ShopCount = 1;

            userData.ja_UserShopList = userShopDatas;
        }
    }

    /// <summary>
    /// 유저 스킨 보유 여부
    /// </summary>
    /// <param name="it_ChrIdx"></param>
    /// <param name="it_SkinIdx"></param>
    /// <returns></returns>
    public bool isExistSkin(int it_ChrIdx, int it_SkinIdx)
    {
        NoUserData();

        int it_ShopIdx = 1000 + ((it_ChrIdx + 1) * 100) + it_SkinIdx;  // 스킨 Shop IDX 구하기
        
        return it_SkinIdx == 0 || saveData.getUserShopCount(it_ShopIdx) > 0;  // 스킨이 0번이거나 보유횟수가 0보다 큰 경우 // 0번은 디폴트
    }

    /// <summary>
    /// 보유 스킨 개수 얻기
    /// </summary>
    /// <param name="it_ChrIdx"></param>
    /// <returns></returns>
    public int getBoughtSkinCount(int it_ChrIdx)
    {
        int it_Index = 1;
        int it_SkinCount = 1;

        while (true)
        {
            if (saveData.getDataSkin(it_ChrIdx, it_Index) == null)            
                break;

            if(saveData.isExistSkin(it_ChrIdx, it_Index))
            {
                ++it_SkinCount;
            }

            ++it_Index;
        }

        return it_SkinCount;
    }

    /// <summary>
    /// 유저 알림 정보 얻기
    /// </summary>
    /// <returns></returns>
    public NotifData getNotifData()
    {
        NoUserData();

        return userData.jo_NotifData;
    }

    /// <summary>
    /// 유저 콤 협력 정보 얻기
    /// </summary>
    /// <returns></returns>
    public CooperationData[] getCooperationList()
    {
        NoUserData();

        return userData.ja_CooperationList;
    }

    /// <summary>
    /// 유저 콤 협력 정보 얻기
    /// </summary>
    /// <param name="it_ComIdx"></param>
    /// <returns></returns>
    public CooperationData getCooperationData(int it_ComIdx)
    {
        NoUserData();

        CooperationData cooperationData = null;

        if (userData.ja_CooperationList != null)
        {
            for (int i = 0; i < userData.ja_CooperationList.Length; ++i)
            {
                if (userData.ja_CooperationList[i].it_ComIdx == it_ComIdx)
                {
                    cooperationData = userData.ja_CooperationList[i];
                    break;
                }
            }
        }

        return cooperationData;
    }

    /// <summary>
    /// 유저 콤 협력 정보 얻기
    /// </summary>
    /// <param name="st_UserDevilkingName"></param>
    /// <returns></returns>
    public CooperationData getCooperationData(string st_UserDevilkingName)
    {
        NoUserData();

        CooperationData cooperationData = null;

        if (userData.ja_CooperationList != null)
        {
            for (int i = 0; i < userData.ja_CooperationList.Length; ++i)
            {
                if (userData.ja_CooperationList[i].st_UserDevilkingName == st_UserDevilkingName)
                {
                    cooperationData = userData.ja_CooperationList[i];
                    break;
                }
            }
        }

        return cooperationData;
    }

    /// <summary>
    /// 유저 콤 협력 리스트 추가
    /// </summary>
    /// <param name="it_ComIdx"></param>
    /// <param name="st_UserDevilkingName"></param>
    /// <param name="it_UserDevilkingFame"></param>
    /// <returns></returns>
    public CooperationData[] addCooperationData(int it_ComIdx, string st_UserDevilkingName, int it_UserDevilkingFame)
    {
        if(userData.ja_CooperationList == null)
        {
            userData.ja_CooperationList = new CooperationData[1];

            CooperationData cooperationData = new CooperationData();

            cooperationData.it_ComIdx = it_ComIdx;
            cooperationData.st_UserDevilkingName = st_UserDevilkingName;
            cooperationData.it_UserDevilkingFame = it_UserDevilkingFame;

            userData.ja_CooperationList[0] = cooperationData;
        }
        else
        {
            bool bl_Is = false;

            for(int i = 0; i < userData.ja_CooperationList.Length; i++)
            {
                if(userData.ja_CooperationList[i].it_ComIdx == it_ComIdx)
                {
                    bl_Is = true;
                    break;
                }
            }

            if (!bl_Is)
            {
                CooperationData[] cooperationDatas = new CooperationData[userData.ja_CooperationList.Length + 1];

                for(int i = 0; i < userData.ja_CooperationList.Length; i++)
                {
                    cooperationDatas[i] = userData.ja_CooperationList[i];
                }

                CooperationData cooperationData = new CooperationData();

                cooperationData.it_ComIdx = it_ComIdx;
                cooperationData.st_UserDevilkingName = st_UserDevilkingName;
                cooperationData.it_UserDevilkingFame = it_UserDevilkingFame;

                cooperationDatas[cooperationDatas.Length - 1] = cooperationData;

                userData.ja_CooperationList = cooperationDatas;
            }
        }

        return userData.ja_CooperationList;
    }

    /// <summary>
    /// 유저 콤 협력 리스트 삭제
    /// </summary>
    /// <param name="it_ComIdx"></param>
    /// <returns></returns>
    public CooperationData[] removeCooperationData(int it_ComIdx)
    {
        if (userData.ja_CooperationList == null)
        {
            userData.ja_CooperationList = new CooperationData[0];
        }
        else
        {
            CooperationData[] cooperationDatas = new CooperationData[userData.ja_CooperationList.Length];

            int it_Index = 0;

            for (int i = 0; i < userData.ja_CooperationList.Length; i++)
            {
                if(userData.ja_CooperationList[i].it_ComIdx != it_ComIdx)
                {
                    cooperationDatas[it_Index] = userData.ja_CooperationList[i];
                    ++it_Index;
                }
            }

            System.Array.Resize(ref cooperationDatas, it_Index);

            userData.ja_CooperationList = cooperationDatas;
        }

        return userData.ja_CooperationList;
    }

    /// <summary>
    /// 유저 콤 협력 리스트 삭제
    /// </summary>
    /// <param name="st_UserDevilkingName"></param>
    /// <returns></returns>
    public CooperationData[] removeCooperationData(string st_UserDevilkingName)
    {
        if (userData.ja_CooperationList == null)
        {
            userData.ja_CooperationList = new CooperationData[0];
        }
        else
        {
            CooperationData[] cooperationDatas = new CooperationData[userData.ja_CooperationList.Length];

            int it_Index = 0;

            for (int i = 0; i < userData.ja_CooperationList.Length; i++)
            {
                if (userData.ja_CooperationList[i].st_UserDevilkingName != st_UserDevilkingName)
                {
                    cooperationDatas[it_Index] = userData.ja_CooperationList[i];
                    ++it_Index;
                }
            }

            System.Array.Resize(ref cooperationDatas, it_Index);

            userData.ja_CooperationList = cooperationDatas;
        }

        return userData.ja_CooperationList;
    }

    /// <summary>
    /// 유저 콤 협력 리스트 설정
    /// </summary>
    /// <param name="st_CooperationList"></param>
    /// <returns></returns>
    public CooperationData[] setCooperationList(string st_CooperationList)
    {
        NoUserData();

        userData.ja_CooperationList = JsonConvert.DeserializeObject<CooperationData[]>(st_CooperationList);

        return userData.ja_CooperationList;
    }

    /// <summary>
    /// 이벤트 리스트 설정
    /// </summary>
    /// <param name="st_EventList"></param>
    public void setEventList(string st_EventList)
    {
        NoUserData();

        userData.ja_EventList = JsonConvert.DeserializeObject<EventData[]>(st_EventList);
    }

    /// <summary>
    /// 이벤트 리스트 얻기
    /// </summary>
    /// <returns></returns>
    public EventData[] getEventList()
    {
        NoUserData();

        return userData.ja_EventList;
    }

    /// <summary>
    /// 이벤트 데이터 얻기
    /// </summary>
    /// <param name="it_Index"></param>
    /// <returns></returns>
    public EventData getEventData(int it_Index)
    {
        NoUserData();

        return userData.ja_EventList[it_Index];
    }

    /// <summary>
    /// 유저 카드 저장
    /// </summary>
    /// <param name="st_UserCardList"></param>
    public void setUserCardList(string st_UserCardList)
    {
        NoUserData();

        userData.ja_UserCardList = JsonConvert.DeserializeObject<UserCardData[]>(st_UserCardList);
    }

    /// <summary>
    /// 유저 카드 데이터 얻기
    /// </summary>
    /// <param name="it_Position"></param>
    /// <returns></returns>
    public UserCardData getUserCardData(int it_Position)
    {
        UserCardData userCardData = null;

        for(int i = 0; i < userData.ja_UserCardList.Length; ++i)
        {
            if (userData.ja_UserCardList[i].it_CardPos == it_Position)
            {
                userCardData = userData.ja_UserCardList[i];
                break;
            }
        }

        return userCardData;
    }
    #endregion

    void NoUserData()
    {
        if (userData == null && SceneManager.GetActiveScene().name != "Loading")
        {
            SceneManager.LoadScene("Loading");
        }
    }

    /// <summary>
    /// DTO
    /// 유저 데이터
    /// </summary>
    public class UserData
    {
        public UserData()
        {

        }

        /// <summary>
        /// 유저 인덱스
        /// </summary>
        public int it_UserIdx { get; set; }

        /// <summary>
        /// 유저 아이디
        /// </summary>
        public string st_UserId { get; set; }

        /// <summary>
        /// 튜토리얼 황혼
        /// </summary>
        public int it_UserTutorialWatch { get; set; }

        /// <summary>
        /// 최근 대표 캐릭터
        /// </summary>
        public int it_UserChrMain { get; set; }

        /// <summary>
        /// 유저 메달
        /// 쉼표 스플릿
        /// </summary>
        public string st_UserMedalList { get; set; }

        /// <summary>
        /// 유저 머니
        /// </summary>
        public long lg_UserMoney { get; set; }

        /// <summary>
        /// 유저 데빌 골드
        /// </summary>
        public int it_UserDevilGold { get; set; }

        /// <summary>
        /// 유저 스킨 조각
        /// </summary>
        public int it_UserSkinPiece { get; set; }

        /// <summary>
        /// 유저 대인전 입장권
        /// </summary>
        public int it_UserPVETicket { get; set; }

        /// <summary>
        /// 유저 택시 횟수
        /// </summary>
        public int it_UserTaxiTicket { get; set; }

        /// <summary>
        /// 유저 피로도 위치, 카운트 저장
        /// </summary>
        public int it_UserFatigue { get; set; }

        /// <summary>
        /// 유저 피로도 회복 시간
        /// </summary>
        public string dt_UserFatigueTime { get; set; }

        /// <summary>
        /// 유저 친구 수령 횟수
        /// </summary>
        public int it_UserFriendReceive { get; set; }

        /// <summary>
        /// 유저 페이스북 성공시간
        /// </summary>
        public string dt_UserFacebookSyncTime { get; set; }

        /// <summary>
        /// 유저 트위터 성공시간
        /// </summary>
        public string dt_UserTwitterSyncTime { get; set; }

        /// <summary>
        /// 이전 유저 랭킹
        /// </summary>
        public int it_PreUserRank { get; set; }

        /// <summary>
        /// 현재 유저 랭킹
        /// </summary>
        public long lg_UserRank { get; set; }

        /// <summary>
        /// 유저 랭킹 표시용 포지션
        /// </summary>
        public float fl_UserPosition { get; set; }

        /// <summary>
        /// 유저 데빌킹 포인트
        /// </summary>
        public double db_UserDevilPoint { get; set; }

        /// <summary>
        /// 유저 데빌킹 등수
        /// </summary>
        public int it_UserDevilRank { get; set; }

        /// <summary>
        /// 유저 데빌킹 데이터
        /// </summary>
        public UserDevilkingData jo_UserDevilkingData { get; set; }

        /// <summary>
        /// 유저 캐릭터 리스트
        /// </summary>
        public UserChrData[] ja_UserChrList { get; set; }

        /// <summary>
        /// 무기 리스트
        /// </summary>
        public WeaponData[] ja_WeaponList { get; set; }

        /// <summary>
        /// 재료함 리스트
        /// </summary>
        public int[][] ja_UserMaterialList { get; set; }

        /// <summary>
        /// 유저 콤 리스트
        /// </summary>
        public ComData[] ja_ComList { get; set; }

        /// <summary>
        /// 유저 상점 리스트
        /// </summary>
        public DataShop[] ja_DataShopList { get; set; }

        /// <summary>
        /// 데빌골드 교환 데이터 리스트
        /// </summary>
        public DataDevilGold[] ja_DataDevilGoldList { get; set; }

        /// <summary>
        /// 유저 구매 내역 리스트
        /// </summary>
        public UserShopData[] ja_UserShopList { get; set; }

        /// <summary>
        /// 유저 보상 이벤트 리스트
        /// </summary>
        public EventData[] ja_EventList { get; set; }

        /// <summary>
        /// 유저 알림내역
        /// </summary>
        public NotifData jo_NotifData { get; set; }

        /// <summary>
        /// 유저 콤 협력 정보 리스트
        /// </summary>
        public CooperationData[] ja_CooperationList { get; set; }

        /// <summary>
        /// 유저 업적 정보, 12개
        /// 도전_1_진행_3_보상받음_0_0_0_0_0_0_0_0_0_0_0
        /// </summary>
        public string st_UserAchieveList { get; set; }

        /// <summary>
        /// 유저 콤 완료 횟수
        /// </summary>
        public int it_UserComRunCount { get; set; }

        /// <summary>
        /// 유저 기록갱신 랭킹
        /// </summary>
        public int it_UserRuleTheWorldMaxRank { get; set; }

        /// <summary>
        /// 유저 기록갱신 횟수
        /// </summary>
        public int it_UserRuleTheWorldCount { get; set; }

        /// <summary>
        /// 유저 기록갱신 승리 횟수
        /// </summary>
        public int it_UserRuleTheWorldWinCount { get; set; }

        /// <summary>
        /// 유저 퀴즈 완료 횟수
        /// </summary>
        public int it_UserQuizCount { get; set; }

        /// <summary>
        /// 유저 페이스북 업로드
        /// </summary>
        public int it_UserFacebookUpload { get; set; }

        /// <summary>
        /// 유저 트위터 업로드
        /// </summary>
        public int it_UserTwitterUpload { get; set; }

        /// <summary>
        /// 유저 등록 친구수
        /// </summary>
        public int it_UserFriendCount { get; set; }

        /// <summary>
        /// 유저 콤 생산수
        /// </summary>
        public int it_UserComCount { get; set; }

        /// <summary>
        /// 유저 콤 판매횟수
        /// </summary>
        public int it_UserComSellCount { get; set; }

        /// <summary>
        /// 유저 콤레벨 30 도달횟수
        /// </summary>
        public int it_UserComLevel30Count { get; set; }

        /// <summary>
        /// 유저 콤 최고 레벨
        /// </summary>
        public int it_UserComMaxLevel { get; set; }

        /// <summary>
        /// 유저 콤 최고레벨로 판매
        /// </summary>
        public int it_UserComSellMaxLevel { get; set; }

        /// <summary>
        /// 유저 도펠리뇽 구매횟수
        /// </summary>
        public int it_UserDomperignonCount { get; set; }

        /// <summary>
        /// 일일미션 달리기완료
        /// </summary>
        public int it_UserDailyMissionRun { get; set; }

        /// <summary>
        /// 일일미션 콤보수집
        /// </summary>
        public int it_UserDailyMissionCombo { get; set; }

        /// <summary>
        /// 일일미션 대인전 승리
        /// </summary>
        public int it_UserDailyMissionPVE { get; set; }

        /// <summary>
        /// 일일미션 기록경신
        /// </summary>
        public int it_UserDailyMissionRuleTheWorld { get; set; }

        /// <summary>
        /// 일일미션 자름 위주
        /// </summary>
        public int it_UserDailyMissionInsentive { get; set; }

        /// <summary>
        /// 일일미션 리스트 눌름
        /// </summary>
        public int it_UserDailyMissionIdx { get; set; }

        /// <summary>
        /// 일일미션 체팅 저장, "성공 경우" 신청한 값과 주간 넘어감 시를 표시해줌
        /// 비교해서 표시해줌
        /// </summary>
        public string dt_UserDailyMissionTime { get; set; }

        /// <summary>
        /// 기록경신 버프
        /// </summary>
        public string dt_RuleTheWorldBuffTime { get; set; }

        /// <summary>
        /// 광고 플레이 종료 시간
        /// </summary>
        public string dt_UserADFreeFinishTime { get; set; }

        /// <summary>
        /// 유저 카드 갱신 시간
        /// </summary>
        public string dt_UserCardTime { get; set; }

        /// <summary>
        /// 유저 카드 리스트
        /// </summary>
        public UserCardData[] ja_UserCardList { get; set; }

        /// <summary>
        /// 유저 PVE 시간 갱신
        /// </summary>
        public string dt_UserPVETime { get; set; }

        /// <summary>
        /// 유저 랭크 데이터
        /// </summary>
        public RankData[] ja_RankList { get; set; }

        /// <summary>
        /// 유저 캐릭터 랭크 데이터
        /// </summary>
        public UserChrRankData[] ja_UserChrRankList { get; set; }
    }

    /// <summary>
    /// DTO
    /// 유저 데빌킹 데이터
    /// </summary>
    public class UserDevilkingData
    {
        public UserDevilkingData()
        {

        }

        /// <summary>
        /// 유저 데빌킹 이름
        /// </summary>
        public string st_UserDevilkingName { get; set; }

        /// <summary>
        /// 유저 데빌킹 등급
        /// </summary>
        public int it_UserDevilkingRank { get; set; }

        /// <summary>
        /// 유저 데빌킹 경험치
        /// </summary>
        public int it_UserDevilkingEXE { get; set; }

        /// <summary>
        /// 유저 데빌킹 최고 경험치
        /// </summary>
        public int it_UserDevilkingMaxEXE { get; set; }

        /// <summary>
        /// 유저 데빌킹 명성 수치
        /// </summary>
        public int it_UserDevilkingFame { get; set; }

        /// <summary>
        /// 유저 데빌킹 사용 가능 스킬
        /// </summary>
        public int it_UserDevilkingUsableSkillIdx { get;set; }

        /// <summary>
        /// 유저 데빌킹 사용하는 스킬
        /// </summary>
        public int it_UserDevilkingUseSkillIdx { get; set; }

        /// <summary>
        /// 유저 데빌킹 스킨 인덱스
        /// </summary>
        public int it_UserDevilkingSkinIdx { get; set; }

        /// <summary>
        /// 유저 데빌킹 새 콤 장르
        /// </summary>
        public int it_UserDevilkingNewComSort { get; set; }

        /// <summary>
        /// 유저 데빌킹 최고 속도
        /// </summary>
        public int it_UserDevilkingMaxSpeed { get; set; }

        /// <summary>
        /// 유저 데빌킹 가속
        /// </summary>
        public int it_UserDevilkingAccel { get; set; }

        /// <summary>
        /// 유저 데빌킹 마나
        /// </summary>
        public int it_UserDevilkingMana { get; set; }

        /// <summary>
        /// 유저 데빌킹 회피
        /// </summary>
        public int it_UserDevilkingAvoid { get; set; }

        /// <summary>
        /// 유저 데빌킹 분노
        /// </summary>
        public int it_UserDevilkingFury { get; set; }

        /// <summary>
        /// 유저 데빌킹 행운
        /// </summary>
        public int it_UserDevilkingLucky { get; set; }

        /// <summary>
        /// 유저 데빌킹 근력
        /// </summary>
        public int it_UserDevilkingStrength { get; set; }

        /// <summary>
        /// 유저 데빌킹 지력
        /// </summary>
        public int it_UserDevilkingPower { get; set; }

        /// <summary>
        /// 유저 데빌킹 강화 횟수
        /// </summary>
        public int it_UserDevilkingReinforceCount { get; set; }

        /// <summary>
        /// 유저 데빌킹 추가 수치 최고 속도
        /// </summary>
        public int it_UserDevilkingAddMaxSpeed { get; set; }

        /// <summary>
        /// 유저 데빌킹 추가 수치 가속
        /// </summary>
        public int it_UserDevilkingAddAccel { get; set; }

        /// <summary>
        /// 유저 데빌킹 추가 수치 마나
        /// </summary>
        public int it_UserDevilkingAddMana { get; set; }

        /// <summary>
        /// 유저 데빌킹 추가 수치 회피
        /// </summary>
        public int it_UserDevilkingAddAvoid { get; set; }

        /// <summary>
        /// 유저 데빌킹 무기 인덱스
        /// </summary>
        public int it_UserDevilkingWeaponIdx { get; set; }
    }

    /// <summary>
    /// DTO
    /// 유저 캐릭터 데이터
    /// </summary>
    public class UserChrData
    {
        public UserChrData()
        {
            
        }

        /// <summary>
        /// 유저 캐릭터 인덱스
        /// </summary>
        public int it_UserChrIdx { get; set; }

        /// <summary>
        /// 캐릭터 인덱스
        /// </summary>
        public int it_ChrIdx { get; set; }

        /// <summary>
        /// 활성화 주문서 1
        /// </summary>
        public int it_UserChrActive1 { get; set; }

        /// <summary>
        /// 활성화 주문서 2
        /// </summary>
        public int it_UserChrActive2 { get; set; }

        /// <summary>
        /// 활성화 주문서 3
        /// </summary>
        public int it_UserChrActive3 { get; set; }
        
        /// <summary>
        /// 캐릭터 활성화 상태
        /// </summary>
        public int it_UserChrActive { get; set; }

        /// <summary>
        /// 캐릭터 스킨 인덱스
        /// </summary>
        public int it_UserChrSkinIdx { get; set; }

        /// <summary>
        /// 캐릭터 강화 횟수
        /// </summary>
        public int it_UserChrReinforceCount { get; set; }

        /// <summary>
        /// 캐릭터 추가 수치 최고 속도
        /// </summary>
        public int it_UserChrAddMaxSpeed { get; set; }

        /// <summary>
        /// 캐릭터 추가 수치 가속
        /// </summary>
        public int it_UserChrAddAccel { get; set; }

        /// <summary>
        /// 캐릭터 추가 수치 마나
        /// </summary>
        public int it_UserChrAddMana { get; set; }

        /// <summary>
        /// 캐릭터 추가 수치 회피
        /// </summary>
        public int it_UserChrAddAvoid { get; set; }

        /// <summary>
        /// 유저 캐릭터 레벨
        /// </summary>
        public int it_UserChrLevel { get; set; }

        /// <summary>
        /// 유저 캐릭터 경험치
        /// </summary>
        public int it_UserChrExe { get; set; }

        /// <summary>
        /// 캐릭터 무기 인덱스
        /// </summary>
        public int it_UserChrWeaponIdx { get; set; }

        /// <summary>
        /// 캐릭터 버프 횟수
        /// </summary>
        public int it_UserChrBuffCount { get; set; }

        /// <summary>
        /// 캐릭터 달리기 횟수
        /// </summary>
        public int it_UserChrRunCount { get; set; }
        
        /// <summary>
        /// 캐릭터 최고 속도
        /// </summary>
        public int it_ChrMaxSpeed { get; set; }

        /// <summary>
        /// 캐릭터 가속
        /// </summary>
        public int it_ChrAccel { get; set; }

        /// <summary>
        /// 캐릭터 마나
        /// </summary>
        public int it_ChrMana { get; set; }

        /// <summary>
        /// 캐릭터 회피
        /// </summary>
        public int it_ChrAvoid { get; set; }

        /// <summary>
        /// 캐릭터 분노
        /// </summary>
        public int it_ChrFury { get; set; }

        /// <summary>
        /// 캐릭터 행운
        /// </summary>
        public int it_ChrLucky { get; set; }

        /// <summary>
        /// 캐릭터 근력(공격력 증가)
        /// </summary>
        public int it_ChrStrength { get; set; }

        /// <summary>
        /// 캐릭터 지력(마나회복 증가)
        /// </summary>
        public int it_ChrPower { get; set; }

        /// <summary>
        /// 캐릭터 스킬
        /// </summary>
        public int it_ChrSkillIdx { get; set; }

        /// <summary>
        /// 유저 캐릭터 강화, 졸개 횟수
        /// </summary>
        public int it_ChrMaxReinforceCount { get; set; }

        /// <summary>
        /// 유저 버프 시간
        /// 증폭시간
        /// </summary>
        public string dt_UserChrBuffTime { get; set; }

        /// <summary>
        /// 유저 캐릭터 갱신 시간
        /// </summary>
        public string dt_UserChrRefreshTime { get; set; }
    }

    /// <summary>
    /// DTO
    /// 유저 무기 데이터
    /// </summary>
    public class WeaponData
    {
        public WeaponData()
        {
        }

        /// <summary>
        /// 무기 인덱스
        /// </summary>
        public int it_WeaponIdx { get; set; }

        /// <summary>
        /// 무기 장착 여부
        /// </summary>
        public int it_WeaponSelect { get; set; }

        /// <summary>
        /// 무기 랭크
        /// </summary>
        public int it_WeaponRank { get; set; }

        /// <summary>
        /// 무기 레벨
        /// max 9
        /// </summary>
        public int it_WeaponLevel { get; set; }

        /// <summary>
        /// 무기 스탯 순서
        /// </summary>
        public int it_WeaponStatOrder { get; set; }

        /// <summary>
        /// 무기 분노
        /// </summary>
        public int it_WeaponFury { get; set; }

        /// <summary>
        /// 무기 행유
        /// </summary>
        public int it_WeaponLucky { get; set; }

        /// <summary>
        /// 무기 근력
        /// </summary>
        public int it_WeaponStrength { get; set; }

        /// <summary>
        /// 무기 지력
        /// </summary>
        public int it_WeaponPower { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 콤 데이터
    /// </summary>
    public class ComData
    {
        public ComData()
        {

        }

        /// <summary>
        /// 유저 콤 인덱스
        /// </summary>
        public int it_ComIdx { get; set; }

        /// <summary>
        /// 유저 콤 위치
        /// </summary>
        public int it_ComPos { get; set; }

        /// <summary>
        /// 유저 콤 지역, 수역
        /// </summary>
        public int it_ComArea { get; set; }

        /// <summary>
        /// 유저 콤 레벨
        /// </summary>
        public int it_ComLevel { get; set; }

        /// <summary>
        /// 유저 콤 장르
        /// </summary>
        public int it_ComSort { get; set; }
        
        /// <summary>
        /// 유저 콤 이름
        /// </summary>
        public string st_ComName { get; set; }

        /// <summary>
        /// 유저 콤 캐릭터 1
        /// </summary>
        public int it_ComChr1 { get; set; }

        /// <summary>
        /// 유저 콤 캐릭터 2
        /// </summary>
        public int it_ComChr2 { get; set; }

        /// <summary>
        /// 유저 콤 최대 규모
        /// </summary>
        public long lg_ComMaxSize { get; set; }

        /// <summary>
        /// 유저 콤 현재 규모
        /// </summary>
        public long lg_ComCurrentSize { get; set; }

        /// <summary>
        /// 유저 콤 플레이 횟수
        /// </summary>
        public int it_ComPlayCount { get; set; }

        /// <summary>
        /// 유저 콤 보수
        /// </summary>
        public long lg_ComPay { get; set; }

        /// <summary>
        /// 유저 콤 향상비용
        /// </summary>
        public long lg_ComUpgradeMoney { get; set; }

        /// <summary>
        /// 유저 콤 부스트 시간
        /// </summary>
        public string dt_ComBoostTime { get; set; }

        /// <summary>
        /// 유저 콤 완료 시간
        /// </summary>
        public string dt_ComRefreshTime { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 상점 데이터
    /// </summary>
    public class DataShop
    {
        public DataShop()
        {

        }

        /// <summary>
        /// 인덱스
        /// </summary>
        public int it_ShopIdx { get; set; }

        /// <summary>
        /// 가격
        /// </summary>
        public int it_ShopMoney { get; set; }

        /// <summary>
        /// 가격
        /// </summary>
        public int it_ShopDevilGold { get; set; }

        /// <summary>
        /// 하루 구매 가본 횟수
        /// </summary>
        public int it_ShopSale { get; set; }

        /// <summary>
        /// 하루 구매 시작 시간
        /// </summary>
        public string dt_ShopSaleStart { get; set; }

        /// <summary>
        /// 하루 구매 종료 시간
        /// </summary>
        public string dt_ShopSaleFinish { get; set; }
    }

    /// <summary>
    /// Dto
    /// 데빌골드 교환 데이터
    /// </summary>
    public class DataDevilGold
    {
        public DataDevilGold()
        {

        }

        /// <summary>
        /// 인덱스
        /// </summary>
        public int it_DevilGoldIdx { get; set; }

        /// <summary>
        /// 가격
        /// </summary>
        public int it_DevilGold { get; set; }

        /// <summary>
        /// 하루 구매 가본 횟수
        /// </summary>
        public int it_DevilGoldSale { get; set; }

        /// <summary>
        /// 하루 구매 시작 시간
        /// </summary>
        public string dt_DevilGoldSaleStart { get; set; }

        /// <summary>
        /// 하루 구매 종료 시간
        /// </summary>
        public string dt_DevilGoldSaleFinish { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 상점 데이터
    /// </summary>
    public class UserShopData
    {
        public UserShopData()
        {

        }

        public int it_ShopIdx { get; set; }
        public int it_ShopCount { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 알림 데이터
    /// </summary>
    public class NotifData
    {
        public NotifData()
        {

        }

        /// <summary>
        /// 데빌킹 스킬 인덱스
        /// </summary>
        public int it_NotifDevilkingSkillIdx { get; set; }

        /// <summary>
        /// 데빌킹 메달리스트
        /// </summary>
        public string st_NotifDevilkingMedalIdxList { get; set; }

        /// <summary>
        /// 캐릭터 강화 가능
        /// </summary>
        public int it_NotifChrReinforceCount { get; set; }

        /// <summary>
        /// 캐릭터 갱신 가능
        /// </summary>
        public int it_NotifChrRefreshCount { get; set; }

        /// <summary>
        /// 캐릭터 업보 선물함 내역
        /// </summary>
        public int it_NotifChrPresentCount { get; set; }

        /// <summary>
        /// 상점 교환 소의 정육점 리스트
        /// </summary>
        public string st_NotifShopIdxList { get; set; }

        /// <summary>
        /// 유저 콤 완료 리스트
        /// </summary>
        public string st_NotifComFullIdxList { get; set; }

        /// <summary>
        /// 유저 콤 부스트 가능
        /// </summary>
        public int it_NotifComBoostCount { get; set; }

        /// <summary>
        /// 유저 콤 협력 요청 리스트
        /// </summary>
        public string st_NotifComCooperationReqList { get; set; }

        /// <summary>
        /// 친구 요청 리스트
        /// </summary>
        public string st_NotifFriendReqList { get; set; }

        /// <summary>
        /// 친구준 선물 리스트
        /// </summary>
        public string st_NotifFriendList { get; set; }

        /// <summary>
        /// 피로도 회복
        /// </summary>
        public int it_NotifFatigueRecoveryCount { get; set; }

        /// <summary>
        /// 무기 리스트
        /// </summary>
        public string st_NotifWeaponList { get; set; }

        /// <summary>
        /// 랭킹 보상
        /// </summary>
        public string dt_NotifRankingReward { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 콤 협력 데이터
    /// </summary>
    public class CooperationData
    {
        public CooperationData()
        {

        }

        /// <summary>
        /// 콤 인덱스
        /// </summary>
        public int it_ComIdx { get; set; }

        /// <summary>
        /// 데빌킹 이름
        /// </summary>
        public string st_UserDevilkingName { get; set; }

        /// <summary>
        /// 데빌킹 명성
        /// </summary>
        public int it_UserDevilkingFame { get; set; }
    }

    /// <summary>
    /// Dto
    /// 이벤트 리스트
    /// </summary>
    public class EventData
    {
        public EventData()
        {

        }

        /// <summary>
        /// 이벤트 장르
        /// </summary>
        public int it_EventSort { get; set; }

        /// <summary>
        /// 이벤트 서브 장르, c_
        /// </summary>
        public string st_EventSubSort { get; set; }

        /// <summary>
        /// 이벤트 서브 카운트, c, n, pxp
        /// </summary>
        public string st_EventSubCount { get; set; }

        /// <summary>
        /// 이벤트 제목, s, s
        /// </summary>
        public string st_EventTitle { get; set; }

        /// <summary>
        /// 이벤트 메시지, s, s
        /// </summary>
        public string st_EventMessage { get; set; }

        /// <summary>
        /// 이벤트 시작 시간
        /// </summary>
        public string dt_EventStartTime { get; set; }

        /// <summary>
        /// 이벤트 종료 시간
        /// </summary>
        public string dt_EventFinishTime { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 카드
    /// </summary>
    public class UserCardData
    {
        public UserCardData()
        {

        }

        /// <summary>
        /// 카드 포지션
        /// </summary>
        public int it_CardPos { get; set; }

        /// <summary>
        /// 카드 등급
        /// </summary>
        public int it_CardRank { get; set; }

        /// <summary>
        /// 카드 아이템 종류
        /// </summary>
        public int it_CardItemSort { get; set; }

        /// <summary>
        /// 카드 아이템 개수
        /// </summary>
        public int it_CardItemCount { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 랭크 데이터
    /// </summary>
    public class RankData
    {
        public RankData()
        {

        }

        /// <summary>
        /// 유저 랭킹 포인트
        /// </summary>
        public double db_RankPoint { get; set; }

        /// <summary>
        /// 유저 랭킹 수치(프로모션)
        /// </summary>
        public float fl_RankRatio { get; set; }
    }

    /// <summary>
    /// Dto
    /// 유저 캐릭터 랭크 데이터
    /// </summary>
    public class UserChrRankData
    {
        public UserChrRankData()
        {

        }

        /// <summary>
        /// 유저 캐릭터 랭킹 포인트
        /// </summary>
        public double db_UserChrDevilPoint { get; set; }

        /// <summary>
        /// 유저 캐릭터 랭킹 등수
        /// </summary>
        public int it_UserChrDevilRank { get; set; }
    }
}
// public class SaveData
