/*
 * Shows one nest row for an egg. Init looks up the egg's mix recipe and shows each ingredient's
 * thumbnail with its owned and required counts. Ingredients that fall short are greyed out, and
 * the mix button is enabled only when every ingredient is met. ClickMix removes the required
 * number of each ingredient from the active lives, records each removed one as inactive, then
 * starts hatching in the egg's nest. Init must run before ClickMix or UpdateNestName, since both
 * read nowEgg.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUINestElement : MonoBehaviour 
{
	public Text nestElementNameText;
	public Image[] nestElementPartsBackImage;
	public Image[] nestElementPartsImage;
	public Text[] nestElementCountText;

	public Image nestElementButtonBack;
	public Image nestElementButtonImage;
	public Text nestElementtButtonCoinText;
	public Button nestElementButton;

	private O_Egg nowEgg;
	private Color nestElementPartsBackImageFirstColor;

	private void Start()
	{
		nestElementPartsBackImageFirstColor = nestElementPartsBackImage [0].color;
	}

	public void UpdateNestName()
	{
		nestElementNameText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + nowEgg.liveIndex) + LocalizationManager.instance.GetLocalizedValue("둥지");
	}
	
	public void Init(O_Egg param)
	{
		nowEgg = param;

		UpdateNestName ();
		
		J_MixRecipe mixRecipe = M_DataManager.Instance.mixRecipeInfo[param.liveIndex];
		bool isActive = true;

		// The loop is bounded by the image count, so every recipe array must have at least that
		// many entries.
		for(int i = 0; i < nestElementPartsImage.Length; i++)
		{
			int liveIndex = mixRecipe.resourceLiveIndex[i];
			LiveType liveType = (LiveType)mixRecipe.resourceLiveType[i];

			nestElementPartsImage [i].sprite = UI_InGameUIManager.LiveThumbnail[liveType][liveIndex];

			int haveCount = 0;
			// Counts active lives of the ingredient's type with a matching liveIndex. For example,
			// three matches against a requirement of 2 shows "3/2" in white.
			foreach(J_ActiveLiveInfo liveInfo in M_DataManager.Instance.dbUser.nowActiveLive[liveType])
			{
				if(liveInfo.liveIndex == liveIndex)
				{
					haveCount++;
				}
			}

			if(haveCount >= mixRecipe.resourceRequireCount[i])
			{
				nestElementPartsBackImage[i].color = Color.white;
				nestElementPartsImage[i].color = Color.white;
            	nestElementCountText [i].color = Color.white;
				isActive = isActive && true;
			}
			else
			{
				nestElementPartsBackImage[i].color = Color.gray;
				nestElementPartsImage[i].color = Color.gray;
				nestElementCountText [i].color = Color.red;
				// A single short ingredient disables the button whatever the others show.
				isActive = false;
			}


			nestElementCountText [i].text = haveCount.ToString() + "/" + mixRecipe.resourceRequireCount[i];
		}

		nestElementButtonImage.sprite = UI_InGameUIManager.LiveThumbnail [LiveType.SPECIAL][param.liveIndex];
		nestElementtButtonCoinText.text = mixRecipe.mixRequireCoin.ToString();

		nestElementButton.interactable = isActive;
	}

	public void ClickMix()
	{
		J_MixRecipe mixRecipe = M_DataManager.Instance.mixRecipeInfo[nowEgg.liveIndex];

		for(int i = 0; i < mixRecipe.resourceLiveIndex.Length; i++)
		{
			for(int j = 0; j < mixRecipe.resourceRequireCount[i]; j++)
			{
				// Removal is tried once per required unit. A negative return means nothing was
				// removed, so no inactive record is written.
				int tmpLiveIndex = O_GameFlow.Instance.RemoveLiveUsingLiveIndex((LiveType)mixRecipe.resourceLiveType[i], mixRecipe.resourceLiveIndex[i]);

				if(tmpLiveIndex >= 0)
				{
					M_DataManager.Instance.OnUpdateNowInactiveLive((LiveType)mixRecipe.resourceLiveType[i], tmpLiveIndex, mixRecipe.resourceLiveIndex[i]);
				}
			}
		}

		nowEgg.nest.StartHatch (nowEgg);
	}
}
