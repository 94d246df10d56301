/*
 * Stretches the sprite along one axis and scales the other so the product of the x and y scale
 * stays as it was at Start.
 */
using UnityEngine;

namespace TapBounce{
public class SquishableSprite : MonoBehaviour {
	[HideInInspector]
	public Vector3 originalScale;
	float originalWidthDividedByHeigth;
	Vector3 targetScale;
	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;
		originalWidthDividedByHeigth = originalScale.x/originalScale.y;
		targetScale = originalScale;
	}
	public void ChangeHeight(float newHeight)
	{
		targetScale.y = newHeight;
		// For example, an original scale of (2, 1) with new height 2 gives width 1/2*2 = 1, so the
		// product stays 2.
		targetScale.x = originalScale.y/newHeight*originalScale.x;
		transform.localScale = targetScale;
	}
	public void ChangeWidth(float newWidth)
	{
		targetScale.x = newWidth;
		targetScale.y = originalScale.x/newWidth*originalScale.y;
		transform.localScale = targetScale;
	}
}
}
