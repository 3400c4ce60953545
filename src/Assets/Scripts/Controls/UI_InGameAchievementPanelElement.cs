/*
 * Renders one row of the achievement list from M_DataManager's definition data and the user's
 * progress. Init records the achievement index and the daily flag, picks the heart or gem reward
 * icon, sizes the thumbnail and then calls UpdateInfo. UpdateAchievement adds progress and
 * ClickComplete claims the current level's reward; both write through M_DataManager and then
 * redraw. In this base class, UpdateInfo, UpdateAchievement and ClickComplete read the regular
 * achievementInfo tables and are virtual. A level of 5 or more counts as finished: the gauge and
 * button text are hidden and a completion stamp animates in.
 */
using System.Collections;
using System.Collections.Generic;
using NorvelixLibrary.EnumList;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameAchievementPanelElement : MonoBehaviour
{
    public GameObject completeImage;
    public GameObject buttomGemImage;
    public GameObject buttomHeartImage;

    [System.NonSerialized]
    public int achievementIndex = -1;

    /// <summary>
    /// Used in Init only to choose between dayAchievementInfo and achievementInfo when reading
    /// isHeartReward.
    /// </summary>
    protected bool isDayAchievement;

    protected M_DataManager dataManager;

    public Image elementListImage;
    public Text elementListTitleText;
    public Text elementListDescriptionText;
    public Button elementListButton;
    public Text elementListButtonText;
    public Text elementListButtonRewardText;
    public Image elementListGaugeFront;
    public Text elementListGaugeText;
    public Image[] elementListStarList;
    public bool isHeartReward;

    /// <summary>
    /// UpdateInfo sets this to true only when the level is below 5 and the progress has reached
    /// that level's aim.
    /// </summary>
    public bool isNowPossibleReward;

    private void Awake()
    {
        // Cached here, so Init and UpdateInfo must not run before this object's Awake.
        dataManager = M_DataManager.Instance;
    }

    public void Init(bool tmpIsDayAchievement, int tmpAchievementIndex, Sprite tmpImage)
    {
        isDayAchievement = tmpIsDayAchievement;
        achievementIndex = tmpAchievementIndex;
        if (tmpIsDayAchievement)
        {
            isHeartReward = dataManager.dayAchievementInfo[tmpAchievementIndex].isHeartReward;
        }
        else
        {
            isHeartReward = dataManager.achievementInfo[tmpAchievementIndex].isHeartReward;
        }

        if (isHeartReward)
        {
            buttomHeartImage.SetActive(true);
            buttomGemImage.SetActive(false);
        }
        else
        {
            buttomHeartImage.SetActive(false);
            buttomGemImage.SetActive(true);
        }

        if (tmpImage.textureRect.height > tmpImage.textureRect.width)
        {
            // Fits the sprite into a square of achievementThumbnailSize and keeps its aspect
            // ratio: a 100×200 sprite with a size of 80 becomes 40×80 in this branch.
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.achievementThumbnailSize * tmpImage.textureRect.width / tmpImage.textureRect.height, VarList.achievementThumbnailSize);
        }
        else
        {
            // Wide or square sprites take the full width: 200×100 with a size of 80 becomes 80×40.
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.achievementThumbnailSize, VarList.achievementThumbnailSize * tmpImage.textureRect.height / tmpImage.textureRect.width);
        }
        elementListImage.sprite = tmpImage;

        UpdateInfo();
    }

    private void OnDisable()
    {
        // Stops any running stamp tween and resets the scale, so a row that is enabled again does
        // not show a half-finished animation.
        completeImage.transform.DOKill();
        completeImage.transform.localScale = Vector3.one;
    }

    public IEnumerator CompleteShowCor()
    {
        completeImage.gameObject.SetActive(true);
        // Jumps to 1.4 scale at once and punches, then after 0.3 seconds eases back to normal
        // size.
        completeImage.transform.DOScale(1.4f,0);
        completeImage.transform.DOPunchScale(Vector3.one*.3f, 0.3f, 1);
        yield return new WaitForSeconds(0.3f);
        completeImage.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    public virtual void UpdateInfo()
    {
        J_AchievementInfo tmpAchievementInfo = dataManager.achievementInfo[achievementIndex];
        int tmpNowLevel = dataManager.dbUser.nowAchievementProgress[achievementIndex].nowLevel;
        int tmpNowValue = dataManager.dbUser.nowAchievementProgress[achievementIndex].nowProgressValue;
        // The else branch indexes aimValue and rewardAmount by level; this check means level 5 or
        // more never reaches them.
        if (tmpNowLevel >= 5)
        {
            elementListGaugeFront.transform.parent.gameObject.SetActive(false);
            for (int i = 0; i < elementListStarList.Length; i++)
            {
                elementListStarList[i].color = Color.red;
            }
            elementListButton.interactable = false;
            elementListTitleText.text =LocalizationManager.instance.GetLocalizedValue("업적이름" + achievementIndex);
            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("업적완료");
            isNowPossibleReward = false;
            elementListButtonRewardText.gameObject.SetActive(false);
            elementListButtonText.gameObject.SetActive(false);
            
            // Plays the stamp animation only the first time the row turns complete; after that it
            // just sets the scale to normal.
            if (!completeImage.gameObject.activeSelf)
            {
                StartCoroutine(CompleteShowCor());
            }
            else
            {
                completeImage.transform.localScale = Vector3.one;
            }
        }
        else
        {
            int tmpAimValue = tmpAchievementInfo.aimValue[tmpNowLevel];
            // Progress can go past the aim, so the gauge is clamped: 12 of 10 shows a full bar
            // while the text still reads 12/10.
            float tmpGaugeValue = (float)tmpNowValue / (float)tmpAimValue;
            
            if(tmpGaugeValue>1f)
            {
                tmpGaugeValue = 1f;
            }
    
            elementListGaugeFront.fillAmount = tmpGaugeValue;
            elementListTitleText.text = LocalizationManager.instance.GetLocalizedValue("업적이름" + achievementIndex);
            elementListGaugeText.text = tmpNowValue + "/" + tmpAimValue;
            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("업적설명앞" + achievementIndex) + tmpAimValue.ToString() + LocalizationManager.instance.GetLocalizedValue("업적설명뒤" + achievementIndex);
            for (int i = 0; i < elementListStarList.Length; i++)
            {
                // Stars below the current level are red: at level 2, stars 0 and 1 are red and the
                // rest are gray.
                if(i<tmpNowLevel)
                {
                    elementListStarList[i].color = Color.red;
                }
                else
                {
                    elementListStarList[i].color = Color.gray;
                }
            }

            if (tmpNowValue >= tmpAimValue)
            {
                elementListButton.interactable = true;
                elementListButtonText.text = LocalizationManager.instance.GetLocalizedValue("달성하기");
                isNowPossibleReward = true;

            }
            else
            {
                elementListButton.interactable = false;
                elementListButtonText.text = LocalizationManager.instance.GetLocalizedValue("보상");
                isNowPossibleReward = false;
            }
            elementListButtonRewardText.text = dataManager.achievementInfo[achievementIndex].rewardAmount[tmpNowLevel].ToString();
            elementListButtonRewardText.gameObject.SetActive(true);
            elementListButtonText.gameObject.SetActive(true);
            completeImage.gameObject.SetActive(false);
        }
    }

    public virtual void UpdateAchievement(int param)
    {
        J_ActiveAchievementInfo tmp = dataManager.dbUser.nowAchievementProgress[achievementIndex];
        // The compound assignment puts the sum into tmp's field, and that same value is then
        // passed to the data manager to store.
        int tmpNowProgress = tmp.nowProgressValue += param;
        dataManager.OnUpdateNowAchievementProgress_ProgressValue(achievementIndex, tmpNowProgress);
        UpdateInfo();
    }

    public virtual void ClickComplete()
    {
        M_SoundManager.Instance.gain.Play();
        int tmpNowLevel = dataManager.dbUser.nowAchievementProgress[achievementIndex].nowLevel;
        // Keeps the progress beyond the current aim for the next level: with progress 13 and an
        // aim of 10, 3 carries over.
        int tmpNowProgress = dataManager.dbUser.nowAchievementProgress[achievementIndex].nowProgressValue - dataManager.achievementInfo[achievementIndex].aimValue[tmpNowLevel];

        if (isHeartReward)
        {
            // Heart rewards go out on GAIN_COIN_UI as a float, while gem rewards go out on
            // GAIN_GEM_UI as the raw amount.
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, this, (float)dataManager.achievementInfo[achievementIndex].rewardAmount[tmpNowLevel]);//UI재화 상승 이벤트
        }
        else
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, dataManager.achievementInfo[achievementIndex].rewardAmount[tmpNowLevel]);//UI재화 상승 이벤트
        }
        // The leftover progress is stored before the level goes up, because tmpNowProgress was
        // worked out from the current level's aim; UpdateInfo then draws the next level.
        dataManager.OnUpdateNowAchievementProgress_ProgressValue(achievementIndex, tmpNowProgress);
        dataManager.OnUpdateNowAchievementProgress_Level(achievementIndex);
        UpdateInfo();
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);//업적 새로 생겼는지 체크
    }
}
