using UnityEngine;
using LANVAREX;

public class PlayerAccountManager : Singleton<PlayerAccountManager> 
{
    private PlayerCharacterType m_selectChar;

    public PlayerCharacterType selectChar
    {
        get
        {
            if (m_selectChar == PlayerCharacterType.None)
            {
                string temp = Singleton<DataManager>.instance.GetStringData(DataKey.SelcetChar);

                if(UtilManager.StringNullCheck(temp))
                {
                    m_selectChar = PlayerCharacterType.joun;
                }
                else
                {
                    m_selectChar = UtilManager.StringToEnum<PlayerCharacterType>(temp);
                }
            }

            return m_selectChar;
        }

        set
        {
            if(m_selectChar != value)
            {
                m_selectChar = value;

                DataManager data = Singleton<DataManager>.instance;

                string temp = UtilManager.EnumToString(value);
                data.SaveData(DataKey.SelcetChar , temp);

                CharacterLevel = data.GetIntData(string.Format(DataKey.Level , temp));
                
                int tempload = 3;
                string[] weaponArmorData = new string[]{DataKey.EquipWeaponID , DataKey.EquipArmorID , DataKey.EquipTreasureID};
                
                for(int i = 0; i < tempload; i++)
                {
                    string key = string.Format(weaponArmorData[i] , temp);
                    int itemKey = data.GetIntData(key);

                    /// 장착된 무기가 존재하지 않으면 LoadData하지 못하기때문에 기본무기로 초기화해준다.
                    if (itemKey == 0)
                    {
                        Singleton<EquipItemManager>.instance.SetDefaltEquipItem((equipitemType)i, key , value);
                    }
                    else
                    {
                        string name = data.GetEquipItemName(itemKey);
                        int ikey = data.GetIntData(string.Format(DataKey.Level , name));
                        Singleton<EquipItemManager>.instance[i] = data.GetEquipItemInfo(itemKey , ikey);
                    }
                    
                }

                SelectSkill = data.GetIntData(string.Format(DataKey.SelectSkill , value));

                /// 무기가 만두차감 무기가 아닌경우 스킬포인트 감소
                Singleton<EquipItemManager>.instance.Use_SP_Check(equipitemType.Weapon, Singleton<EquipItemManager>.instance[0], false);

                Singleton<EquipItemManager>.instance.UpdateEquipInfo();

                Singleton<CommandManager>.instance.Excute(UILobbyInfo.ChangeCharacterAnimation);

                /// 씬이 로비인경우 panel 업데이트
                Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
            }
        }
    }

    public string SelectCharName
    {
        get
        {
            return UtilManager.EnumToString(selectChar);
        }
    }

    public string SelectCharSpriteName
    {
        get
        {
            return SelectSpriteName(selectChar);
        }
    }

    public string SelectSpriteName(PlayerCharacterType charType)
    {
        switch (charType)
        {
            case PlayerCharacterType.joun: return "JoUn";
            case PlayerCharacterType.kuwan: return "Kuwanwoo";
            case PlayerCharacterType.jangbi: return "Jangbi";
            case PlayerCharacterType.Dong: return "";
        }

        return string.Empty;
    }   

    private int mCharLevel = 0;

    public int CharacterLevel
    {
        get
        {
            if (mCharLevel == 0)
            {
                string talbeKey = string.Format(DataKey.Level, SelectCharName);
                ///캐릭터 지金 레벨 정보를 받아온다.
                mCharLevel = Singleton<DataManager>.instance.GetIntData(talbeKey);

                if (mCharLevel == 0)
                {
                    /// 레벨 1부터 시작  Default Character Level
                    mCharLevel = 1;
                }
            }
            return mCharLevel;
        }

        set
        {
            Singleton<DataManager>.instance.SaveData(string.Format(DataKey.Level , UtilManager.EnumToString(selectChar)), value);
            mCharLevel = value;

            /// 캐릭터가 변경되었을경우 업데이트를 해준다.
            Singleton<EquipItemManager>.instance.UpdateEquipInfo();
        }
    }
    //==============================================================================================================================================================
    //=                                                               재화 차감 함수
    //==============================================================================================================================================================
    #region - 재화 차감 함수

    /// <summary> 초기 null값을 처리하여 데이터 호출하는 명령을 추가한다. </summary> 
    private int? mMandu = null;

    /// <summary> 만두 갯수 반환 프로퍼티 </summary>
    public int Mandu
    {
        get
        {
            if(mMandu == null)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Mandu, new DRARITECGLOBAL_POPUP.ManduLackPopUpCommand());
            }

            mMandu = Singleton<DataManager>.instance.GetIntData(DataKey.Mandu);

