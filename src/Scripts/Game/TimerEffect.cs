using UnityEngine;

/// <summary>
/// Time 이후 Effect HIde.
/// </summary>
public class TimerEffect : EffectBase
{
    public float m_Timer = 1.0f;

    public override void ShowEffect()
    {
        base.ShowEffect();

        Invoke("HideEffect", m_Timer);
    }
}
