/*
 * PlayMaker action that copies its FsmBool into the static
 * NGUISpriteFadeOutWithPlanetHealth.ShowTutorial flag on entry and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("moonSUN")]
    [Tooltip("Sets the text of a Ngui Label")]
	public class SetTutorial : FsmStateAction
    {
    
		public FsmBool on;
		
			public override void OnEnter()
		{
			NGUISpriteFadeOutWithPlanetHealth.ShowTutorial = on.Value;
			Finish();
		}
	} 
}
