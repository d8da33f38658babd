/*
 * Central catalogue of save keys, resource folder paths, sound clip names, layer indices and a
 * player stat record used across the game. Many members are format templates: callers fill the {0}
 * and {1} slots with string.Format. Some templates escape a slot as {{0}}, so the first Format
 * leaves a literal {0} for a second call to fill. The TK2D path tree is rooted in
 * Singleton<DataManager>.instance.GameQuality, and the stage paths also depend on the current
 * chapter, so the DataManager singleton must exist before any of those paths are read. Groups
 * caches scene objects that it finds by name, and PCStat combines base stats with equipment
 * bonuses through its operators.
 */
namespace LANVAREX
{
	using UnityEngine;
	using System;

	/// <summary>
	/// Holds only static readonly strings used as keys for stored values; the struct carries no
	/// instance data. If any value here changes, data already stored under the old key is no longer
	/// found through the new one.
	/// </summary>
	public struct DataKey
	{
		//gamescene
		public static readonly string AllGameInfoOnlyOnceInit ="allGameInfoOnlyOnceInit4";
		public static readonly string NewAllGameInfoOnlyOnceInit ="newallGameInfoOnlyOnceInit";

		//questName
		public static readonly string QuestPlaying 	= "QuestPlaying";
		public static readonly string QuestCurrentID 	= "QuestCurrentID";
		public static readonly string QuestCurrentAchieveCurrent = "QuestCurrentAchieveCurrent";
		public static readonly string QuestCurrentAchieveMax 	= "QuestCurrentAchieveMax";
		public static readonly string QuestCurrentRewardID  	= "QuestCurrentRewardID";
		
		/// <summary>
		/// The Wait and Complete keys take an index in {0}, so each queued or finished quest slot
		/// gets its own key. For example, index 2 gives QuestWaitID2. The Current keys above each
		/// name a single slot.
		/// </summary>
		public static readonly string QuestWaitID = "QuestWaitID{0}";
		public static readonly string QuestWaitAchieveCurrent = "QuestWaitAchieveCurrent{0}";
		public static readonly string QuestWaitAchieveMax = "QuestWaitAchieveMax{0}";
		
		public static readonly string QuestCompleteID = "QuestCompleteID{0}";
		public static readonly string QuestCompleteAchieveCurrent = "QuestCompleteAchieveCurrent{0}";
		public static readonly string QuestCompleteAchieveMax = "QuestCompleteAchieveMax{0}";
		
		

		//sound
		public static readonly string BGM 			= "BGM";
		public static readonly string SFXVOICE 		= "SFXVOICE";
		
		//userdata
		public static readonly string ArmorTicketN 	= "Save_A_Ticket_N";
		public static readonly string ArmorTicketS 	= "Save_A_Ticket_S";
		public static readonly string CardTicketN 	= "Save_C_Ticket_N";
		public static readonly string CardTicketS 	= "Save_C_Ticket_S";
		public static readonly string Money 		= "Save_Coin";
		public static readonly string Jewel 		= "Save_Jewel";
		public static readonly string Mandu 		= "Save_Mandu";
		public static readonly string UserExp 		= "Save_UserExp";
		/// <summary>
		/// Fills {0} with a caller-chosen name after the Save_ prefix, so Gem gives Save_Gem. An
		/// argument of Coin would produce the same key as Money, so names passed here must not
		/// overlap the fixed keys above.
		/// </summary>
		public static readonly string SaveOther 	= "Save_{0}";
		
		//before play game
		public static readonly string BeforePlayGame= "Save_BeforePlayGame";
		
		//stage
		public static readonly string ClearStage 	= "ClearStage";
		/// <summary>
		/// Formatted in two passes. The first call fills {0} and {1} and turns {{0}} into a literal
		/// {0}, so arguments 1 and 3 give Stage_1_3_Quest_{0}. A second string.Format then fills in
		/// the quest index.
		/// </summary>
		public static readonly string GetStarStage 	= "Stage_{0}_{1}_Quest_{{0}}";
		
		//mandu charge
		public static readonly string Mandu_ChargeTime 	= "Save_Mandu_ChageTime";
		
		//tutorial
		public static readonly string Tutorial 		= "Tutorial_Success";
		
		public static readonly string Level			= "{0}_Level";		//key(charID),value(level)
		public static readonly string SelcetChar 	= "SelcetChar";	//key(charID)
		
		//skill
		public static readonly string SelectSkill		= "{0}Skill_Select";	//key(charID), value(selectSkilID)
		
		
		//equip item
		public static readonly string EquipWeaponID	= "Equip_Weapon{0}_ID";
		public static readonly string EquipArmorID	= "Equip_Armor{0}_ID";
		public static readonly string EquipTreasureID	= "Equip_Treasure{0}_ID";

		/// <summary>
		/// Prefixed per character like Level, so an ID of 7 gives 7_FallDeathCount.
		/// </summary>
		public static readonly string FallDeathCount	= "{0}_FallDeathCount";
		
		// 사망횟수.
		public static readonly string DieTimes = "DieTimes";
		public static readonly string ManduTime	= "ManduTime";
	}

