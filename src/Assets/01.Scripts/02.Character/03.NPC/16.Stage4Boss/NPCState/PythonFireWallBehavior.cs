/*
 * Moves a pooled fire wall left each frame at the speed copied from the boss behavior until the
 * boss reports death, then hides it and returns it to the pool. PythonFireWallInit must run before
 * each use: it resets the hidden flag, and without a boss reference Update hides the wall at once.
 */
using UnityEngine;

public class PythonFireWallBehavior : MonoBehaviour {
    private PythonBehavior pythonBehavior = null;

    private float fireWallMoveSpeed = 0.0f;
    private bool isPythonDie = false;

    public void PythonFireWallInit(PythonBehavior pythonBehavior) {
        this.pythonBehavior = pythonBehavior;
        isPythonDie = false;
        fireWallMoveSpeed = pythonBehavior.fireWallMoveSpeed;
    }

    void Update() {
        if (!isPythonDie)
        {
            if (pythonBehavior != null)
            {
                if (pythonBehavior.DieConfirm())
                {
                    HideEffect();
                }
                else
                {
                    // Once the wall passes x = -2 its sound is stopped on every later frame while
                    // it keeps moving.
                    if (transform.position.x < -2.0f)
                        Immortal<AudioManager>.instance.StopSound("PythonFireWall");

					this.transform.position += ((Vector3.left) * fireWallMoveSpeed * Time.deltaTime);
                }
            }
            else
            {
                HideEffect();
            }
        }
    }

    public void HideEffect()
    {
        Immortal<AudioManager>.instance.StopSound("PythonFireWall");
        // Stops the sound even when the early return is taken.
        if (this.gameObject == null)
            return;

        isPythonDie = true;

        // Plays the animator, deactivates the object and clears the pool flag so the pool can
        // reuse it.
        GetComponent<tk2dSpriteAnimator>().Play();
        gameObject.SetActive(false);
        GetComponent<PoolItem>().ActiveObject = false;
    }
}
