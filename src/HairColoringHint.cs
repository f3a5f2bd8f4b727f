/*
 * Limits the hint to m_RotationCount fade cycles. Each finished fade-out counts one, and the hint
 * stops when the count is reached; e.g. with 2, the second fade-out stops it.
 */
using UnityEngine;

public class HairColoringHint : ColoringCanvasHint
{
    [SerializeField]
    protected int m_RotationCount = 2;
    protected int m_CompletedFadeRotation = 0;

    public override void StartHint()
    {
        base.StartHint();

        m_CompletedFadeRotation = 0;
    }

    protected override void FadeOutDone()
    {
        if ((++m_CompletedFadeRotation) >= m_RotationCount)
        {
            StopHint();    
        }
        else
        {
            base.FadeOutDone();
        }
    }
}
