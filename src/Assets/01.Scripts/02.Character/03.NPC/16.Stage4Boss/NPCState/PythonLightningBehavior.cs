/*
 * Moves a pooled lightning effect along the direction given at init, at the boss's lightning
 * speed. When the boss dies or the reference is missing, it hides the effect and returns it to the
 * pool. Init must run before each use to reset the hidden flag.
 */
using UnityEngine;

public class PythonLightningBehavior : MonoBehaviour {
    private PythonBehavior pythonBehavior = null;

    private float lightningMoveSpeed = 0.0f;
    private bool isPythonDie = false;
    private Vector3 moveDir = Vector3.zero;

    public void PythonLightningInit(PythonBehavior pythonBehavior, Vector3 dir) {
        this.pythonBehavior = pythonBehavior;
        isPythonDie = false;
        lightningMoveSpeed = pythonBehavior.lightningMoveSpeed;
        moveDir = dir;
    }

    void Update() {
        if (!isPythonDie) {
            if (pythonBehavior != null) {
                if (pythonBehavior.DieConfirm()) {
                    HideEffect();
                } else {
					// The direction is used as given, so its length scales the speed. For example,
					// a direction of length 2 moves twice as fast.
					this.transform.position += ((moveDir) * lightningMoveSpeed * Time.deltaTime);
                }
            } else {
                HideEffect();
            }
        }
    }

    public void HideEffect() {
        if (this.gameObject == null)
            return;

        // Setting this flag stops Update from acting again until the next init.
        isPythonDie = true;

        GetComponent<tk2dSpriteAnimator>().Play();
        gameObject.SetActive(false);
        GetComponent<PoolItem>().ActiveObject = false;
    }
}
