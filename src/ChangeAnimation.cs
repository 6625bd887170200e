/*
 * Swaps the whole controller on one Animator instead of setting parameters, so the chosen talking,
 * second talking or idle controller replaces whatever state machine was running.
 */
using UnityEngine;

public class ChangeAnimation : MonoBehaviour 
{
    public Animator animator;
    public RuntimeAnimatorController talkingAnimator, talking2Animator, idleAnimator;

    public void PlayTalkingAnimation()
    {
        animator.runtimeAnimatorController = talkingAnimator;
    }

    public void PlayTalking2Animation()
    {
        animator.runtimeAnimatorController = talking2Animator;
    }

    public void PlayIdleAnimation()
    {
        animator.runtimeAnimatorController = idleAnimator;
    }
}
