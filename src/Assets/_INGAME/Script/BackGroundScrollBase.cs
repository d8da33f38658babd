using UnityEngine;

public class BackGroundScrollBase : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Init();
	}

    protected virtual void Init()
    {

    }

	// Update is called once per frame
	protected virtual void Update ()
    {
	}
}
