/*
 * Shows one ranking row: the rank as a medal sprite or a number, a name, a score with a text
 * suffix, and the send button state. Init applies all of these in one call.
 */
using UnityEngine;

public class UILobbyRankBar : MonoBehaviour
{
	public UISprite			userPicture;
	public UILabel			rankLabel;
	public UISprite			rankSprite;
	public UILabel			userName;
	public UILabel			userScore;
	public UIButton			sendButton;
	
	readonly string[]		rankSpriteName = new string[]{ "rank_1st", "rank_2nd", "rank_3rd" };
	
	void Start()
	{
		UIEventListener.Get( sendButton.gameObject ).onClick = Send;
	}

	public void Init( int rank, string name, int score, bool isSendPossible, string picturePath = "" )
	{
		SetRank( rank );
		userName.text = name;
		SetScore( score );
		SetSendButtonEnable( isSendPossible );
		SetUserPicture( picturePath );
	}

	public void SetRank( int rank )
	{
		// Ranks are 0-based: 0 to 2 use the three medal sprites, and higher ranks show rank+1, so
		// rank 3 displays 4. Only one of the sprite and the label stays active.
		bool flag = rank < rankSpriteName.Length;
		
		if( flag )
		{
			rankSprite.spriteName = rankSpriteName[ rank ];
		}
		else
		{
			rankLabel.text = ( rank + 1 ).ToString();
		}
		
		rankSprite.gameObject.SetActive( flag );
		rankLabel.gameObject.SetActive( !flag );
	}
	
	public void SetScore( int score )
	{
		userScore.text = score.ToString() + " " + Singleton<DataManager>.instance.GetText(13100015);
	}

	public void SetSendButtonEnable( bool isSendPossible )
	{
		sendButton.isEnabled = isSendPossible;
		// Both the button and its UIImageButton are toggled, so its look and click state agree.
		sendButton.GetComponent<UIImageButton>().isEnabled = isSendPossible;
	}
	
	public void SetUserPicture( string picturePath )
	{
	}
	
	void Send(GameObject go)
	{
	}
}
