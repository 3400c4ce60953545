/*
 * Widens a side panel to half of the extra width when the height-adjusted screen width exceeds the
 * standard width; otherwise the panel is hidden.
 */
using UnityEngine;

public class O_SideImage : MonoBehaviour
{
    void Start()
    {
        float currentRatio = Screen.width * VarList.screenHeightAdjust;  // height transform rate 
        if (currentRatio > VarList.screenWidthStandard)
        {
            RectTransform rect = GetComponent<RectTransform>();
            // Example: an adjusted width 200 units above standard gives each side panel a width of
            // 100.
            rect.sizeDelta = new Vector2((currentRatio - VarList.screenWidthStandard) / 2, VarList.screenHeightStandard);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
