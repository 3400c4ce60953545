/*
 * Sets the sorting order and z depth for a group of sprites and transforms. ControlNowSelect sets
 * the order to 1 while selected. Otherwise it is -1 for floors, -4 for river lives and 0 for the
 * rest, and floor wins if both flags are set. SetPosZ then recomputes z.
 */
using UnityEngine;

using NorvelixLibrary.EventManager;
using NorvelixLibrary.EnumList;

public class O_ControlPosZ : MonoBehaviour {
	public SpriteRenderer[] sprite;
	public Transform[] trans;

	public Transform pivotTrans;

	public bool isFloor;
	public bool isRiverLive;

	private void SetPosZ()
	{
		for(int i = 0; i < trans.Length; i++)
		{
			// z is pivot y × 0.01 plus 0.001 per index. With a pivot y of 5 and three transforms,
			// z becomes 0.05, 0.051 and 0.052, so higher pivots sit deeper.
			trans[i].position = new Vector3(trans[i].position.x, trans[i].position.y, pivotTrans.position.y * 0.01f + 0.001f * i);
		}
	}

	public void ControlNowSelect(bool param)
	{
		if(param)
		{
			for(int i = 0; i < sprite.Length; i++)
				sprite[i].sortingOrder = 1;	
		}
		else
		{
			if(isFloor)
			{
				for(int i = 0; i < sprite.Length; i++)
					sprite[i].sortingOrder = -1;	
			}
			else if(isRiverLive)
			{
				for(int i = 0; i < sprite.Length; i++)
					sprite[i].sortingOrder = -4;	
			}
			else
			{
				for(int i = 0; i < sprite.Length; i++)
					sprite[i].sortingOrder = 0;		
			}
		}

		SetPosZ();
	}


}
