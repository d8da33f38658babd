/*
 * Holds static references to the game, lobby and tutorial panels so that scripts such as
 * TutorialAction and TutorialTrigger can reach them without a lookup. AllPanelClear drops these
 * references.
 */
using UnityEngine;

public class UITutorialStates : MonoBehaviour
{
    #region 필드
    /// <summary>
    /// Static fields outlive the scene that owned the panels, so a reference stays in place until
    /// AllPanelClear or a new assignment replaces it.
    /// </summary>
    public static UIGamePanel                   gamePanel;
    public static UILobbyPanel                  lobbyPanel;
    public static UITutorial                    lobbyTutorialPanel;
    public static UICharacterLevelUpPanel       lobbyCharacterLvUpPanel;
    public static UISkillInfoPanel              lobbySkillInfoPanel;
    public static UIStageSelectPanel            stageSelectPanel;
    public static UIEquipItemPickPanel          lobbyGachaPanel;
    public static UIEquipItemPickResultPanel    lobbyArmorResultPanel;
    public static UIEquipListBar                lobbyEquipBarItem;
    public static UIEquipItemInfoPanel          lobbyEquipItemInfoPanel;
    public static UICardResultPanel             lobbyCardResultPanel;
    #endregion 필드
    #region 시작 & 종료
    
    void Start()
    {
    }

    void OnDestroy()
    {
    }
    #endregion 시작 & 종료

    /// <summary>
    /// Sets each of the eleven references that still compares as non-null to null; the checks use
    /// Unity's overloaded equality, which also treats a destroyed panel as null.
    /// </summary>
    public static void AllPanelClear()
    {
        if (gamePanel != null)
        {
            gamePanel = null;
        }

        if (lobbyPanel != null)
        {
            lobbyPanel = null;
        }

        if (lobbyTutorialPanel != null)
        {
            lobbyTutorialPanel = null;
        }

        if (lobbyCharacterLvUpPanel != null)
        {
            lobbyCharacterLvUpPanel = null;
        }

        if (lobbySkillInfoPanel != null)
        {
            lobbySkillInfoPanel = null;
        }

        if (stageSelectPanel != null)
        {
            stageSelectPanel = null;
        }

        if (lobbyGachaPanel != null)
        {
            lobbyGachaPanel = null;
        }

        if (lobbyArmorResultPanel != null)
        {
            lobbyArmorResultPanel = null;
        }

        if (lobbyEquipBarItem != null)
        {
            lobbyEquipBarItem = null;
        }

        if (lobbyEquipItemInfoPanel != null)
        {
            lobbyEquipItemInfoPanel = null;
        }

        if (lobbyCardResultPanel != null)
        {
            lobbyCardResultPanel = null;
        }
    }
}
