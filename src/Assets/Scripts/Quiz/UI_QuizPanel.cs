/*
 * Shows the player's current quiz goal and lets them claim its reward. UpdatePanel runs on each
 * enable and after each claim, reading nowQuizProgress and isNowQuizComplete from dbUser, and once
 * progress passes the last quiz entry it shows a finished state with the button disabled.
 * ClickReward disables the button and starts RewardCor, which posts a cover effect, waits a frame,
 * grants a heart or gem reward through events, advances progress, clears the completion flag and
 * refreshes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuizPanel : MonoBehaviour
{
    public Sprite[] quizAimImageThumbnail;
    public Image quizAimImage;
    public GameObject clearImage;
    public Text quizTitleText;
    public Text quizDescriptionText;
    public Button rewardButton;
    public Image rewardButtonBackImage;
    public Text rewardButtonText;
    public Text rewardButtonAmountText;
    public GameObject rewardButtonGemImage;
    public GameObject rewardButtonHeartImage;

    M_DataManager dataManager;

    private void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    private void OnEnable()
    {
        UpdatePanel();
    }

    public void UpdatePanel()
    {
        int tmpNowQuizProgress = dataManager.dbUser.nowQuizProgress;

        // Progress equal to or beyond the quiz count means every quiz is done; this branch reads
        // no quiz entry or thumbnail, so it is the one that keeps an out-of-range index from being
        // used.
        if(tmpNowQuizProgress >= dataManager.quizInfo.Length)
        {
            quizTitleText.text = "COMING SOON";
            quizDescriptionText.text = "COMING SOON";
            rewardButton.interactable = false;
            rewardButtonText.gameObject.SetActive(false);
            rewardButtonAmountText.gameObject.SetActive(false);
            clearImage.SetActive(true);
        }
        else
        {
            J_QuizInfo tmpInfo = dataManager.quizInfo[tmpNowQuizProgress];

            // quizAimImageThumbnail needs a sprite for every quiz index that can be shown here.
            Sprite tmpSprite = quizAimImageThumbnail[tmpNowQuizProgress];
            // Fits the sprite inside a square of quizThumbnailSize (250) while keeping its aspect:
            // a sprite 100 wide and 200 high becomes 125 by 250, and a 200 by 100 sprite becomes
            // 250 by 125.
            if(tmpSprite.textureRect.height > tmpSprite.textureRect.width)
            {
                quizAimImage.rectTransform.sizeDelta
                    = new Vector2(VarList.quizThumbnailSize * tmpSprite.textureRect.width / tmpSprite.textureRect.height, VarList.quizThumbnailSize);
            }
            else
            {
                quizAimImage.rectTransform.sizeDelta
                    = new Vector2(VarList.quizThumbnailSize, VarList.quizThumbnailSize * tmpSprite.textureRect.height / tmpSprite.textureRect.width);
            }

            quizAimImage.sprite = tmpSprite;
            // Keys are a fixed prefix followed by the progress number, so each quiz needs its own
            // entries in the localization table.
            quizTitleText.text = LocalizationManager.instance.GetLocalizedValue("퀴즈이름" + tmpNowQuizProgress);
            quizDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("퀴즈설명" + tmpNowQuizProgress);

            rewardButtonText.gameObject.SetActive(true);
            rewardButtonAmountText.gameObject.SetActive(true);
            rewardButtonAmountText.text = tmpInfo.rewardAmount.ToString();

            if (tmpInfo.isHeartReward)
            {
                rewardButtonGemImage.SetActive(false);
                rewardButtonHeartImage.SetActive(true);
            }
            else
            {
                rewardButtonGemImage.SetActive(true);
                rewardButtonHeartImage.SetActive(false);
            }

            // The button is only interactable while the current quiz is flagged complete, which is
            // what lets ClickReward run.
            if (dataManager.dbUser.isNowQuizComplete)
            {
                rewardButton.interactable = true;
                rewardButtonText.text = LocalizationManager.instance.GetLocalizedValue("달성하기");
            }
            else
            {
                rewardButton.interactable = false;
                rewardButtonText.text = LocalizationManager.instance.GetLocalizedValue("보상");
            }
        }

        
    }

    public IEnumerator RewardCor()
    {
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SHOW_WHITE_COVER_EFFECT, this, null);
        yield return null;

        int tmpNowQuizProgress = dataManager.dbUser.nowQuizProgress;
        // Progress is read before OnUpdateNowQuizProgress advances it, so the reward granted is
        // that of the quiz just completed.
        J_QuizInfo tmpInfo = dataManager.quizInfo[tmpNowQuizProgress];

        if (tmpInfo.isHeartReward)
        {
            // Heart rewards are posted as a boxed float and gem rewards as the boxed int, and
            // listeners must unbox the matching type.
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)tmpInfo.rewardAmount);
        }
        else
        {
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, this, tmpInfo.rewardAmount);
        }
        dataManager.OnUpdateNowQuizProgress();
        dataManager.OnUpdateIsNowQuizComplete(false);

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);
        UpdatePanel();
    }

    public void ClickReward()
    {
        M_SoundManager.Instance.gain.Play();
        // Disabling the button first blocks repeat taps while the coroutine waits its frame;
        // UpdatePanel sets interactable again at the end.
        rewardButton.interactable = false;

        StartCoroutine(RewardCor());
    }
}
