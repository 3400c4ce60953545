/*
 * Fills an egg's recipe panel with the localized egg name and, for each part slot, the ingredient
 * thumbnail and a have/need count. Counts are the player's active lives of the recipe's type whose
 * liveIndex matches. Slots that meet the requirement show white, and the others show grey with a
 * red count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Facebook.Unity;
using NorvelixLibrary;

public class UI_InGameUIEggClickElement : MonoBehaviour
{
    public Text nestElementNameText;

    public Image[] nestElementPartsImage;
    public Text[] nestElementCountText;

    O_Egg nowEgg;

    Color nestElementPartsBackImageFirstColor;

    public void UpdateNestName()
    {

        nestElementNameText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + nowEgg.liveIndex) +
                                    " " + LocalizationManager.instance.GetLocalizedValue("알");
    }

    public void Init(O_Egg param)
    {
        nowEgg = param;

        UpdateNestName();

        // The recipe is looked up by the egg's liveIndex. The resource arrays need at least as
        // many entries as nestElementPartsImage, because that array's length drives the loop.
        J_MixRecipe tmpEggInfo = M_DataManager.Instance.mixRecipeInfo[param.liveIndex];

        bool tmpBool = true;

        for (int i = 0; i < nestElementPartsImage.Length; i++)
        {
            int tmpLiveIndex = tmpEggInfo.resourceLiveIndex[i];
            LiveType tmpLiveType = (LiveType)tmpEggInfo.resourceLiveType[i];

            nestElementPartsImage[i].sprite = UI_InGameUIManager.LiveThumbnail[tmpLiveType][tmpLiveIndex];

            int tmpCount = 0;
            
            foreach(J_ActiveLiveInfo activeLive in M_DataManager.Instance.dbUser.nowActiveLive[tmpLiveType])
            {
                if(activeLive.liveIndex == tmpLiveIndex) tmpCount++;
            }
            
            if (tmpCount >= tmpEggInfo.resourceRequireCount[i])
            {
                nestElementPartsImage[i].color = Color.white;
                nestElementCountText[i].color = Color.white;
                tmpBool &= true;
            }
            else
            {
                nestElementPartsImage[i].color = Color.gray;
                nestElementCountText[i].color = Color.red;
                tmpBool &= false;
            }

            // For example, 2 owned of 3 required shows 2/3 in red.
            nestElementCountText[i].text = tmpCount + "/" + tmpEggInfo.resourceRequireCount[i];
        }
    }
}