            return mMandu.Value;
        }

        set
        {
            Singleton<DataManager>.instance.SaveData(DataKey.Mandu, value);
            mMandu = value;
        }
    }

    /// <summary> 소모할 만두가 충분한지 여부를 반환하는 함수 </summary>
	/// <param name="needMandu">스테이지 플레이에 필요한 만두의 갯수</param>
	/// <returns> 만두부족 팝업을 출력하거나 만두를 차감한뒤 true를 반환한다. </returns>
	public bool isEnoughMandu(int needMandu) {
		if(Mandu < needMandu) {
            Singleton<CommandManager>.instance.Excute(DataKey.Mandu);
			return false;
		}

		Mandu -= needMandu;
		/// 만두백 체크
		UIManager.instance.ManduTimeCount(Common.MANDUBACK_TIME);


		return true;
	}
    

    /// <summary> 초기 null값을 처리하여 데이터 호출하는 명령을 추가한다. </summary> 
    private int? mMoney = null;

    /// <summary> 머니 반환 프로퍼티 </summary>
    public int Money
    {
        get
        {
            if (mMoney == null)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Money, new DRARITECGLOBAL_POPUP.MoneyLackPopUpCommand());
            }

            mMoney = Singleton<DataManager>.instance.GetIntData(DataKey.Money);

            return mMoney.Value;
        }

        set
        {
            Singleton<DataManager>.instance.SaveData(DataKey.Money, value);
            mMoney = value;
        }
    }

    /// <summary> 소모할 머니가 충분한지 여부를 반환하는 함수 </summary>
    /// <param name="needMoney">금액</param>
    /// <returns> 머니부족 팝업을 출력하거나 머니를 차감한뒤 true를 반환한다. </returns>
    public bool isEnoughMoney(int needMoney)
    {
        if (Money < needMoney)
        {
            Singleton<CommandManager>.instance.Excute(DataKey.Money);
            return false;
        }

        Money -= needMoney;
        return true;
    }
    
    /// <summary> 초기 null값을 처리하여 데이터 호출하는 명령을 추가한다. </summary> 
    private int? mJewel = null;

    /// <summary> 젬 갯수 반환 프로퍼티 </summary>
    public int Jewel
    {
        get
        {
            if(mJewel == null)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Jewel, new DRARITECGLOBAL_POPUP.JewelLackPopUpCommand());
            }

            mJewel = Singleton<DataManager>.instance.GetIntData(DataKey.Jewel);

            return mJewel.Value;
        }

        set
        {
            Singleton<DataManager>.instance.SaveData(DataKey.Jewel, value);
            mJewel = value;
        }
    }

    /// <summary> 소모할 젬이 충분한지 여부를 반환하는 함수 </summary>
    /// <param name="needJewel">아이템가격</param>
    /// <returns> 젬부족 팝업을 출력하거나 젬을 차감한뒤 true를 반환한다. </returns>
    public bool isEnoughJewel(int needJewel)
    {
        if (Jewel < needJewel)
        {
			if (Immortal<InGamePlayManager>.instance.GETIsTutorial == false) {
				Singleton<CommandManager>.instance.Excute(DataKey.Jewel);
			}

			return false;
        }

        Jewel -= needJewel;
        return true;
    }

    /// <summary> 비용을 지출할수 있는지에 대한 체크 </summary>
    /// <param name="isMoney">머니로 할것인가 젬으로 할것인가 판단한다.</param>
    /// <param name="needCount">머니 or 젬</param>
    public bool isEnoughMoneyOrJewel(bool isMoney , int needCount)
    {
        if (isMoney)
        {
            return isEnoughMoney(needCount);
        }
        else
        {
            return isEnoughJewel(needCount);
        }
    }

    #endregion

    /// <summary> 현재 선택된 스킬 타입 </summary>
    public int SelectSkill
    {
        get
        {
           int value = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.SelectSkill, selectChar));

                return (value == 0)? 1 : value;
        }

        set
        {
			int num = value;
			Singleton<DataManager>.instance.SaveData (string.Format (DataKey.SelectSkill, selectChar), (num == 0) ? 1 : num);

        }
    }

    private PCStat? mPlayerCharacterStatus = null;

    /// <summary> 플레이어 스텟 정보 </summary>
    public PCStat PlayerCharacterStatus
    {
        get
        {
            if(mPlayerCharacterStatus == null)
            {
                Singleton<EquipItemManager>.instance.UpdateEquipInfo();   
            }

            return mPlayerCharacterStatus.Value;
        }
    }

    public void SetPlayerStatus(PCStat stat)
    {
        mPlayerCharacterStatus = stat;
    }
}
