/*
 * Forwards hit and die animation-end events to the assigned MobLeader so finished animations are
 * counted.
 */
using UnityEngine;

public class MobLeaderEvent : MonoBehaviour {

    public MobLeader mobLeader;

    public void onDoneWasHitAnimation()
    {
        mobLeader.OnEndHitAnimate();
    }

    public void onDoneDieAnimation()
    {
        mobLeader.OnEndDieAnimate();
    }
}
