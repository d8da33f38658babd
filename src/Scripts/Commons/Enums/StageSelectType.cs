using UnityEngine;

namespace LANVAREX
{
    public enum StageSelectType//stageLineType
    {
        MONSTER_MAP = 0,//일반
        BONUS_MAP = 1,//보너스
        BOSS_MAP,//보스 등장
    };
}
