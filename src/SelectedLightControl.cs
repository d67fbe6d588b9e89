/*
 * Shows a highlight light and runs a scale tween while its UI element is hovered or pressed.
 * Otherwise it hides the light and stops the tween, resetting the scale to one.
 */
using UnityEngine;

public class SelectedLightControl : MonoBehaviour 
{
	public GameObject selectLight;
	public TweenScale tweenScale;
	
	void OnEnable()
	{
		// Matches the current highlight state on enable, so an element enabled under the pointer
		// starts out selected.
		OnHover(UICamera.IsHighlighted(gameObject));
	}
	
	void OnDisable()
	{
		DeSelected();	
	}
	
	void OnHover(bool isHover)
	{
		if (isHover) 
			Selected();
		else
			DeSelected();
	}
	
	void OnPress(bool isPressed)
	{
		// On release, it stays selected if the pointer still highlights it.
		if (isPressed) 
			Selected();
		else if (UICamera.IsHighlighted(gameObject))
			Selected();
		else
			DeSelected();
	}
	
	void OnDragOut()
	{
		DeSelected();
	}
	
	public void Selected()
	{
		if (selectLight)
			selectLight.SetActive(true);
		
		if (tweenScale)
			tweenScale.enabled = true;
	}
	
	public void DeSelected()
	{
		if (selectLight)
			selectLight.SetActive(false);
		
		if (tweenScale)
		{
			tweenScale.enabled = false;		
			// Stopping the tween alone would leave the scale partway through, so the scale is set
			// back to one.
			tweenScale.transform.localScale = Vector3.one;
		}	
	}
}