	/// <summary>
	/// flowTranslateSpeed is fixed once the type initializes. flowSpeedMultiple is a writable
	/// static shared by every reader, so a change made anywhere applies everywhere until something
	/// sets it back.
	/// </summary>
	public struct FlowSpeed
	{
		public static readonly float flowTranslateSpeed = 4.5f;
		public static float flowSpeedMultiple = 1f;
	}

	/// <summary>
	/// The static fields here are evaluated once, in textual order, when the struct is first
	/// touched. They read TK2DPath at that moment, so they keep whatever GameQuality held then. The
	/// properties below instead rebuild their string on every read. If a field were moved above a
	/// field it concatenates, it would see null, which string concatenation treats as empty, and
	/// the prefix would be silently dropped.
	/// </summary>
	public struct TK2DResourcesPath
	{

		public static string CharacterPath			= TK2DPath + "Character/";
		public static string CharacterNPCPath 		= CharacterPath + "NPC/";
		public static string CharacterPCPath		= CharacterPath + "PC/";

		public static string WeaponBasePath			= TK2DPath + "CharacterWeapon/";
		/// <summary>
		/// This template uses {0} twice. For example, Sword and 01 give
		/// CharacterWeapon/Sword/Sword01Collection Data/Sword01Collection under the quality root.
		/// PCWeaponPath is the same path without the Collection Data folder.
		/// </summary>
		public static string WeaponPath 			= WeaponBasePath + "{0}/{0}{1}Collection Data/{0}{1}Collection";
		public static string PCWeaponPath			= WeaponBasePath + "{0}/{0}{1}Collection";

		public static string EventPath 				= TK2DPath + "Event/";
		public static string BossEventPath 			= EventPath + "BossEvent/";
		public static string ItemPath 				= TK2DPath + "Item/";
		
		public static string MapPath 				= TK2DPath + "Map/";
		/// <summary>
		/// Only the three barricade paths below build on this field. The caller must still fill the
		/// {0} in StageBarricadePath with a stage value.
		/// </summary>
		private static string BarricadePath 			= MapPath + "Barricade/";
		public static string CommonBarricadePath 	= BarricadePath + "Common/";
		public static string DongTakBarricadePath 	= BarricadePath + "DongTak/";
		public static string StageBarricadePath 	= BarricadePath + "Stage{0}/";

		public static string EffectBasePath 		= TK2DPath + "Effect/";
		public static string ItemEffectPath 		= EffectBasePath + "Item/";
		public static string NpcEffectPath 			= EffectBasePath + "NPC/";

		public static string PCEffectPath 			= EffectBasePath + "PC/";
		
		public static string PCCommonEffectPath 	= PCEffectPath + "Common/";
		public static string PCBladeEffectPath 		= PCEffectPath + "BladeEffect/";
		public static string PCBlowEffectPath 		= PCEffectPath + "BlowEffect/";
		public static string PCKuwanwooEffectPath 	= PCEffectPath + "Kuwanwoo/";
		public static string PCJangBiEffectPath		= PCEffectPath + "JangBi/";
		public static string PCHorseEffectPath 		= PCEffectPath + "Horse/";

		public static string SuperAttackEffectPath 			= PCEffectPath + "SuperAttack/";
		public static string SuperAttackChargeEffectPath 	= PCEffectPath + "SuperAttackCharge/";

		public static string FlagEffectPath 		= EffectBasePath + "FLAG/";

		public static string PublicEffectPath		= EffectBasePath + "PUBLIC/";
		public static string PublicCommonEffectPath = PublicEffectPath + "Common/";
		public static string PublicLockOnEffectPath = PublicEffectPath + "LockOn/";
		
		//변수
		public static string TK2DPath
		{
			get
			{
				// Reads the DataManager singleton on every call and places GameQuality as the
				// first folder, so a quality of HD gives HD/2DToolkitResources/. The static fields
				// above capture this result only once.
				return string.Format("{0}/2DToolkitResources/", Singleton<DataManager>.instance.GameQuality);
			}
		}

		//변수
		public static string CharacterNpcForStagesPath
		{
			get
			{
				// Inserts ChapterConverter's result exactly as returned, with no padding.
				// MapStagesPath, by contrast, zero-pads Chapter.
				return string.Format("{0}Stage{1}/", CharacterNPCPath, UtilManager.ChapterConverter());
			}
		}
		public static string CharacterBossForStagesPath
		{
			get
			{
				// Uses the same folder pattern as the NPC path plus a Boss suffix, so a converted
				// chapter of 2 gives NPC/Stage2Boss/.
				return string.Format("{0}Stage{1}Boss/", CharacterNPCPath, UtilManager.ChapterConverter());
			}
		}
		public static string MapStagesPath
		{
			get
			{
				// {1:D2} pads the chapter to two digits: chapter 3 gives Map/Stage03/ and chapter
				// 12 gives Map/Stage12/. The Map prefix comes from the static MapPath, which was
				// captured when the type initialized.
				return string.Format("{0}Stage{1:D2}/", MapPath, Singleton<DataManager>.instance.Chapter);
			}
		}
		
