/*
 * Switches tabs by hiding the current panel, showing the chosen one, storing its index and
 * notifying every tab button.
 */
using UnityEngine;

public class UI_InGameUIMovePosTapParent : P_TapParent 
{
	public Transform activePosY;
	public Transform inactivePosY;

	public override void OnTapClick(int param)
	{
		tapPanels [nowActiveIndex].SetActive (false);
		tapPanels [param].SetActive (true);
		
		nowActiveIndex = param;
		
		foreach(P_TapButton btn in tapButtons)
		{
			btn.OnTapClick (param);
		}
	}
}
