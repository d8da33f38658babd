/*
 * Lays out one chapter's row of stage buttons. Each button gets the chapter and a 1-based stage
 * number, the row is placed 1136 units to the right per chapter, and the side lines are hidden at
 * the first and last chapter.
 */
using UnityEngine;

public class UIStageBar : MonoBehaviour {

    public UIStageButton[] m_StageButtons;
    public UISprite m_LeftLine;
    public UISprite m_RightLine;

	public void SetChapter( int chapter, UIEventListener.VoidDelegate _event )
    {
        gameObject.name += chapter.ToString();
        int length = m_StageButtons.Length;
        for (int i = 0; i < length; ++i)
        {
			// The first button of chapter 1 is bound to chapter 0, stage 1, which UIStageButton
			// labels 1 - 1.
			if( chapter == 1 && i == 0)
			{
				m_StageButtons[0].SetStage(0, 1, _event);
			}
			else
			{
            	m_StageButtons[i].SetStage( chapter, i + 1, _event );
			}
        }
        // For example, chapter 3 sits at x = 3408.
        transform.localPosition = Vector3.right * chapter * 1136f;
        m_LeftLine.alpha = (chapter != 1) ? 1 : 0;
        m_RightLine.alpha = (chapter != LANVAREX.Common.MaxChapter) ? 1 : 0;
    }

    public void SetTutorialChapter(  int chapter ,  int stage , UIEventListener.VoidDelegate _event )
    {
        gameObject.name += chapter.ToString();
       
        m_StageButtons[0].SetStage( chapter, stage, _event );
        
        transform.localPosition = Vector3.right * chapter * 1136f;
      
    }
}