		public static string InfinityMapPath
		{
			get
			{
				// Does not depend on the chapter, so it is the same for every stage. Unlike most
				// paths here it names an asset rather than a folder and has no trailing slash.
				return (MapPath + "InfinityStage/InfinityStage");
			}
		}
		
		public static string MapInfoForStagesPath
		{
			get
			{
				// Every MapInfo path below is built on this one, so each read of them recomputes
				// the chapter folder.
				return string.Format("{0}MapInfo/", MapStagesPath);
			}
		}
		//*MapInfo*
		public static string BackGorundInfoForStagesPath
		{
			get
			{
				// The doubled braces survive this Format as a literal {0}, so the caller must
				// format the result again with a background index. For example, 4 gives
				// .../MapInfo/BackGround/BackGround4.
				return string.Format("{0}BackGround/BackGround{{0}}", MapInfoForStagesPath);
			}
		}
		public static string BarricadesInfoForStagesPath
		{
			get
			{
				return string.Format("{0}Barricade/", MapInfoForStagesPath);
			}
		}
		public static string FieldsInfoForStagesPath
		{
			get
			{
				return string.Format("{0}Field/", MapInfoForStagesPath);
			}
		}
		public static string BossFieldsInfoForStagesPath
		{
			get
			{
				return string.Format("{0}Field_Boss/", MapInfoForStagesPath);
			}
		}
		public static string MonstersInfoForStagesPath
		{
			get
			{
				return string.Format("{0}Monster/", MapInfoForStagesPath);
			}
		}
	
		public static string ItemInfoStagePath 
		{
			get {
				// Leaves two slots, {0} and {1}, for a second Format call, so 1 and 2 give
				// .../Item/Stage1_2_Item.
				return string.Format("{0}Item/Stage{{0}}_{{1}}_Item", MapInfoForStagesPath);
			}
		}
		
		public static string TutorialObjectInfoPath 
		{
			get {
				return string.Format("{0}Object/", MapInfoForStagesPath);
			}
		}
		
		public static string TutorialBossInfoPath 
		{
			get {
				return string.Format("{0}Boss/", MapInfoForStagesPath);
			}
		}
		
		
		public static string NpcStageEffectPath 
		{
			get {
				// Uses the unpadded ChapterConverter value, like the NPC character paths. The
				// Special and FinalBoss paths below are nested inside this folder.
				return string.Format("{0}Stage{1}/", NpcEffectPath, UtilManager.ChapterConverter());
			}
		}
		public static string NpcStageSpecialEffectPath 
		{
			get {
				return string.Format("{0}Special/", NpcStageEffectPath);
			}
		}
		
		public static string NpcStageFinalBossEffectPath 
		{
			get {
				return string.Format("{0}FinalBoss/", NpcStageEffectPath);
			}
		}
	}

	/// <summary>
	/// This struct and the path structs after it hold fixed strings that do not depend on quality
	/// or chapter, so they never change after initialization unless reassigned.
	/// </summary>
	public struct PublicResourcesPath
	{
		//PUBLIC
		public static string PUBLICPath 				= "PublicResources/";
		public static string PUBLICGroupPath 		= PUBLICPath + "Group/";
		public static string PUBLICManagerPath 		= PUBLICPath + "Manager/";
	}

	public struct SoundResourcesPath
	{
		//sound
		public static string SOUNDPath 				= "SoundResocurces/";
		public static string BGMPath 				= SOUNDPath + "BGM/";
		public static string SFXPath 				= SOUNDPath + "SFX/";
		public static string VOICEPath 				= SOUNDPath + "VOICE/";
	}

	public struct NGUIResourcesPath
	{
		//NGUI
		public static string NGUIPath 				= "NGUIResources/";
		public static string NGUIAtlasPath 			= NGUIPath + "ChangeAtlas/";
		public static string NGUICharAtlasPath 		= NGUIAtlasPath + "Character_Atlas/";
		public static string NGUICardAtlasPath 		= NGUIAtlasPath + "Card_Atlas/";
		public static string NGUIFinalBossAtlasPath 	= NGUIAtlasPath + "FinalBoss_Atlas/";
		/// <summary>
		/// Both slots are zero-padded to two digits, so 1 and 5 give
		/// ChangeAtlas/StageName/StageName01_05.
		/// </summary>
		public static string NGUIMapNamePath 		= NGUIAtlasPath + "StageName/StageName{0:D2}_{1:D2}";
		
		public static string NGUIItemPath 			= NGUIPath + "UIItem/";
		public static string NGUILobbyItemPath 		= NGUIItemPath + "Lobby/";
		public static string NGUIQuestItemPath 		= NGUIItemPath + "Quest/";

		public static string NGUIPanelPath  		= NGUIPath + "UIPanel/";
		public static string NGUILobbyPanelPath 	= NGUIPanelPath + "Lobby/";
		public static string NGUIInGamePanelPath 	= NGUIPanelPath + "InGame/";

		/// <summary>
		/// Built on the item folder, not the panel folder, so the blur texture sits beside the UI
		/// items.
		/// </summary>
		public static string NGUIBlurPath 			= NGUIItemPath + "BlurTexture";

