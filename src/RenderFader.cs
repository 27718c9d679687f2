/*
 * Fades a material colour property on objectToFade toward targetColour over transitionTime
 * seconds, after waiting initialDelay. The timers reset each time the recycled object starts up.
 * BeginNewTransition starts a further fade from whatever colour the material holds at that moment.
 */
using UnityEngine;

public class RenderFader : StartUpShutDownBehaviour {
	
	public float initialDelay = 0;
	public float transitionTime = 1;
	public string colourPropertyName = "_TintColor";
	public Color initialColour = Color.clear;
	public Color targetColour;
	public GameObject objectToFade;
	Color colourAtTransitionStart;
	
	public bool ignoreInitialColour = false;
	
	float delayTimer;
	float transitionTimer;
	
	void SetColour(Color colour)
	{
		if (objectToFade != null)
			objectToFade.renderer.material.SetColor(colourPropertyName, colour);
	}
	
	public override void OnStartUp (RecycleableItem ri, int seed)
	{
		base.OnStartUp (ri, seed);
		if (objectToFade == null) objectToFade = this.gameObject;
		
		delayTimer = initialDelay;
		transitionTimer = transitionTime;
		
		if (!ignoreInitialColour)
			SetColour(initialColour);
		// This is read after the optional reset, so the fade starts from the colour actually on
		// the material.
		colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
	}
	
	void Update () {
		if (delayTimer > 0)
		{
			delayTimer -= Time.deltaTime;
			
			// During the delay the start colour is read again each frame, so any change made
			// meanwhile becomes the fade's origin.
			if (objectToFade != null)
				colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
		}
		else if (transitionTimer > 0)
		{
			transitionTimer -= Time.deltaTime;
			if (transitionTimer < 0) transitionTimer = 0;
			
			// Progress runs from 0 to 1; for example, transitionTime 2 with 0.5 seconds left gives
			// 0.75, three quarters of the way to the target.
			float transitionProgress = 1.0f - transitionTimer / (transitionTime);
			
			Color newColour = (targetColour - colourAtTransitionStart) * transitionProgress + colourAtTransitionStart;
			
			SetColour(newColour);
		}
		
	}
	
	/// <summary>
	/// Starts a fade of the given length from the faded colour as it is now. A time of zero changes
	/// nothing, because the fade branch needs a positive timer.
	/// </summary>
	public void BeginNewTransition(float time, Color newTargetColour)
	{
		colourAtTransitionStart = objectToFade.renderer.material.GetColor(colourPropertyName);
		targetColour = newTargetColour;
		transitionTime = time;
		transitionTimer = time;
	}
}
