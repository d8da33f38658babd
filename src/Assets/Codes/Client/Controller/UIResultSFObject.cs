/*
 * Drives a result-screen item. On success it shows the success object and sets every UITweener on
 * it to the given duration, while failure changes nothing. It also fills an optional mission label
 * and can hide the star group.
 */
using UnityEngine;

public class UIResultSFObject : MonoBehaviour {

    public GameObject m_tsSuccess;

    public UILabel m_MissionLabel;

	public void SuccessOrFail( bool isSuccess ,float duration)
    {
        if (isSuccess)
        {
        	m_tsSuccess.SetActive(true);

        	UITweener[] anims = m_tsSuccess.GetComponents<UITweener>();
        	for (int i = 0; i < anims.Length; ++i)
        	{
        		anims[i].duration = duration;
        	}
        }
        
    }

    public void SetMissionString( string strMission )
    {
        if (m_MissionLabel != null)
        {
            m_MissionLabel.text = strMission;
        }
    }
    public void HideStar()
    {
        m_tsSuccess.transform.parent.gameObject.SetActive(false);
    }


}