		//Pay
		public static string NGUIPayPanelPath  		= NGUIPath + "UIPay/";
	}

	public struct TablePath
	{
		//TABLE
		public static string Table 					= "Tables/";
		/// <summary>
		/// Table paths have no quality or chapter part, so every quality setting reads the same
		/// tables.
		/// </summary>
		public static string InGameObjectTable 		= Table + "InGameObjectTable/";
		public static string CommonTable 			= Table + "CommonTable/";
		public static string EquipTable 			= Table + "EquipmentTable/";
		public static string TextTable 				= Table + "TextTable/";
		public static string CompensationTable 		= Table + "CompensationTable/";
		public static string QuestTable 			= Table + "QuestTable/";
	}

	/// <summary>
	/// const strings are copied into calling code at compile time, so when a value changes, any
	/// code that uses it must be rebuilt.
	/// </summary>
	public class BossNameInfo
	{
		public const string BOSS_DTANK 				= "DTank";
		public const string BOSS_HWAUNG 			= "HwaUng";
		public const string BOSS_ZHURONG 			= "ZhuRong";
		public const string BOSS_MAENGHOEK 			= "MaengHoek";
		public const string BOSS_SNOWMAN 			= "SnowMan";
		public const string BOSS_JANGGAK 			= "JangGack";
		public const string BOSS_PYTHON 			= "Python";
		public const string BOSS_YUPO 				= "YuPo";
		public const string BOSS_DONGTACK 			= "DongTak";
		public const string BOSS_DONGTACKMK 		= "DongTakMK";
	}

	/// <summary>
	/// Each value is a clip name. Some entries share a value and therefore play the same clip:
	/// SFX_BLUEDRAGON_DB and SFX_CARD_BLUE_DRAGON_BREATH, SFX_BLUEDRAGON_FIRE and
	/// SFX_CARD_BLUE_DRAGON_FIRE_BOOM, and BGM_BOSS_APEAR and SFX_BOSS_APEAR.
	/// </summary>
	public class SoundKey
	{
		public const string BGM_TITLE_INTRO 		= "Title_Intro";
		public const string BGM_TITLE_LOOP 			= "Title_Loop";
		
		public const string BGM_BOSS_STAGE_INTRO 	= "BossStage_Intro";
		public const string BGM_BOSS_STAGE_LOOP 	= "BossStage_Loop";
		public const string BGM_BOSS_FINAL_STAGE_INTRO 		= "FinalStage_Intro";
		public const string BGM_BOSS_FINAL_STAGE_LOOP 		= "FinalStage_Loop";
		public const string BGM_OPENNING 			= "Openning";
		
		public const string BGM_TUTORIAL_INTRO 		= "Tutorial_Intro";
		public const string BGM_TUTORIAL_LOOP 		= "Tutorial_Loop";

		public const string BGM_INFINITY			= "Infinity";
		
		public const string BGM_LOBBY_INTRO 		= "Lobby_Intro";
		public const string BGM_LOBBY_LOOP 			= "Lobby_Loop";

		public const string BGM_BOSS_APEAR			= "BossApear";
		
		public const string BGM_GAME_VICTORY		= "ResultVictory";
		public const string BGM_GAME_FAIR			= "ResultFair";

		/// <summary>
		/// The 0 is literal, so 3 gives Stage03. Only one-digit values produce a two-digit name.
		/// </summary>
		public const string BGM_CHAPTER				= "Stage0{0}";
		public const string BGM_STAGESELECT 		= "StageSelect";
		
		public const string SFX_BOSS_FINISHED 		= "BossFinished";

		public const string SFX_GUARD 				= "GuardEffect";

		public const string SFX_CARD_ELECTRICAL		= "ElectricalSuperAttack";
		public const string SFX_CARD_EARTH			= "EarthSuperAttack";

		public const string SFX_CARD_ICECREATE 		= "IceSnowLadiesIceCreate";
		public const string SFX_CARD_ICETHROW 		= "IceSnowLadiesIceThrow";
		
		public const string SFX_CARD_BRONZE_GIANTS_CRY	= "BronzeGiantsCry";
		public const string SFX_CARD_SAMAYEON_CREATE_SHIELDS	= "SamaYeonCreateShields";

		public const string SFX_CARD_BLUE_DRAGON_BREATH = "BlueDragonBreath";
		public const string SFX_CARD_BLUE_DRAGON_FIRE_BOOM = "BlueDragonFireBoom";
		public const string SFX_CARD_TIGER_CRY			= "TigerCry";
		public const string SFX_CARD_PILLAR_OF_FIRE		= "PillarOfFire";

		public const string SFX_CARD_WIND				= "Wind";
		public const string SFX_CARD_WIND_LOOP			= "Wind2";

		
		public const string SFX_BOX_OPEN			= "ResultBoxOpen";
	 
		public const string SFX_BOSS_DIE_AFTER_DOWN	= "DieAfterDown";
		public const string SFX_BLUEDRAGON_DB 		= "BlueDragonBreath";
		public const string SFX_BLUEDRAGON_FIRE 	= "BlueDragonFireBoom"; 

