/*
 * Tab button that passes clicks to its P_TapParent and gets the chosen index back through
 * OnTapClick. Selection visuals are left to subclasses through SelectControl.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class P_TapButton : MonoBehaviour, IPointerClickHandler
{
    public P_TapParent tapParent;
    protected bool isSelect = false;

    public int tapButtonIndex;
    public void OnTapClick(int param)
    {
        // Passes true only when the index matches and isSelect is false; every other case passes
        // false.
        if(!isSelect&&param==tapButtonIndex)
        {
            SelectControl(true);
        }
        else
        {
            SelectControl(false);
        }
    }

    public virtual void SelectControl(bool tmpIsSelect)
    {
    }

    public void OnPointerClick(PointerEventData data)
    {
        M_SoundManager.Instance.click.Play();
        tapParent.OnTapClick(tapButtonIndex);
    }
}
