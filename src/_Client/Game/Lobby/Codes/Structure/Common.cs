/*
 * Holds game-wide constants as static readonly fields on structs: command name strings, chapter
 * and stage limits, and tutorial key strings.
 */
namespace LANVAREX
{
    public struct Common
    {
        public static readonly string                   PCSuperAttackCommandString = "SuperAttack_Start";
        public static readonly string                   PCStartSuperAttackEffectCommandString = "Start_SuperAttackEffect";
        public static readonly string                   PCStopSuperAttackEffectCommandString = "Stop_SuperAttackEffect";
        /// <summary>
        /// Stage ids are chapter * 100 + stage, so chapter 3 stage 5 is 305. Stage buttons read
        /// ClearStage back by digit position, which assumes 3-digit ids for chapters 1 to 9 and
        /// 4-digit ids for chapter 10.
        /// </summary>
        public static readonly int                      ChapterDivision     = 100;
        /// <summary>
        /// The stage bar hides its right line on this chapter.
        /// </summary>
        public static readonly int                      MaxChapter          = 10;
        /// <summary>
        /// Used as an exclusive upper bound when loading backgrounds, so chapters 1 to 5 are
        /// loaded.
        /// </summary>
        public static readonly int                      MaxChapterHalf      = 6;
        /// <summary>
        /// Stages per chapter; the background loader registers ids ending in 1 to 7.
        /// </summary>
        public static readonly int                      MaxStage            = 7;
        public static readonly int                      RMB_LEVEL           = 10;
        public static readonly int                      MANDUNUM_MAX        = 100;
        public static readonly int                      MANDUBACK_TIME      = 600;
        public static readonly string                   VERSION             = "101";
    };
	public struct TutorialKey
	{
		public static readonly string CharacterSelectComplete 		= "characterSelectComplete";
		public static readonly string IntroTutorialAllClear 		= "introTutorialAllClear";
		public static readonly string StartLobbyLevelUpClear 		= "startLobbyLevelUpClear";
		public static readonly string StartLobbyTutorialClear 		= "startLobbyTutorialClear";
		public static readonly string GetRewardTutorialClear 		= "getRewardTutorialClear";
		public static readonly string EndLobbyGachaArmorClear 		= "endLobbyGachaArmorClear";
		public static readonly string EndLobbyGachaCardClear 		= "endLobbyGachaCardClear";
		public static readonly string EndLobbyWeaponUpGradeClear 	= "endLobbyWeaponUpGradeClear";
		public static readonly string EndLobbyTutorialClear 		= "endLobbyTutorialClear";
		public static readonly string InfinityTutorialClear 		= "infinityTutorialClear";
		public static readonly string TutorialAllClear 				= "tutorialAllClear";
	}

}
