/*
 * Themes screen that refreshes the store after popping in and pops out before returning to the
 * title screen.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class ThemesScreenController : MenuController
{
	protected override void OnEnable()
    {
		base.OnEnable();
		StoreController.Instance.UpdateStore();
	}

	#region Buttons
	/// <summary>
	/// 'Close' button
	/// </summary>
	public void ButtonBack()
	{
		Disable(()=>{
			CanvasController.Instance.TransitionToTitleScreen();
		});
	}
	#endregion
}
