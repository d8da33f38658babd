/*
 * Plays the "ResultBoxOpen" sound through the audio manager each time this object is enabled.
 */
using UnityEngine;

public class BoxItemSound : MonoBehaviour
{
    void OnEnable( )
    {
        Immortal<AudioManager>.instance.PlaySound("ResultBoxOpen",false);
    }

	// Use this for initialization
	void Start ()
    {        
    }    
}