		public const string SFX_ROCKET_LAUNCH 		= "Rocket_Launch";

		public const string SFX_CUT01 				= "Cut01";
		public const string SFX_CUT02 				= "Cut02";
		public const string SFX_CUT03 				= "Cut03";
		public const string SFX_CUT04 				= "Cut04";
		
		public const string SFX_BOOM01 				= "Boom01";
		public const string SFX_BOOM02 				= "Boom02";
		
		public const string SFX_FIRE_WEAPON_SWING 	= "FireWeaponSwing";
		public const string SFX_ELECTRICAL_WEAPON_SWING = "ElectricalWeaponSwing";
		public const string SFX_ICE_WEAPON_SWING 		= "IceWeaponSwing";
		public const string SFX_CHARGE 					= "Charge";
		public const string SFX_CHARGE_ATTACK_FIRE 		= "ChargeAttackFire";
		
		public const string SFX_SWORD01 			= "Sword01";
		public const string SFX_SWORD02 			= "Sword02";
		public const string SFX_SWORD03 			= "Sword03";
		public const string SFX_SWORD04 			= "Sword04";
		
		public const string SFX_PUNCH01 			= "Punch01";
		public const string SFX_PUNCH02 			= "Punch02";
		public const string SFX_PUNCH03 			= "Punch03";
		
		public const string SFX_BONG01 				= "Bong01";
		public const string SFX_BONG02 				= "Bong02";
		public const string SFX_BONG03 				= "Bong03";
		
		public const string SFX_DTANK_FIRE_ATTACK_SUCCESS 	= "DTankFireAttackSuccess";
		public const string SFX_DTANK_FIRE_ATTACK_FAIR 		= "DTankFireAttackFair";
		public const string SFX_DTANK_RUN 			= "DTankRun";
		
		public const string SFX_HWAUNG_DRILL_ATTACK = "HwaungDrillAttack";
		public const string SFX_HWAUNG_MESILE_ATTACK = "HwaungMesileAttack";
		
		public const string SFX_ZHURONG_ARROW_BOOM	= "ZhuRongArrowBoom";
		public const string SFX_ZHURONG_ARROR		= "ZhuRongArrow";
		public const string SFX_ZHURONG_CHARGE_ARROW	= "ZhuRongChargeArrow";
		
		public const string SFX_MAENGHOEK_THROW 	= "MaengHoekThrow";
		public const string SFX_MAENGHOEK_THROW_AXES= "MaengHoekThrowAxes";
		public const string SFX_MAENGHOEK_ROLLING_ATTACK	= "MaengHoekRollingAttack";
		public const string SFX_MAENGHOEK_ROLLING_ATTACK_JUMP	= "MaengHoekRollingJump";
		
		public const string SFX_SNOWMAN_EARTHQUAKE 	= "SnowManEarthQuake";
		
		public const string SFX_JANGGACK_ICEBEAM 	= "JangGackIceBeam";
		public const string SFX_JANGGACK_ICICLE 	= "JangGackIcicle";
		public const string SFX_JANGGACK_KISSTIME 	= "JangGackKissTime";
		
		public const string SFX_PYTHON_FIREWALL 	= "PythonFireWall";
		public const string SFX_PYTHON_MOUSEFRICTION= "PythonMouseFriction";
		public const string SFX_PYTHON_GOPC 		= "PythonGoPC";
		public const string SFX_PYTHON_THUNDER_STROKE 	= "PythonThunderstroke";
		public const string SFX_PYTHON_ELECTRICAL_MOVE 	= "PythonElectricalMove";
		
		public const string SFX_YUPO_BREASTFIRE 	= "YuPoBreastFire";
		public const string SFX_YUPO_ENERGYBALL 	= "YuPoEnergyBall";
		public const string SFX_YUPO_DASHATTACK 	= "YuPoFlying";
		
		public const string SFX_DONGTACK_LASER_SWORD_SWING 	= "DongTackLaserSwordSwing";
		public const string SFX_DONGTACK_LASER_BEAM_FIRE 	= "DongTackLaserBeamFire";
		
		public const string SFX_MKDONGTACK_INTRO_SCENE 	= "DongTackMKIntroScene";
		public const string SFX_MKDONGTACK_FLINDERS_CRASH = "DongTackMKFlindersCrash";
		public const string SFX_MKDONGTACK_LASER 	= "DongTackMKLaser";
		public const string SFX_MKDONGTACK_EYES 	= "DongTackMKEyes";
		
		public const string SFX_ITEM_GCOIN 			= "ItemGCoin";
		public const string SFX_ITEM_SCOIN 			= "ItemSCoin";
		public const string SFX_ITEM_GOLD 			= "ItemGold";
		public const string SFX_COUNTER_ATTACK 		= "CounterAttack";
		public const string SFX_ITEM_GORYANGJU_DRINK = "ItemGoryangjuDrink";
		public const string SFX_BUTTON01 			= "Button01";
		public const string SFX_BUTTON02 			= "Button02";
		public const string SFX_CARD_SOUND_EFFECTS 	= "TakeCardSoundEffects";

