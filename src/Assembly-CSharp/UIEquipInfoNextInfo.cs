/*
 * Fills one stat row with a label and its current and next values. The values come either from
 * equipment data by column index or from plain character numbers.
 */
using UnityEngine;
using LANVAREX;

public class UIEquipInfoNextInfo : MonoBehaviour
{
    public UILabel increaseItemLabel;
    public UILabel valueLabel;
    public UILabel nextLabel;
    int DecreaseValue = 18;

	public void EquipInit ( int textindex, EquipItemInfo currentInfo, EquipItemInfo nextInfo = null )
	{
        int itemText = (int)currentInfo.miValue[textindex];
        // A zero text id marks an unused stat, so the row hides itself and nothing else is set.
        if ( itemText == 0 )
        {
            gameObject.SetActive ( false );
            return;
        }
        else gameObject.SetActive ( true );

        DataManager dataMgr = Singleton<DataManager> . instance;
        increaseItemLabel.text = dataMgr.GetText ( itemText );

        // String lists sit DecreaseValue (18) positions before the text columns, so text column 20
        // reads string list 2.
        int listIndex = textindex - DecreaseValue; 

        valueLabel.text = currentInfo.GetStringList ( listIndex ) [ 0 ].ToString ( );
        if ( nextLabel != null && nextInfo != null )
            nextLabel.text = nextInfo.GetStringList ( listIndex ) [ 0 ].ToString ( );
	}

    /// <summary>
    /// Character stats need no lookup; nextValue defaults to 0 and is shown only when nextLabel is
    /// assigned.
    /// </summary>
    public void CharacterInit ( int currentValue, int nextValue = 0 )
    {
        valueLabel.text = currentValue.ToString ( );
        if ( nextLabel )
            nextLabel.text = nextValue.ToString ( );    
    }

}
