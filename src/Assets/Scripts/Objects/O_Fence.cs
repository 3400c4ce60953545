/*
 * Forwards selection state to each O_ControlPosZ. ControlZ only changes depth and order, while
 * ControlNowSelect also records isNowSelect and calls SetColor.
 */
using UnityEngine;

public class O_Fence : P_Object {

	public O_ControlPosZ[] controlPosZs;

	public override void ControlZ(bool tmpIsSelect)
	{
		for(int i = 0; i < controlPosZs.Length; i++)
		{
			controlPosZs[i].ControlNowSelect(tmpIsSelect);
		}		
	}

	public override void ControlNowSelect(bool isNowSelectEnter)
	{
		isNowSelect = isNowSelectEnter;
		for(int i = 0; i < controlPosZs.Length; i++)
		{
			controlPosZs[i].ControlNowSelect(isNowSelectEnter);
		}		
		SetColor();
	}

}