		public const string SFX_BARREL_CRASH 		= "BarrelCrash";
		public const string SFX_TAKE_FIRE 			= "TakeFire";
		public const string SFX_BARREL_EXPLOSION 	= "BarrelExplosion";

		public const string SFX_HIT01 				= "Hit01";
		public const string SFX_HIT02 				= "Hit02";

		public const string SFX_BUFF01 				= "Buff01";
		public const string SFX_BUFF02 				= "Buff02";

		public const string SFX_HORSE_HOWLING 		= "HorseHowling";
		public const string SFX_HORSE_HOOF_SOUND 	= "HorseHoofSound";
		public const string SFX_HORSE_HOOF_NO_WIND_SOUND = "HorseHoofNoWindSound";

		public const string SFX_BOSS_APEAR			= "BossApear";
		public const string SFX_BOSS_WARNING		= "BossWarning";
		
		public const string SFX_ITEM_RECOVERY	= "ItemRecovery";
		public const string SFX_ITEM_RECOVERY_EFFECT	= "ItemRecoveryEffect";
		public const string SFX_ITEM_RECOVERY_SCORE	= "ItemScore";
		
		public const string SFX_SNOWBALL_ROLLING	= "SnowBallRollling";
		public const string SFX_SNOWBALL_CRASH		= "SnowBallCrash";
		
		public const string SFX_ANGEL_ATTACK		= "AngelAttack";
		
		public const string SFX_BOSS_ENERGY		= "BossEnergy";

		/// <summary>
		/// Fills in a character prefix and a one-digit line number, so Joun and 1 give JounVoice01,
		/// the same name as VOICE_JOUN_VOICE01.
		/// </summary>
		public const string VOICE_PUBLIC_PC			= "{0}Voice0{1}"; //공통대사
		/// <summary>
		/// With 2 this gives Punch02, the same as SFX_PUNCH02. SFX_PUBLIC_PC below likewise turns 1
		/// into Sword01, the same as SFX_SWORD01.
		/// </summary>
		public const string SFX_JANGBI				= "Punch0{0}";
		
		public const string SFX_PUBLIC_PC			= "Sword0{0}";
		
		public const string VOICE_JOUN_VOICE01 		= "JounVoice01";
		public const string VOICE_JOUN_VOICE02 		= "JounVoice02";
		public const string VOICE_JOUN_VOICE03 		= "JounVoice03";
		public const string VOICE_JOUN_VOICE04 		= "JounVoice04";
		public const string VOICE_JOUN_DAMAGE 		= "JounVoiceDamage";
		public const string VOICE_JOUN_DEATH 		= "JounVoiceDeath";

		public const string VOICE_KUWANWOO_VOICE01 	= "KuwanwooVoice01";
		public const string VOICE_KUWANWOO_VOICE02 	= "KuwanwooVoice02";
		public const string VOICE_KUWANWOO_VOICE03 	= "KuwanwooVoice03";
		public const string VOICE_KUWANWOO_DAMAGE	= "KuwanwooVoiceDamage";
		public const string VOICE_KUWANWOO_DEATH 	= "KuwanwooVoiceDeath";

		public const string VOICE_JANGBI_VOICE01	= "JangbiVoice01";
		public const string VOICE_JANGBI_VOICE02 	= "JangbiVoice02";
		public const string VOICE_JANGBI_VOICE03 	= "JangbiVoice03";
		public const string VOICE_JANGBI_DAMAGE 	= "JangbiVoiceDamage";
		public const string VOICE_JANGBI_DEATH 		= "JangbiVoiceDeath";

		public const string VOICE_SOHEE_VOICE01 	= "SoheeVoice01";
		public const string VOICE_SOHEE_VOICE02 	= "SoheeiVoice02";
		public const string VOICE_SOHEE_VOICE03 	= "SoheeiVoice03";
		public const string VOICE_SOHEE_DAMAGE		= "SoheeVoiceDamage";
		public const string VOICE_SOHEE_DEATH 		= "SoheeVoiceDeath";
		
		public const string VOICE_HWAUNG_VOICE01 	= "HwaUngVoice01";
		public const string VOICE_HWAUNG_VOICE02 	= "HwaUngVoice02";
		public const string VOICE_HWAUNG_LAUGH 		= "HwaUngLaugh";
		public const string VOICE_HWAUNG_DAMAGE 	= "HwaUngDamage";
		
		public const string VOICE_ZHURONG_VOICE01 	= "ZhuRongVoice01";
		public const string VOICE_ZHURONG_VOICE02 	= "ZhuRongVoice02";
		public const string VOICE_ZHURONG_DAMAGE 	= "ZhuRongDamage";
		
		public const string VOICE_MAENGHOEK_VOICE01 = "MaengHoekVoice01";
		public const string VOICE_MAENGHOEK_VOICE02 = "MaengHoekVoice02";
		public const string VOICE_MAENGHOEK_HOWLING = "MaengHoekHowling";
		public const string VOICE_MAENGHOEK_DAMAGE 	= "MaengHoekDamage";
		
