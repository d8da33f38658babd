/*
 * Per-object click relay: Get returns the object's listener, adding one if missing, and OnClick
 * passes that object to onClick. Assigning onClick replaces any earlier handler.
 */
using UnityEngine;

public class UITouchEventListener : MonoBehaviour {
	public delegate void VoidDelegate ( GameObject go );
	public VoidDelegate onClick;
    void OnClick ( ) { if ( onClick != null ) onClick ( gameObject ); }
    static public UITouchEventListener Get ( GameObject go ) {
        UITouchEventListener listener = go.GetComponent<UITouchEventListener>();
        if ( listener == null ) listener = go.AddComponent<UITouchEventListener>();
        return listener;
    }
}
