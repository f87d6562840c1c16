/*
 * Forwards animation events from the pawn's animated child to its MobMember.
 */
using UnityEngine;

public class MobMenberEvent : MonoBehaviour 
{
	
	public MobMember mobMember;
	
	public void onDoneDieAnimation()
	{
		mobMember.onEndDieAnimate();
	}
	
	public void onDoneTrowAnimation()
	{
		mobMember.endTrowAnimate();
	}
	
	public void beginFadeOut()
	{
		mobMember.fadeOut();
	}
	
	public void onRebound()
	{
		mobMember.playReboundEffect();
	}
}