		public const string VOICE_SNOWMAN_VOICE01 	= "SnowManVoice01";
		public const string VOICE_SNOWMAN_VOICE02 	= "SnowManVoice02";
		public const string VOICE_SNOWMAN_DAMAGE 	= "SnowManDamage";
		
		public const string VOICE_JANGGACK_VOICE01 	= "JangGackVoice01";
		public const string VOICE_JANGGACK_VOICE02 	= "JangGackVoice02";
		public const string VOICE_JANGGACK_LAUGH 	= "JangGackLaugh";
		public const string VOICE_JANGGACK_DAMAGE 	= "JangGackDamage";
		
		public const string VOICE_PYTHON_DAMAGE 	= "PythonDamage";
		
		public const string VOICE_YUPO_VOICE01 		= "YuPoVoice01";
		public const string VOICE_YUPO_VOICE02 		= "YuPoVoice02";
		public const string VOICE_YUPO_LAUGH 		= "YuPoLaugh";
		public const string VOICE_YUPO_DAMAGE 		= "YuPoDamage";
		
		public const string VOICE_DONGTACK_VOICE01 	= "DongTakVoice01";
		public const string VOICE_DONGTACK_VOICE02 	= "DongTakVoice02";
		public const string VOICE_DONGTACK_LAUGH 	= "DongTakLaugh";
		public const string VOICE_DONGTACK_DAMAGE 	= "DongTakDamage";
		public const string VOICE_DONGTACK_MK_DAMAGE 	= "DongTakMKDamage";
		public const string VOICE_DONGTACK_MK_VOICE01 	= "DongTakMKVoice01";
		public const string VOICE_DONGTACK_MK_VOICE02 	= "DongTakMKVoice02";
		
		/// <summary>
		/// Takes a boss name, so Python gives PythonDeath. The boss voice constants above have no
		/// Death entries of their own.
		/// </summary>
		public const string VOICE_BOSS_DEATH 		= "{0}Death";
		public const string VOICE_NPC_DAMAGE 		= "NPCDamage";
		public const string VOICE_NPC_DEATH 		= "NPCDeath";
		
		public const string VOICE_SPECIALNPC_DAMAGE = "SpecialNPCDamage";
		public const string VOICE_SPECIALNPC_DEATH 	= "SpecialNPCDeath";
		public const string VOICE_ANGEL_DEATH 		= "AngelDeath";
		
		public const string VOICE_LEOPARD_DAMAGE 	= "LeopardDamage";
		public const string VOICE_LEOPARD_DEATH 	= "LeopardDeath";
		public const string VOICE_ELEPHENT_DAMAGE 	= "ElephentDamage";
		public const string VOICE_ELEPHENT_DEATH 	= "ElephentDeath";
	}

	/// <summary>
	/// Caches the scene's five group roots. The field initializers call GameObject.Find when the
	/// Groups instance is created, so a group that is not yet in the scene starts as null and is
	/// looked up again on first read.
	/// </summary>
	public class Groups : Singleton<Groups>
	{
		private GameObject BARRICADEGroup = GameObject.Find("BARRICADEGroup");
		private GameObject EVENTGroup = GameObject.Find("EVENTGroup");
		private GameObject ITEMGroup = GameObject.Find("ITEMGroup");
		private GameObject NPCGroup = GameObject.Find("NPCGroup");
		private GameObject PCGroup = GameObject.Find("PCGroup");
		
		public GameObject GETPCGroup
		{
			get
			{
				// Unity's overloaded == reports a destroyed object as null, so a reference left
				// stale after a scene change triggers a fresh Find. Find only sees active objects,
				// so the getter returns null if no active object is named PCGroup.
				if (PCGroup == null)
				{
					PCGroup = GameObject.Find("PCGroup");
				}
				return PCGroup;
			}
			set
			{
				// Assigning null clears the cache, so the next read searches again. Assigning
				// another object replaces the name lookup until that object is destroyed. The
				// other four group properties follow the same pattern.
				PCGroup = value;
			}
		}
		public GameObject GETNPCGroup
		{
			get
			{
				if (NPCGroup == null)
				{
					NPCGroup = GameObject.Find("NPCGroup");
				}
				return NPCGroup;
			}
			set
			{
				NPCGroup = value;
			}
		}
		public GameObject GETITEMGroup
		{
			get
			{
				if (ITEMGroup == null)
				{
					ITEMGroup = GameObject.Find("ITEMGroup");
				}
				return ITEMGroup;
			}
			set
			{
				ITEMGroup = value;
			}
		}
		public GameObject GETBARRICADEGroup
		{
			get
			{
				if (BARRICADEGroup == null)
				{
					BARRICADEGroup = GameObject.Find("BARRICADEGroup");
				}
				return BARRICADEGroup;
			}
			set
			{
				BARRICADEGroup = value;
			}
		}
		public GameObject GETEVENTGroup
		{
			get
			{
				if (EVENTGroup == null)
				{
					EVENTGroup = GameObject.Find("EVENTGroup");
				}
				return EVENTGroup;
			}
			set
			{
				EVENTGroup = value;
			}
		}
	}

