/*
 * Fades this UIWidget in as PlanetStatus.OverallScale drops toward zero; turning off the static
 * ShowTutorial flag fades it out instead.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class NGUISpriteFadeOutWithPlanetHealth : MonoBehaviour 
{
	UIWidget myWidget;

	float currentAlpha;
	float targetAlpha;


    public static bool ShowTutorial = true;

	void Start () 
	{
		myWidget = GetComponent<UIWidget>();
	}
	
	void Update () 
	{
		if (ShowTutorial)
		{
			// A scale of 0 gives target alpha 1, 0.165 gives 0.5, and 0.33 or more gives 0.
			targetAlpha = Mathf.InverseLerp(0.33F,0.0F,PlanetStatus.OverallScale);
		}
		else
		{
			targetAlpha = 0F;
		}
		currentAlpha = Mathf.Lerp(currentAlpha, targetAlpha, 2F * Time.deltaTime);
		
		myWidget.alpha= currentAlpha;
	}
}
