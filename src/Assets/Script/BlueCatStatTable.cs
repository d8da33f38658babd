/*
 * Loads stat rows for NPCs, bosses and player characters from XML tables and answers lookups
 * against them. The private singleton constructor fills three nested dictionaries from the NPC,
 * BOSS and PC tables, in that order. A fourth table of infinity-mode NPCs loads only when its
 * property is first read. NPC and boss lookups key by chapter, then stage, and take the current
 * chapter and stage from DataManager when the caller does not pass them; PC lookups key by name,
 * then level. Lookups that find no entry return a default stat, null or an empty string, depending
 * on the method.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using LANVAREX;

public class DrariTecStatTable : Singleton<DrariTecStatTable> 
{
	#region tableInfo
	private const string FIND_NAME_INFO = "Name";
	private const string FIND_ID_INFO = "Id";
	private const string FIND_HEALTH_INFO		= "Health";
    /// <summary>
    /// Formatted with a 1-based index, so loop index 0 reads the element Damage1 and index 1 reads
    /// Damage2.
    /// </summary>
    private const string FIND_DAMAGE_INFO = "Damage{0}";                // 공격 Name Format
	private const string FIND_DAMAGEACTION_INFO	= "Damage{0}_Action";	// 약한 공격 or 강한 공격 구별
    private const string FIND_CHAPTER_info = "Chapter";
    private const string FIND_STAGE_INFO = "Stage";
    private const string FIND_SCORE_INFO = "Score";
    private const string FIND_LOW_SCOIN_INFO = "SCoin_L";
    private const string FIND_HIGH_SCOIN_INFO = "SCoin_H";
    private const string FIND_LOW_GCOIN_INFO = "GCoin_L";
    private const string FIND_HIGH_GCOIN_INFO = "GCoin_H";
    private const string FIND_BOSS_CLEAR_COIN_INFO  = "ClearCoin";
    private const string FIND_BOSS_CLEAR_GOLD_INFO  = "ClearGold";
    private const string FIND_SPECIAL_DAMAGE_INFO = "Special_Damage1";
    private const string FIND_MANA_INFO = "Mana";
	
	// PC 스탯용
    private const string FIND_LEVEL_INFO                = "Level";
    private const string FIND_LEVEL_UP_COIN_INFO        = "LevelUpCoin";
    private const string FIND_ATTACK_EFFECT_INFO        = "AttackEffect";
    private const string FIND_CHARGE_INFO               = "Charge";

	/// <summary>
	/// Both slots take the table kind: "NPC" gives Tables/NPCStatTable/NPC_StatTable.
	/// </summary>
	private const string STAT_TABLE         = "Tables/{0}StatTable/{0}_StatTable";
	#endregion
	
	/// <summary>
	/// 몬스터 Dictionary
	/// </summary>
	private Dictionary<string, Dictionary<int, PCStat>> mPcTable;
    /// <summary>
    /// Maps chapter, then stage, to a single boss; a later row with the same chapter and stage is
    /// ignored.
    /// </summary>
    private Dictionary<int, Dictionary<int, NPCStat>> mBossStatList;
    /// <summary>
    /// Maps chapter, then stage, to every NPC row of that stage in table order, so rows that share
    /// a stage are all kept.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<NPCStat>>> mNpcStatList;
    /// <summary>
    /// Maps chapter to infinity-mode NPC rows; stays null until InfinityNpcStatDictionary is first
    /// read.
    /// </summary>
    private Dictionary<int, List<NPCStat>> mInfinityNpcStatDictionary;
	
	/// <summary>
	/// 연산자 접근시 정보 Update
	/// </summary>
    private DrariTecStatTable() 
	{
        // Reading the getters here creates empty dictionaries, so the Count checks never see null;
        // if any table already has entries, the whole load is skipped.
        if (GETNpcTable.Count > 0 || GETBossTable.Count > 0 || GETPCTable.Count > 0)
        {
            return;
        }
		
        // Loads run in the order NPC, BOSS, PC; the infinity table is not loaded here.
        SetNPCTable(string.Format(STAT_TABLE, "NPC"));
        SetBOSSTable(string.Format(STAT_TABLE, "BOSS"));
        SetPCTable(string.Format(STAT_TABLE, "PC"));
	}

    /// <summary>
    /// Creates the dictionary on first read, as the two getters below do, so the Set methods and
    /// lookups can add and query without null checks.
    /// </summary>
    private Dictionary<string, Dictionary<int, PCStat>> GETPCTable
	{
		get
		{
			if (mPcTable == null)
			{
				mPcTable = new Dictionary<string, Dictionary<int, PCStat>>();
			}
			
			return mPcTable;
		}
	}
	
    private Dictionary<int, Dictionary<int, NPCStat>> GETBossTable
	{
		get
		{
			if (mBossStatList == null)
			{
				mBossStatList = new Dictionary<int, Dictionary<int, NPCStat>>();
			}

			return mBossStatList;
		}
	}
	
    private Dictionary<int, Dictionary<int, List<NPCStat>>> GETNpcTable
	{
		get
		{
			if (mNpcStatList == null)
			{
				mNpcStatList = new Dictionary<int, Dictionary<int, List<NPCStat>>>();
			}

			return mNpcStatList;
		}
	}

    /// <summary>
    /// The first read builds the dictionary and fills it from XML; later reads return the cached
    /// result.
    /// </summary>
    private Dictionary<int, List<NPCStat>> InfinityNpcStatDictionary
    {
        get
        {
            if (mInfinityNpcStatDictionary == null)
            {
                mInfinityNpcStatDictionary = new Dictionary<int, List<NPCStat>>();

                // Replace turns Tables/NPCStatTable/NPC_StatTable into
                // Tables/NPCStatTable/Infinity_NPC_StatTable.
                string tablePath = string.Format(STAT_TABLE, "NPC").Replace("StatTable/", "StatTable/Infinity_");
                XmlNodeList tablenode = XMLReader.LoadXMLSelectNode(tablePath, "rows/row");

                int nodeCount = tablenode.Count;
                // Infinity rows carry Damage1 and Damage2. SelectSingleNode returns null for a
                // missing element, so reading InnerText then throws.
                int damageCount = 2;
                for (int i = 0; i < nodeCount; i++)
                {
                    XmlNode node = tablenode[i];

                    NPCStat stat = new NPCStat();

                    // Rows are grouped by Chapter only; this loop does not read a Stage column.
                    int stageInfo = Convert.ToInt32(XMLReader.InnerText(node, FIND_CHAPTER_info));
                    stat.name = XMLReader.InnerText(node, FIND_NAME_INFO);
                    stat.id = Convert.ToInt32(XMLReader.InnerText(node, FIND_ID_INFO));
                    stat.health = Convert.ToInt32(XMLReader.InnerText(node, FIND_HEALTH_INFO));
                    stat.damage = new int[damageCount];
                    for (int j = 0; j < damageCount; j++)
                    {
                        stat.damage[j] = Convert.ToInt32(node.SelectSingleNode(string.Format(FIND_DAMAGE_INFO, j + 1)).InnerText);
                    }
                    stat.score = Convert.ToInt32(XMLReader.InnerText(node, FIND_SCORE_INFO));
                    stat.sCoinL = Convert.ToInt32(XMLReader.InnerText(node, FIND_LOW_SCOIN_INFO));
                    stat.sCoinH = Convert.ToInt32(XMLReader.InnerText(node, FIND_HIGH_SCOIN_INFO));
                    stat.gCoinL = Convert.ToInt32(XMLReader.InnerText(node, FIND_LOW_GCOIN_INFO));
                    stat.gCoinH = Convert.ToInt32(XMLReader.InnerText(node, FIND_HIGH_GCOIN_INFO));


                    // Rows are appended in table order, which is the order the name searches scan.
                    if (!mInfinityNpcStatDictionary.ContainsKey(stageInfo))
                    {
                        mInfinityNpcStatDictionary.Add(stageInfo, new List<NPCStat>());
                    }
                    mInfinityNpcStatDictionary[stageInfo].Add(stat);
                }
            }

            return mInfinityNpcStatDictionary;
        }
    }
    #region SetTablePath
    /// <summary>
    /// Fills GETBossTable with one boss per chapter and stage, reading five damage values, Damage1
    /// through Damage5, and the clear rewards.
    /// </summary>
    void SetBOSSTable(string path)
    {
        NPCStat stat = new NPCStat();
        XmlNodeList tablenode = XMLReader.LoadXMLSelectNode(path, "rows/row");

        int nodeCount = tablenode.Count;
        int damageCount = 5;
        for(int i = 0; i < nodeCount; i++)
        {
            XmlNode node = tablenode[i];

            int stageInfo = Convert.ToInt32(XMLReader.InnerText(node, FIND_CHAPTER_info));
            int stageQty = Convert.ToInt32(XMLReader.InnerText(node, FIND_STAGE_INFO));

            stat.name = XMLReader.InnerText(node, FIND_NAME_INFO);
            stat.id = Convert.ToInt32(node.SelectSingleNode(FIND_ID_INFO).InnerText);
            stat.health = Convert.ToInt32(node.SelectSingleNode(FIND_HEALTH_INFO).InnerText);
            stat.damage = new int[damageCount];

            for(int j = 0; j < damageCount; j++)
            {
                stat.damage[j] = Convert.ToInt32(node.SelectSingleNode(string.Format(FIND_DAMAGE_INFO, j + 1)).InnerText);
            }

            stat.score = Convert.ToInt32(node.SelectSingleNode(FIND_SCORE_INFO).InnerText);
            // Boss rows put ClearCoin into gCoinL and ClearGold into gCoinH; this method does not
            // assign sCoinL or sCoinH.
            stat.gCoinL = Convert.ToInt32(node.SelectSingleNode(FIND_BOSS_CLEAR_COIN_INFO).InnerText);
            stat.gCoinH = Convert.ToInt32(node.SelectSingleNode(FIND_BOSS_CLEAR_GOLD_INFO).InnerText);
            if (!GETBossTable.ContainsKey(stageInfo))
            {
                GETBossTable.Add(stageInfo, new Dictionary<int, NPCStat>());
            }


            // The first row for a chapter and stage is kept, and later duplicates are dropped
            // without notice.
            if (!GETBossTable[stageInfo].ContainsKey(stageQty))
            {
                GETBossTable[stageInfo].Add(stageQty, stat);
            }
        }
    }

    /// <summary>
    /// Fills GETNpcTable. Unlike the boss table, several rows may share a chapter and stage, and
    /// each one is appended to that stage's list.
    /// </summary>
    void SetNPCTable(string path)
    {
        NPCStat stat = new NPCStat();
        XmlNodeList tablenode = XMLReader.LoadXMLSelectNode(path, "rows/row");

        int nodeCount = tablenode.Count;
        int damageCount = 2;
        for(int i = 0; i < nodeCount; i++)
        {
            XmlNode node = tablenode[i];

            int stageInfo = Convert.ToInt32(XMLReader.InnerText(node, FIND_CHAPTER_info));
            int stageQty = Convert.ToInt32(XMLReader.InnerText(node, FIND_STAGE_INFO));
            stat.name = XMLReader.InnerText(node, FIND_NAME_INFO);
            stat.id = Convert.ToInt32(XMLReader.InnerText(node, FIND_ID_INFO));
            stat.health = Convert.ToInt32(XMLReader.InnerText(node, FIND_HEALTH_INFO));
            stat.damage = new int[damageCount];

            for(int j = 0; j < damageCount; j++)
            {
                stat.damage[j] = Convert.ToInt32(node.SelectSingleNode(string.Format(FIND_DAMAGE_INFO, j + 1)).InnerText);
            }

            stat.score = Convert.ToInt32(XMLReader.InnerText(node, FIND_SCORE_INFO));
            stat.sCoinL = Convert.ToInt32(XMLReader.InnerText(node, FIND_LOW_SCOIN_INFO));
            stat.sCoinH = Convert.ToInt32(XMLReader.InnerText(node, FIND_HIGH_SCOIN_INFO));
            stat.gCoinL = Convert.ToInt32(XMLReader.InnerText(node, FIND_LOW_GCOIN_INFO));
            stat.gCoinH = Convert.ToInt32(XMLReader.InnerText(node, FIND_HIGH_GCOIN_INFO));

            if(!GETNpcTable.ContainsKey(stageInfo))
            {
                GETNpcTable.Add(stageInfo, new Dictionary<int, List<NPCStat>>());
            }

            if(!GETNpcTable[stageInfo].ContainsKey(stageQty))
            {
                GETNpcTable[stageInfo].Add(stageQty, new List<NPCStat>());
            }

            GETNpcTable[stageInfo][stageQty].Add(stat);
        }
    }

    /// <summary>
    /// Groups PC rows by Name, then Level; each row becomes its own PCStat.
    /// </summary>
    void SetPCTable(string path)
    {
        XmlNodeList tablenode = XMLReader.LoadXMLSelectNode(path, "rows/row");

        int nodeCount = tablenode.Count;
        for(int i = 0; i < nodeCount; i++)
        {
            XmlNode node = tablenode[i];
            string tempName = XMLReader.InnerText(node, FIND_NAME_INFO);

            if(!GETPCTable.ContainsKey(tempName))
            {
                GETPCTable.Add(tempName, new Dictionary<int, PCStat>());
            }

			PCStat pcStat = new PCStat();
			
			int level = Convert.ToInt32(XMLReader.InnerText(node, FIND_LEVEL_INFO));
			pcStat.level = level;
			pcStat.id = Convert.ToInt32(XMLReader.InnerText(node, FIND_ID_INFO));
			pcStat.health = Convert.ToInt32(XMLReader.InnerText(node, FIND_HEALTH_INFO));
			// Only Damage1 is read for a PC, by its literal element name rather than through
			// FIND_DAMAGE_INFO.
			pcStat.damage1 = Convert.ToInt32(XMLReader.InnerText(node, "Damage1"));
			pcStat.specialDamage = Convert.ToInt32(XMLReader.InnerText(node, FIND_SPECIAL_DAMAGE_INFO));
			pcStat.mana = Convert.ToInt32(XMLReader.InnerText(node, FIND_MANA_INFO));
			pcStat.BuyJewel = Convert.ToInt32(XMLReader.InnerText(node, "BuyJewel"));
			pcStat.LevelUpCoin = Convert.ToInt32(XMLReader.InnerText(node, FIND_LEVEL_UP_COIN_INFO));
			pcStat.AttackEffect = XMLReader.InnerText(node, FIND_ATTACK_EFFECT_INFO);
            pcStat.ChargeAttackEffect = XMLReader.InnerText(node, FIND_CHARGE_INFO);

            // For a repeated level under the same name, the first row is kept.
            if (!GETPCTable[tempName].ContainsKey(level))
            {
                GETPCTable[tempName].Add(level, pcStat);
            }
        }
    }
    #endregion

    #region NPCTable
    /// <summary>
    /// 몬스터 정보 반환
    /// </summary>
    /// <param name="npcName"></param>
    /// <returns></returns>
    public NPCStat GETNPCForStage(string npcName)
    {
        // The chapter and stage come from DataManager, so the result depends on the stage
        // currently set there.
        return ReturnStat(npcName, GETNpcTable);
    }

    /// <summary>
    /// 공통된 몬스터 데이터 반환 함수
    /// </summary>
    /// <param name="npcName"></param>
    /// <param name="dic"></param>
    /// <returns></returns>
    private NPCStat ReturnStat(string npcName, Dictionary<int, Dictionary<int, List<NPCStat>>> dic)
    {
        // This default is returned when the chapter or stage has no entries, or when no name
        // matches.
        NPCStat stat = new NPCStat();

        int chapter = Singleton<DataManager>.instance.Chapter;

        int stage = Singleton<DataManager>.instance.Stage;

        if (dic == null || dic.Count == 0 ||
            !dic.ContainsKey(chapter) ||
            !dic[chapter].ContainsKey(stage))
        {
            return stat;
        }

        List<NPCStat> tempList = dic[chapter][stage];
        int count = tempList.Count;
        for(int i = 0; i < count; i++)
        {
            // The match is a substring match in table order. Searching "Bat" returns a row named
            // "BatKing" if that row comes before "Bat", and an empty npcName matches the first
            // row.
            if(tempList[i].name.Contains(npcName) == true)
            {
                return tempList[i];
            }
        }

        return stat;
    }

    /// <summary>
    /// 몬스터 정보
    /// </summary>
    /// <param name="npcName"></param>
    /// <returns></returns>
    public NPCStat? GetInfinityNPCStatFromInit(string npcName)
    {
        // The chapter is fixed at 1, so this method always searches the first infinity chapter.
        int npcChapter = 1;

        // Reading InfinityNpcStatDictionary here triggers the XML load on the first call.
        if (UtilManager.StringNullCheck(npcName) == true ||
            InfinityNpcStatDictionary.Count <= 0 ||
            InfinityNpcStatDictionary.ContainsKey(npcChapter) == false)
        {
            return null;
        }

        List<NPCStat> tempList = InfinityNpcStatDictionary[npcChapter];

        for (int i = 0, end = tempList.Count; i < end; ++i)
        {
            // Uses the same first-substring-match rule as ReturnStat; the method returns null when
            // nothing matches.
            if (tempList[i].name.Contains(npcName) == true)
            {
                return tempList[i];
            }
        }

        return null;
    }
    /// <summary>
    /// 몬스터 정보
    /// </summary>
    /// <param name="npcChapter"></param>
    /// <param name="npcName"></param>
    /// <returns></returns>
    public NPCStat? GetInfinityNPCStat(int npcChapter, string npcName)
    {
        // Works like GetInfinityNPCStatFromInit but uses the caller's chapter; a chapter missing
        // from the table gives null.
        if (UtilManager.StringNullCheck(npcName) == true ||
            InfinityNpcStatDictionary.Count <= 0 ||
            InfinityNpcStatDictionary.ContainsKey(npcChapter) == false)
        {
            return null;
        }

        List<NPCStat> tempList = InfinityNpcStatDictionary[npcChapter];

        for (int i = 0, end = tempList.Count; i < end; ++i)
        {
            if (tempList[i].name.Contains(npcName) == true)
            {
                return tempList[i];
            }
        }

        return null;
    }
    #endregion

    #region BossTable
    /// <summary>
    /// 보스 정보
    /// </summary>
    /// <returns></returns>
    public NPCStat GETBossStat()
    {
        // The catch handles a chapter missing from GETBossTable and a missing fallback stage;
        // either case returns a default NPCStat.
        try
        {
            DataManager manager = Singleton<DataManager>.instance;
            int stageInfo = manager.Stage;
            Dictionary<int, NPCStat> stageList = GETBossTable[manager.Chapter];

            if(stageList.ContainsKey(stageInfo) == true)
            {
                return stageList[stageInfo];
            }

            // 보스 출현 스테이지가 아닌 경우 이전 보스를 보여 주는 부분
            if(stageInfo < 5)
            {
                // Stages below 5 fall back to the stage-3 boss and all others to the stage-7 boss:
                // stage 2 gives stage 3's boss, and stage 6 gives stage 7's.
                stageInfo = 3;
            }
            else
            {
                stageInfo = 7;
            }

            return stageList[stageInfo];
        }
        catch
        {
            return new NPCStat();
        }
    }

    /// <summary>
    /// 보스 정보
    /// </summary>
    /// <returns></returns>
    public string GETBossName()
    {
        DataManager manager = Singleton<DataManager>.instance;

        // Delegates to the overload below with the current chapter and stage.
        return GETBossName(manager.Chapter, manager.Stage);
    }

    public string GETBossName(int chapter, int stage)
    {
        try
        {
            Dictionary<int, NPCStat> stageList = GETBossTable[chapter];
            // Scans forward from the given stage through Common.MaxStage, inclusive, and returns
            // the first boss found. With bosses at stages 3 and 7, stage 4 gives the stage-7 name
            // and stage 3 gives its own.
            for (int i = stage; i <= Common.MaxStage; i++)
            {
                if (stageList.ContainsKey(i) == true)
                {
                    NPCStat stat = stageList[i];
                    return stat.name;
                }
            }
        }
        catch
        {
            // A chapter missing from GETBossTable throws KeyNotFoundException, which ends here as
            // an empty name.
            return string.Empty;
        }

        // Reached when no boss sits at or after the given stage.
        return string.Empty;
    }

    /// <summary>
    /// 현재 스테이지의 보스 정보
    /// </summary>
    /// <returns></returns>
    public string GetCurrentBossName()
    {
        try
        {
            DataManager manager = Singleton<DataManager>.instance;
            // This is an exact lookup with no forward scan or fallback; a stage without a boss
            // throws KeyNotFoundException, which is caught below.
            NPCStat stat = GETBossTable[manager.Chapter][manager.Stage];

            return stat.name;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion

    #region PCTable
    /// <summary>
    /// PC 정보
    /// </summary>
    /// <param name="findCharacterName"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public PCStat GETPCInfo(string findCharacterName, int level)
    {
        PCStat pcStat = new PCStat();
        // For names longer than three characters, every occurrence of the third character is
        // lowercased, not only the one at index 2: "ABCDC" becomes "ABcDc". The result must equal
        // a Name value from the PC table to be found. A null name throws at Length.
        if(findCharacterName.Length > 3)
        {
            findCharacterName = findCharacterName.Replace(findCharacterName[2], findCharacterName.ToLower()[2]);
        }

        if(GETPCTable == null || GETPCTable.Count == 0 ||
            GETPCTable.ContainsKey(findCharacterName) == false)
        {
            return pcStat;
        }

        // An unknown name or level falls through to the default PCStat created above.
        if(GETPCTable[findCharacterName].ContainsKey(level) == true)
        {
            return GETPCTable[findCharacterName][level];
        }

        return pcStat;
    }

    /// <summary>
    /// 타입별 PC정보
    /// </summary>
    /// <param name="charType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public PCStat GETPCInfo(PlayerCharacterType charType, int level)
    {
        // Resolves the character type to a sprite name through PlayerAccountManager; that name
        // then goes through the same lowercasing and lookup as a caller-supplied name.
        string spriteName = Singleton<PlayerAccountManager>.instance.SelectSpriteName(charType);
        return GETPCInfo(spriteName, level);
    }
    #endregion
}