	/// <summary>
	/// NameToLayer returns -1 for a name that is not defined in the project's layer settings, so a
	/// missing layer shows up here as -1. The values are read once, when the struct is first used.
	/// </summary>
	public struct LayerNumber
	{
		public static int PCBodyLayer				= LayerMask.NameToLayer("PCBody");
		public static int PCWeapoLayer 				= LayerMask.NameToLayer("PCWeapon");
		public static int NPCBodyLayer 				= LayerMask.NameToLayer("NPCBody");
		public static int NPCWeaponLayer 			= LayerMask.NameToLayer("NPCWeapon");
		public static int PCGEffectLayer 			= LayerMask.NameToLayer("PCEFFECTAttack");
		public static int NPCGEffectLayer 			= LayerMask.NameToLayer("NPCEFFECTAttack");
		public static int CommonEffectLayer 		= LayerMask.NameToLayer("CommonEffectAttack");
		public static int PCGroundLayer 			= LayerMask.NameToLayer("PCGround");
		public static int NPCGroundLayer 			= LayerMask.NameToLayer("NPCGround");
		public static int GroundLayer 				= LayerMask.NameToLayer("Ground");
		public static int BARRICADELayer 			= LayerMask.NameToLayer("BARRICADE");
		public static int NPCBARRICADELayer 		= LayerMask.NameToLayer("NPCBARRICADE");
		public static int FLOWGroupLayer 			= LayerMask.NameToLayer("FLOWGroup");
		public static int DefaultLayer 				= LayerMask.NameToLayer("Default");
		public static int BOSSFLOWGroupLayer1 		= LayerMask.NameToLayer("BOSSFLOWGroup1");
		public static int BOSSFLOWGroupLayer2 		= LayerMask.NameToLayer("BOSSFLOWGroup2");
		public static int HORSEDieLayer 			= LayerMask.NameToLayer("HORSEDIE");
	}

	/// <summary>
	/// A plain value type: assigning or passing a PCStat copies it. The operators change their own
	/// copies of the arguments and return the result, so callers must assign the returned value.
	/// </summary>
	public struct PCStat
	{
		public int id;
		public int health;
		public int mana;
		
		public int damage1;
		public int specialDamage;
		public int Critical;
		
		public int level;
		public int BuyJewel;
		public int LevelUpCoin;
		public int LevelUpJewel;
		
		public float RecoverySP;
		public float BaseRecoverySP;
		public float EnemyReceiveDecreaseDamagePercent;
		public float BossGiveAddDamagePercent;
		public float BossReceiveDecreaseDamagePercent;
		public float HurdleReceiveDecreaseDamagePercent;
		public float BarricadeReceiveDecreaseDamagePercent;
		
		public string AttackEffect;
		public string ChargeAttackEffect;

		/// <summary>
		/// Resets only critical chance, the two SP recovery values and the five damage factors. The
		/// id, health, mana, damage, level, cost and effect fields keep their values. In a default
		/// struct the five factors stay 0 until this runs.
		/// </summary>
		public void Init()
		{
			Critical = 5;
			RecoverySP = 0;
			BaseRecoverySP = 1;
			EnemyReceiveDecreaseDamagePercent = BossGiveAddDamagePercent = BossReceiveDecreaseDamagePercent = HurdleReceiveDecreaseDamagePercent 
				= BarricadeReceiveDecreaseDamagePercent = 1f;
		}
		
		/// <summary>
		/// Maps a STAT_TYPE value to its field. Any index without a case returns 0, and
		/// specialDamage cannot be read this way.
		/// </summary>
		public int GetValue(int idx)
		{
			switch (idx)
			{
				case (int)STAT_TYPE.ATTACK:
					return damage1;
				case (int)STAT_TYPE.HEALTH:
					return health;
				case (int)STAT_TYPE.MANA:
					return mana;
				case (int)STAT_TYPE.CRITIAL:
					return Critical;
			}
			return 0;
		}
		
		public static PCStat operator +(PCStat a, EquipItemInfo b) 
		{
			// A null item leaves the stats unchanged.
			if (b == null) return a;
			
			// miValue is read from index 1, not 0, in a fixed order: health, mana, damage1,
			// specialDamage, Critical. The array therefore needs at least six entries, or the
			// reads throw. For example, health 100 with miValue[1] of 20 gives 120.
			int temp = 1;
			a.health 			+= b.miValue[temp++];
			a.mana 				= a.mana + b.miValue[temp++];
			a.damage1 			= a.damage1 + b.miValue[temp++];
			a.specialDamage 	= a.specialDamage + b.miValue[temp++];
			a.Critical 			= a.Critical + b.miValue[temp++];
			
			return a;
		}
		
		/// <summary>
		/// Subtracts only the five stats that the + operator adds; every other field, such as level
		/// and the damage factors, keeps a's value. For example, health 120 minus 20 gives 100.
		/// </summary>
		public static PCStat operator -(PCStat a, PCStat b) 
		{
			a.health 			-= b.health;
			a.mana 				= a.mana - b.mana;
			a.damage1 			= a.damage1 - b.damage1;
			a.specialDamage 	= a.specialDamage - b.specialDamage;
			a.Critical 			= a.Critical - b.Critical;
			
			return a;
		}
	}
}
