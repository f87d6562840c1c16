/*
 * Relays animation events and the skip-replay button to the linked SpecialAbilityEffect. Skipping
 * also stops both line-effect sounds, which skipAnimate does not do.
 */
using UnityEngine;

public class SpecialAbilityEffectEvent : MonoBehaviour {
    public SpecialAbilityEffect specialAbilityEffect;

    public void onDoneAnimation() {
        specialAbilityEffect.OnEndAnimate();
    }

    public void initialTrailPos(){
        specialAbilityEffect.setPositionTrail();
    }

    public void onStartAnimation()
    {
        specialAbilityEffect.onStartAnimation();
    }

    public void onSkipReplayButton()
    {
        specialAbilityEffect.skipAnimate();
        SoundManager.getSingleton().stopSoundEffect("38 SfxYellowHorizontal");
        SoundManager.getSingleton().stopSoundEffect("37 SfxRedHorizontal");
    }
}
