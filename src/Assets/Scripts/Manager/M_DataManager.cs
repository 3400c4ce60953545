/*
 * Keeps the game's static tables and the player's saved progress in one scene-wide singleton, and
 * mirrors that progress into ObscuredPrefs. Start first parses every table from JSON text assets
 * under Resources. It then calls OnUserLoad, which either resets the save through InitData or
 * restores it through LoadData. Last, it links the per-type arrays and lists into LiveType-keyed
 * dictionaries and builds a lookup from happy-object index to live type and index. After that,
 * most OnUpdate methods change one DBUser field and write it at once under the same key LoadData
 * reads. Placed-object edits are the exception: they stay in memory until EditComplete flushes
 * them. Save arrays are sized from table lengths, so the tables must be loaded before any save
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
public class M_DataManager : MonoBehaviour
{
    /// <summary>
    /// Holds the one live manager. Awake sets it, and other code reads it through Instance.
    /// </summary>
    private static M_DataManager instance = null;
    /// <summary>
    /// The setter has an empty body, so assigning to Instance changes nothing; only Awake can set
    /// the backing field.
    /// </summary>
    public static M_DataManager Instance { get { return instance; } set { } }

    /// <summary>
    /// Static game tables, each filled in Start from a JSON text asset. Save arrays in DBUser are
    /// sized from these lengths, so entry i of a save array belongs to entry i of its table.
    /// </summary>
    public J_QuizInfo[] quizInfo;
    public J_ContactPairInfo[] contactPairInfo;
    public J_SkillInfo[] skillInfo;
    public J_MixRecipe[] mixRecipeInfo;
    /// <summary>
    /// animalInfo, fishInfo, specialInfo and eggInfo are also registered in liveInfo under their
    /// LiveType, and that dictionary holds the same array references.
    /// </summary>
    public J_LiveInfo[] animalInfo;
    public J_LiveInfo[] fishInfo;
    public J_LiveInfo[] specialInfo;
    public J_LiveInfo[] eggInfo;
    /// <summary>
    /// Only the first element of the parsed HomeTreeInfo array is kept, so the asset is treated as
    /// one record wrapped in an array.
    /// </summary>
    public J_HomeTreeInfo homeTreeInfo;
    public J_ObjectInfo[] objectInfo;
    public J_AchievementInfo[] achievementInfo;
    public J_AchievementInfo[] dayAchievementInfo;
    /// <summary>
    /// Serializable holder of all player state. Most fields are written to ObscuredPrefs under a
    /// key equal to the field name. Array entries and achievement parts add a suffix, as in
    /// "nowAnimalLevel3" or "nowAchievementProgress_Level3". isNewUser, startVer and the three
    /// LiveType dictionaries are not stored under their own keys. The dictionaries are rebuilt in
    /// Start and isNewUser is derived in LoadData.
    /// </summary>
    [System.Serializable]
    public class DBUser
    {
        //방문 횟수
        public int visitCount;

        //사운드 음소거
        public bool isBGMMute;
        /// <summary>
        /// Written by OnUpdateSoundMute together with isBGMMute; the isBgm argument picks which of
        /// the two flags changes.
        /// </summary>
        public bool isSFXMute;
        public bool isBuyNoAds;

        //유저 언어
        public LanguageType nowLanguage;
        //유저 시작 버전
        public int startVer;
        // 신규 유저
        public bool isNewUser;

        //현재 오브젝트 활성 모드
        public bool isNowObjectActiveModeOn;

        //튜토리얼 완료 여부
        public bool isCompleteTutorial;

        //현재 패키지 활성 상태 productIndex
        public int nowPackageState;

        //패키지 종료시간
        public DateTime package0FinishTime;
        /// <summary>
        /// package0FinishTime and package1FinishTime are stored as DateTime binary values. They
        /// default to the current time, which leaves them already finished on a new save.
        /// </summary>
        public DateTime package1FinishTime;

        //현재 초당 생산량
        public int nowCoinPerSecond;

        //보석 무료로 받기 종료시간
        public DateTime gainGemFinshTime;

        //x2배 떡볶이 파티 종료시간
        public DateTime partyTimeFinshTime;
        /// <summary>
        /// Both party times start at the current time in InitData and each has its own key and its
        /// own OnUpdate method.
        /// </summary>
        public DateTime partyTimeEffectTime;


        //마지막 종료 시간
        public DateTime lastQuitTime;


        //현재 코인
        public Keiwando.BigInteger.BigInteger nowCoin;
        //현재 보석
        public int nowGem;

        //현재 퀴즈 진행중
        public int nowQuizProgress;

        //현재 퀴즈 완료 여부
        public bool isNowQuizComplete;

        //자동 생산
        public bool isAutoCreate;
        
        //각 동물들의 새로운 동물 표기
        public bool[] isShouldShowNewAnimal;

        //각 수중동물들의 새로운 동물 표기
        public bool[] isShouldShowNewFish;

        //각 특수들의 새로운 동물 표기
        public bool[] isShouldShowNewSpecial;

        //하위타입 동물들의 새로운 동물 표기
        public Dictionary<LiveType, bool[]> isShouldShowNewLive = new Dictionary<LiveType, bool[]>();

        //오브젝트들 배치된 개수
        public int[] nowObjectCount;

        //오브젝트들 활성화 개수
        public int[] nowActiveObjectCount;

        //각 동물들 레벨
        public int[] nowAnimalLevel;
        
        //각 수중동물들 레벨
        public int[] nowFishLevel;
        
        //각 특수들 레벨
        public int[] nowSpecialLevel;
        
        //하위타입 동물들 레벨
        public Dictionary<LiveType, int[]> nowLiveLevel = new Dictionary<LiveType, int[]>();

        //각 스킬들 레벨
        public int[] nowSkillLevel;

        //각 오브젝트 에 새로운 오브젝트 있늕냐 보여줌
        public bool[] isShouldShowNewObject;

        //업적들
        public J_ActiveAchievementInfo[] nowAchievementProgress;
        /// <summary>
        /// Has one entry per dayAchievementInfo row. OnUpdateNowDayAchievementClear resets every
        /// entry to level 0 and progress 0 in one pass.
        /// </summary>
        public J_ActiveAchievementInfo[] nowDayAchievementProgress;
        /// <summary>
        /// skillFinishTime always has 2 entries and skillCooltimeFinishTime always has 4, whatever
        /// the length of skillInfo. Callers must keep skill indexes inside these fixed sizes.
        /// </summary>
        public DateTime[] skillFinishTime;
        public DateTime[] skillCooltimeFinishTime;


        //활성된 오브젝트, 동물, 수중, 특수, 알
        public List<J_ActiveObjectInfo> nowActiveObject = new List<J_ActiveObjectInfo>();
        /// <summary>
        /// In each of these placed-item lists, an item's index field equals its position in the
        /// list. The add methods set it to Count, and the remove methods decrement the items that
        /// move up.
        /// </summary>
        public List<J_ActiveLiveInfo> nowActiveAnimal = new List<J_ActiveLiveInfo>();
        public List<J_ActiveLiveInfo> nowActiveFish = new List<J_ActiveLiveInfo>();
        public List<J_ActiveLiveInfo> nowActiveSpecial = new List<J_ActiveLiveInfo>();
        public List<J_ActiveLiveInfo> nowActiveEgg = new List<J_ActiveLiveInfo>();
        //하위타입 동물들 활성화
        public Dictionary<LiveType, List<J_ActiveLiveInfo>> nowActiveLive = new Dictionary<LiveType, List<J_ActiveLiveInfo>>();

        //골든패키지 구입 횟수
        public int goldenPackageBuyCount;

        //날개달기 업적 이용중인 나무레벨
        public int homeTreeLevelUsingDayAchievement;

        //홈트리 레벨
        public int nowHomeTreeLevel;
        //홈트리 최대 동물 보유 개수 레벨
        public int nowHomeTreeMaxAnimalCountLevel;
        //홈트리 최대 수중 동물 보유 개수 레벨
        public int nowHomeTreeMaxFishCountLevel;
        //홈트리 최대 생성량 레벨
        public int nowHomeTreeMaxCreateCountLevel;
        //홈트리 퍼짐 게이지 속도 레벨
        public int nowHomeTreeGaugeSpeedLevel;
        //홈트리 자동 생산 개수 레벨
        public int nowHomeTreeAutoCreateLevel;
        //홈트리 수중 동물 생성 속도 레벨
        public int nowHomeTreeFishCreateSpeedLevel;

        //최초 용돈 발견했는지
        public bool isFirstRiverOpen;

        //동물 한번 생성될떄 생성되는 개수
        public int nowCreateAnimalOnce;
        
    }
    /// <summary>
    /// OnUserLoad may replace this with a new DBUser before InitData runs. Any reference to the old
    /// instance taken before Start would then go stale.
    /// </summary>
    public DBUser dbUser = new DBUser();

    /// <summary>
    /// Maps an object index to the first live type and index, met during the scan in Start, that
    /// lists it in happyObjectIndex. Later lives that name the same object are skipped.
    /// </summary>
    public Dictionary<int, LiveTypeAndLiveIndex> effectLiveIndexFollowObjectIndex = new Dictionary<int, LiveTypeAndLiveIndex>();
    /// <summary>
    /// Lookup from LiveType to its table. EGG has an entry here even though the level and
    /// new-marker dictionaries have none for it.
    /// </summary>
    public Dictionary<LiveType, J_LiveInfo[]> liveInfo = new Dictionary<LiveType, J_LiveInfo[]>();
    void Awake()
    {
        // The first manager to wake becomes the singleton.
        if (instance == null)
        {
            instance = this;
            AfterAwake();
        }
        else
        {
            // A later copy removes only this component, at once, so the existing instance stays
            // the only one Instance returns.
            DestroyImmediate(this);
        }
    }


    public void InitData()
    {
        // Every time field starts at the current time, so each timer reads as already finished on
        // a fresh save.
        dbUser.partyTimeEffectTime = UnbiasedTime.Instance.Now();
        dbUser.partyTimeFinshTime = UnbiasedTime.Instance.Now();
        dbUser.gainGemFinshTime = UnbiasedTime.Instance.Now();
        dbUser.package0FinishTime = UnbiasedTime.Instance.Now();
        dbUser.package1FinishTime = UnbiasedTime.Instance.Now();
        dbUser.nowPackageState = 0;
        // The starting language follows the device: Korean when the system language is Korean, and
        // English for every other language.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            dbUser.nowLanguage = LanguageType.KOREAN;
        }
        else
        {
            dbUser.nowLanguage = LanguageType.ENGLISH;
        }

        // Object active mode starts on and automatic creation starts on, while the tutorial starts
        // incomplete. That incomplete flag keeps OnUserLoad choosing InitData on every launch
        // until OnUpdateIsCompleteTutorial is called.
        dbUser.isNowObjectActiveModeOn = true;
        dbUser.isCompleteTutorial = false;
        dbUser.isBGMMute = false;
        dbUser.isSFXMute = false;
        dbUser.isBuyNoAds = false;

        dbUser.visitCount = 0;
        //현재 초당 생산량
        dbUser.nowCoinPerSecond = 0;
        dbUser.nowCoin = 0;
        dbUser.nowGem = 0;

        dbUser.nowQuizProgress = 0;
        dbUser.isNowQuizComplete = false;

        dbUser.isAutoCreate = true;

        dbUser.goldenPackageBuyCount = 0;

        // The fresh value here is 2, while LoadData uses 1 when the key is missing.
        dbUser.homeTreeLevelUsingDayAchievement = 2;
        // All home tree upgrade levels start at 1, but the count of animals created at once starts
        // at 0.
        dbUser.nowHomeTreeLevel = 1;
        dbUser.nowHomeTreeMaxAnimalCountLevel = 1;
        dbUser.nowHomeTreeMaxCreateCountLevel = 1;
        dbUser.nowHomeTreeMaxFishCountLevel = 1;
        dbUser.nowHomeTreeGaugeSpeedLevel = 1;
        dbUser.nowHomeTreeAutoCreateLevel = 1;
        dbUser.nowHomeTreeFishCreateSpeedLevel = 1;

        dbUser.nowCreateAnimalOnce = 0;

        // Starts true, and only OnUpdateIsFirstRiverOpen changes it, by setting it false.
        dbUser.isFirstRiverOpen = true;
        dbUser.lastQuitTime = UnbiasedTime.Instance.Now();
        //오브젝트 new 표시
        dbUser.isShouldShowNewObject = new bool[objectInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            dbUser.isShouldShowNewObject[i] = false;
        }
        //동물 new 표시
        dbUser.isShouldShowNewAnimal = new bool[animalInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            dbUser.isShouldShowNewAnimal[i] = false;
        }
        //수중 new 표시
        dbUser.isShouldShowNewFish = new bool[fishInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            dbUser.isShouldShowNewFish[i] = false;
        }
        //특수 new 표시
        dbUser.isShouldShowNewSpecial = new bool[specialInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            dbUser.isShouldShowNewSpecial[i] = false;
        }


        //현재 스킬 레벨
        dbUser.nowSkillLevel = new int[skillInfo.Length];
        // Skill levels start at 1, while the animal, fish and special levels below start at 0.
        // LoadData uses the same defaults for missing keys.
        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            dbUser.nowSkillLevel[i] = 1;
        }

        //현재 동물 레벨
        dbUser.nowAnimalLevel = new int[animalInfo.Length];
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            dbUser.nowAnimalLevel[i] = 0;
        }
        //현재 수중 활성 레벨
        dbUser.nowFishLevel = new int[fishInfo.Length];
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            dbUser.nowFishLevel[i] = 0;
        }
        //현재 특수 활성 레벨
        dbUser.nowSpecialLevel = new int[specialInfo.Length];
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            dbUser.nowSpecialLevel[i] = 0;
        }

        //오브젝트 배치된 개수
        dbUser.nowObjectCount = new int[objectInfo.Length];
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            dbUser.nowObjectCount[i] = 0;
        }

        //오브젝트 활성 개수
        dbUser.nowActiveObjectCount = new int[objectInfo.Length];
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            dbUser.nowActiveObjectCount[i] = 0;
		}
		//업적 레벨 진행도
		dbUser.nowAchievementProgress = new J_ActiveAchievementInfo[achievementInfo.Length];
		for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
		{
			dbUser.nowAchievementProgress[i] = new J_ActiveAchievementInfo();
			dbUser.nowAchievementProgress[i].nowLevel = 0;
			dbUser.nowAchievementProgress[i].nowProgressValue = 0;
		}

		//중복업적 레벨 진행도
		dbUser.nowDayAchievementProgress = new J_ActiveAchievementInfo[dayAchievementInfo.Length];
		// Day achievements get the same setup: one fresh record per dayAchievementInfo row, with
		// level and progress at 0.
		for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
		{
			dbUser.nowDayAchievementProgress[i] = new J_ActiveAchievementInfo();
			dbUser.nowDayAchievementProgress[i].nowLevel = 0;
			dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
		}

		//스킬 종료 시간
		dbUser.skillFinishTime = new DateTime[2];
		for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
		{
			dbUser.skillFinishTime[i] = UnbiasedTime.Instance.Now();
		}
		//스킬 쿨타임 종료 시간
		dbUser.skillCooltimeFinishTime = new DateTime[4];
		for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
		{
			dbUser.skillCooltimeFinishTime[i] = UnbiasedTime.Instance.Now();
		}

		// From here every field is written to ObscuredPrefs, so a later LoadData finds a stored
		// value for each key. Per-index keys join the name and the index, such as
		// "skillFinishTime0".
		for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
        {
            // A DateTime is saved as its ToBinary long, written as a decimal string. LoadData
            // reverses this with Convert.ToInt64 and DateTime.FromBinary, which also keeps the
            // Kind of the value.
            ObscuredPrefs.SetString("skillFinishTime" + i, dbUser.skillFinishTime[i].ToBinary().ToString());
        }
        for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
        {
            ObscuredPrefs.SetString("skillCooltimeFinishTime" + i, dbUser.skillCooltimeFinishTime[i].ToBinary().ToString());
        }
        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            // Skill level i is saved as "nowSkillLevel" + i, which OnUpdateNowSkillLevel later
            // overwrites one index at a time.
            ObscuredPrefs.SetInt("nowSkillLevel" + i, dbUser.nowSkillLevel[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            // New markers use the same name-plus-index pattern as their OnUpdate writers, so the
            // writes here and the later updates land on the same keys.
            ObscuredPrefs.SetBool("isShouldShowNewObject" + i, dbUser.isShouldShowNewObject[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewAnimal" + i, dbUser.isShouldShowNewAnimal[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewFish" + i, dbUser.isShouldShowNewFish[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewSpecial" + i, dbUser.isShouldShowNewSpecial[i]);
        }
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            // Level keys per live type match the keys OnUpdateNowLiveLevel chooses in its switch.
            ObscuredPrefs.SetInt("nowAnimalLevel" + i, dbUser.nowAnimalLevel[i]);
        }
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowFishLevel" + i, dbUser.nowFishLevel[i]);
        }
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowSpecialLevel" + i, dbUser.nowSpecialLevel[i]);
        }
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            // Placed and active object counts are stored per object index. EditComplete later
            // rewrites only the active counts it has recorded.
            ObscuredPrefs.SetInt("nowObjectCount" + i, dbUser.nowObjectCount[i]);
        }
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            ObscuredPrefs.SetInt("nowActiveObjectCount" + i, dbUser.nowActiveObjectCount[i]);
        }

        for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
        {
            // Each achievement has two keys, one for level and one for progress value, both
            // sharing the same index suffix.
            ObscuredPrefs.SetInt("nowAchievementProgress_Level" + i, dbUser.nowAchievementProgress[i].nowLevel);
            ObscuredPrefs.SetInt("nowAchievementProgress_ProgressValue" + i, dbUser.nowAchievementProgress[i].nowProgressValue);
        }
        for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
        {
            ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + i, dbUser.nowDayAchievementProgress[i].nowLevel);
            ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + i, dbUser.nowDayAchievementProgress[i].nowProgressValue);
        }
        // All single timers go through the same ToBinary-to-string form as the skill timers.
        ObscuredPrefs.SetString("package1FinishTime", dbUser.package1FinishTime.ToBinary().ToString());
        ObscuredPrefs.SetString("gainGemFinshTime", dbUser.gainGemFinshTime.ToBinary().ToString());
        ObscuredPrefs.SetString("partyTimeFinshTime", dbUser.partyTimeFinshTime.ToBinary().ToString());
        ObscuredPrefs.SetString("partyTimeEffectTime", dbUser.partyTimeEffectTime.ToBinary().ToString());
        ObscuredPrefs.SetString("package0FinishTime", dbUser.package0FinishTime.ToBinary().ToString());
        ObscuredPrefs.SetString("lastQuitTime", dbUser.lastQuitTime.ToBinary().ToString());


        // Each placed-item list is saved as one JSON array string. On a fresh save these lists are
        // empty, because OnUserLoad has just made a new DBUser.
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
        ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveAnimal.ToArray()));
        ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveFish.ToArray()));
        ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveSpecial.ToArray()));
        ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveEgg.ToArray()));

        // Plain flags and counters follow. LoadData reads these later without a HasKey check and
        // relies on this method having written them.
        ObscuredPrefs.SetBool("isNowObjectActiveModeOn", dbUser.isNowObjectActiveModeOn);
        ObscuredPrefs.SetBool("isCompleteTutorial", dbUser.isCompleteTutorial);
        ObscuredPrefs.SetBool("isBGMMute", dbUser.isBGMMute);
        ObscuredPrefs.SetBool("isSFXMute", dbUser.isSFXMute);
        ObscuredPrefs.SetBool("isBuyNoAds", dbUser.isBuyNoAds);
        ObscuredPrefs.SetInt("nowPackageState", dbUser.nowPackageState);

        // visitCount starts at 0 but its key now exists. OnUserLoad uses the presence of this key
        // as one of its two conditions for loading.
        ObscuredPrefs.SetInt("visitCount", dbUser.visitCount);
        //현재 초당 생산량
        ObscuredPrefs.SetInt("nowCoinPerSecond", dbUser.nowCoinPerSecond);
        // The coin amount is a BigInteger, so it is saved as its string form and rebuilt in
        // LoadData with the string constructor.
        ObscuredPrefs.SetString("nowCoin", dbUser.nowCoin.ToString());
        ObscuredPrefs.SetInt("nowGem", dbUser.nowGem);

        ObscuredPrefs.SetInt("nowQuizProgress", dbUser.nowQuizProgress);
        ObscuredPrefs.SetBool("isNowQuizComplete", dbUser.isNowQuizComplete);

        ObscuredPrefs.SetBool("isAutoCreate", dbUser.isAutoCreate);
        

        //현재 나무 레벨
        ObscuredPrefs.SetInt("nowHomeTreeLevel", dbUser.nowHomeTreeLevel);
        ObscuredPrefs.SetInt("goldenPackageBuyCount", dbUser.goldenPackageBuyCount);
        ObscuredPrefs.SetInt("homeTreeLevelUsingDayAchievement", dbUser.homeTreeLevelUsingDayAchievement);
        //현재 홈트리 관련 데이터
        ObscuredPrefs.SetInt("nowHomeTreeMaxAnimalCountLevel", dbUser.nowHomeTreeMaxAnimalCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeMaxCreateCountLevel", dbUser.nowHomeTreeMaxCreateCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeMaxFishCountLevel", dbUser.nowHomeTreeMaxFishCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeGaugeSpeedLevel", dbUser.nowHomeTreeGaugeSpeedLevel);
        ObscuredPrefs.SetInt("nowHomeTreeAutoCreateLevel", dbUser.nowHomeTreeAutoCreateLevel);
        ObscuredPrefs.SetInt("nowHomeTreeFishCreateSpeedLevel", dbUser.nowHomeTreeFishCreateSpeedLevel);

        //현재 한번에 생성되는 동물 개수
        ObscuredPrefs.SetInt("nowCreateAnimalOnce", dbUser.nowCreateAnimalOnce);
        //최초 용돈 오브젝트 열기
        ObscuredPrefs.SetBool("isFirstRiverOpen", dbUser.isFirstRiverOpen);
        //언어
        ObscuredPrefs.SetInt("nowLanguage", (int)dbUser.nowLanguage);

    }
    // 저장된 데이터 불러오기
    public void LoadData()
    {
        // Rebuilds each save array at the current table length, then fills every index from its
        // key or a default. A table that grew since the last save gives its new entries the
        // default. Saved keys past a shorter table are never read. The skill timer arrays use the
        // same fixed sizes as InitData.
        dbUser.skillFinishTime = new DateTime[2];
        for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
        {
            if (ObscuredPrefs.HasKey("skillFinishTime" + i))
            {
                // The stored string is parsed back to a long and turned into a DateTime, the
                // reverse of the ToBinary write.
                dbUser.skillFinishTime[i] = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("skillFinishTime" + i)));
            }
            else
            {
                // A missing timer falls back to the current time, which counts as already
                // finished.
                dbUser.skillFinishTime[i] = UnbiasedTime.Instance.Now();
            }
        }

        dbUser.skillCooltimeFinishTime = new DateTime[4];
        for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
        {
            if (ObscuredPrefs.HasKey("skillCooltimeFinishTime" + i))
            {
                dbUser.skillCooltimeFinishTime[i] = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("skillCooltimeFinishTime" + i)));
            }
            else
            {
                dbUser.skillCooltimeFinishTime[i] = UnbiasedTime.Instance.Now();
            }
        }

        dbUser.nowSkillLevel = new int[skillInfo.Length];
        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowSkillLevel" + i))
            {
                dbUser.nowSkillLevel[i] = ObscuredPrefs.GetInt("nowSkillLevel" + i);
            }
            else
            {
                // A missing skill level defaults to 1, the same start value InitData uses.
                dbUser.nowSkillLevel[i] = 1;
            }
        }

        dbUser.isShouldShowNewObject = new bool[objectInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewObject" + i))
            {
                dbUser.isShouldShowNewObject[i] = ObscuredPrefs.GetBool("isShouldShowNewObject" + i);
            }
            else
            {
                dbUser.isShouldShowNewObject[i] = false;
            }
        }

        dbUser.isShouldShowNewAnimal = new bool[animalInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewAnimal" + i))
            {
                dbUser.isShouldShowNewAnimal[i] = ObscuredPrefs.GetBool("isShouldShowNewAnimal" + i);
            }
            else
            {
                dbUser.isShouldShowNewAnimal[i] = false;
            }
        }
        dbUser.isShouldShowNewFish = new bool[fishInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewFish" + i))
            {
                dbUser.isShouldShowNewFish[i] = ObscuredPrefs.GetBool("isShouldShowNewFish" + i);
            }
            else
            {
                dbUser.isShouldShowNewFish[i] = false;
            }
        }
        dbUser.isShouldShowNewSpecial = new bool[specialInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewSpecial" + i))
            {
                dbUser.isShouldShowNewSpecial[i] = ObscuredPrefs.GetBool("isShouldShowNewSpecial" + i);
            }
            else
            {
                dbUser.isShouldShowNewSpecial[i] = false;
            }
        }
        dbUser.nowAnimalLevel = new int[animalInfo.Length];
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowAnimalLevel" + i))
            {
                dbUser.nowAnimalLevel[i] = ObscuredPrefs.GetInt("nowAnimalLevel" + i);
            }
            else
            {
                // A missing live level defaults to 0, matching InitData.
                dbUser.nowAnimalLevel[i] = 0;
            }
        }
        dbUser.nowFishLevel = new int[fishInfo.Length];
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowFishLevel" + i))
            {
                dbUser.nowFishLevel[i] = ObscuredPrefs.GetInt("nowFishLevel" + i);
            }
            else
            {
                dbUser.nowFishLevel[i] = 0;
            }
        }
        dbUser.nowSpecialLevel = new int[specialInfo.Length];
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowSpecialLevel" + i))
            {
                dbUser.nowSpecialLevel[i] = ObscuredPrefs.GetInt("nowSpecialLevel" + i);
            }
            else
            {
                dbUser.nowSpecialLevel[i] = 0;
            }
        }

        //오브젝트 배치된 개수
        dbUser.nowObjectCount = new int[objectInfo.Length];
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowObjectCount" + i))
            {
                dbUser.nowObjectCount[i] = ObscuredPrefs.GetInt("nowObjectCount" + i);
            }
            else
            {
                dbUser.nowObjectCount[i] =0;
            }
        }
        //오브젝트 활성 개수
        dbUser.nowActiveObjectCount = new int[objectInfo.Length];
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowActiveObjectCount" + i))
            {
                dbUser.nowActiveObjectCount[i] = ObscuredPrefs.GetInt("nowActiveObjectCount" + i);
            }
            else
            {
                dbUser.nowActiveObjectCount[i] = 0;
            }
		}

		//업적 레벨 진행도
		dbUser.nowAchievementProgress = new J_ActiveAchievementInfo[achievementInfo.Length];
		for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
		{
			// A new record is made before either field is read, so a missing key still leaves a
			// usable entry instead of null.
			dbUser.nowAchievementProgress[i] = new J_ActiveAchievementInfo();
			if (ObscuredPrefs.HasKey("nowAchievementProgress_Level" + i))
			{
				dbUser.nowAchievementProgress[i].nowLevel = ObscuredPrefs.GetInt("nowAchievementProgress_Level" + i);
			}
			else
			{
				dbUser.nowAchievementProgress[i].nowLevel = 0;
			}
			if (ObscuredPrefs.HasKey("nowAchievementProgress_ProgressValue" + i))
			{
				dbUser.nowAchievementProgress[i].nowProgressValue = ObscuredPrefs.GetInt("nowAchievementProgress_ProgressValue" + i);
			}
			else
			{
				dbUser.nowAchievementProgress[i].nowProgressValue = 0;
			}
		}
		//중복업적 레벨 진행도
		dbUser.nowDayAchievementProgress = new J_ActiveAchievementInfo[dayAchievementInfo.Length];
		for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
		{
			dbUser.nowDayAchievementProgress[i] = new J_ActiveAchievementInfo();
			if (ObscuredPrefs.HasKey("nowDayAchievementProgress_Level" + i))
			{
				dbUser.nowDayAchievementProgress[i].nowLevel = ObscuredPrefs.GetInt("nowDayAchievementProgress_Level" + i);
			}
			else
			{
				dbUser.nowDayAchievementProgress[i].nowLevel = 0;
			}
			if (ObscuredPrefs.HasKey("nowDayAchievementProgress_ProgressValue" + i))
			{
				dbUser.nowDayAchievementProgress[i].nowProgressValue = ObscuredPrefs.GetInt("nowDayAchievementProgress_ProgressValue" + i);
			}
			else
			{
				dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
			}
		}

		//활성화 오브젝트, 동물, 수중동물, 특수, 알
		if (ObscuredPrefs.HasKey("nowActiveObject"))
        {
            // Saved items are appended to the existing list, not put in its place. This assumes
            // the list starts empty, which holds on the single call from OnUserLoad with the
            // field-initialized DBUser.
            J_ActiveObjectInfo[] loadActiveObject = JsonHelper.FromJson<J_ActiveObjectInfo>(ObscuredPrefs.GetString("nowActiveObject"));
            for (int i = 0; i < loadActiveObject.Length; i++)
            {
                dbUser.nowActiveObject.Add(loadActiveObject[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveAnimal"))
        {
            // Live lists load the same way. Each JSON array is appended in saved order, so the
            // stored index fields still match list positions.
            J_ActiveLiveInfo[] loadActiveAnimal = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveAnimal"));
            for (int i = 0; i < loadActiveAnimal.Length; i++)
            {
                dbUser.nowActiveAnimal.Add(loadActiveAnimal[i]);
            }
        }

        if (ObscuredPrefs.HasKey("nowActiveFish"))
        {
            J_ActiveLiveInfo[] loadActiveFish = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveFish"));
            for (int i = 0; i < loadActiveFish.Length; i++)
            {
                dbUser.nowActiveFish.Add(loadActiveFish[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveSpecial"))
        {
            J_ActiveLiveInfo[] loadActiveSpecial = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveSpecial"));
            for (int i = 0; i < loadActiveSpecial.Length; i++)
            {
                dbUser.nowActiveSpecial.Add(loadActiveSpecial[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveEgg"))
        {
            J_ActiveLiveInfo[] loadActiveEgg = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveEgg"));
            for (int i = 0; i < loadActiveEgg.Length; i++)
            {
                dbUser.nowActiveEgg.Add(loadActiveEgg[i]);
            }
        }
        
        //패키지 종료 시간
        if (ObscuredPrefs.HasKey("package1FinishTime"))
        {
            // A missing package or party timer falls back to now, as on a fresh save.
            dbUser.package1FinishTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("package1FinishTime")));
        }
        else
        {
            dbUser.package1FinishTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("package0FinishTime"))
        {
            dbUser.package0FinishTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("package0FinishTime")));
        }
        else
        {
            dbUser.package0FinishTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("gainGemFinshTime"))
        {
            dbUser.gainGemFinshTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("gainGemFinshTime")));
        }
        else
        {
            dbUser.gainGemFinshTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("partyTimeFinshTime"))
        {
            dbUser.partyTimeFinshTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("partyTimeFinshTime")));
        }
        else
        {
            dbUser.partyTimeFinshTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("partyTimeEffectTime"))
        {
            dbUser.partyTimeEffectTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("partyTimeEffectTime")));
        }
        else
        {
            dbUser.partyTimeEffectTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("lastQuitTime"))
        {
            // lastQuitTime is read back here and overwritten by OnUpdateLastQuitTime each time
            // that method runs.
            dbUser.lastQuitTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("lastQuitTime")));
        }
        else
        {
            dbUser.lastQuitTime = UnbiasedTime.Instance.Now();
        }


        // These reads have no HasKey check. They are safe only because OnUserLoad reaches LoadData
        // after InitData has written these keys, since visitCount exists and the tutorial is
        // complete.
        dbUser.isNowObjectActiveModeOn= ObscuredPrefs.GetBool("isNowObjectActiveModeOn");
        dbUser.isCompleteTutorial = ObscuredPrefs.GetBool("isCompleteTutorial");
        dbUser.isBGMMute = ObscuredPrefs.GetBool("isBGMMute");
        dbUser.isSFXMute = ObscuredPrefs.GetBool("isSFXMute");
        dbUser.isBuyNoAds = ObscuredPrefs.GetBool("isBuyNoAds");

        dbUser.visitCount = ObscuredPrefs.GetInt("visitCount");
        dbUser.nowPackageState = ObscuredPrefs.GetInt("nowPackageState");
        //현재 코인
        dbUser.nowCoin = new Keiwando.BigInteger.BigInteger(ObscuredPrefs.GetString("nowCoin"));
        //현재 보석
        dbUser.nowGem = ObscuredPrefs.GetInt("nowGem");

        dbUser.nowQuizProgress = ObscuredPrefs.GetInt("nowQuizProgress");
        dbUser.isNowQuizComplete= ObscuredPrefs.GetBool("isNowQuizComplete");

        dbUser.isAutoCreate= ObscuredPrefs.GetBool("isAutoCreate");
        //현재 나무 레벨
        dbUser.nowHomeTreeLevel = ObscuredPrefs.GetInt("nowHomeTreeLevel");
        if (ObscuredPrefs.HasKey("goldenPackageBuyCount"))
        {
            // A missing golden package count falls back to 0.
            dbUser.goldenPackageBuyCount = ObscuredPrefs.GetInt("goldenPackageBuyCount");
        }
        else
        {
            dbUser.goldenPackageBuyCount = 0;
        }
        //날개 달기 나무 레벨
        if (ObscuredPrefs.HasKey("homeTreeLevelUsingDayAchievement"))
        {
            dbUser.homeTreeLevelUsingDayAchievement = ObscuredPrefs.GetInt("homeTreeLevelUsingDayAchievement");
        }
        else
        {
            // Without a saved value this falls back to 1, not the 2 that InitData writes.
            dbUser.homeTreeLevelUsingDayAchievement = 1;
        }


        //현재 홈트리 관련 데이터
        dbUser.nowHomeTreeMaxAnimalCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxAnimalCountLevel");
        dbUser.nowHomeTreeMaxCreateCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxCreateCountLevel");
        dbUser.nowHomeTreeMaxFishCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxFishCountLevel");
        dbUser.nowHomeTreeGaugeSpeedLevel = ObscuredPrefs.GetInt("nowHomeTreeGaugeSpeedLevel");
        dbUser.nowHomeTreeAutoCreateLevel = ObscuredPrefs.GetInt("nowHomeTreeAutoCreateLevel");
        dbUser.nowHomeTreeFishCreateSpeedLevel = ObscuredPrefs.GetInt("nowHomeTreeFishCreateSpeedLevel");

        //한번에 생성되는 동물 개수
        dbUser.nowCreateAnimalOnce = ObscuredPrefs.GetInt("nowCreateAnimalOnce");
        dbUser.isFirstRiverOpen = ObscuredPrefs.GetBool("isFirstRiverOpen");
        //초당 코인 생산량
        dbUser.nowCoinPerSecond = ObscuredPrefs.GetInt("nowCoinPerSecond");
        //언어
        dbUser.nowLanguage = (LanguageType)ObscuredPrefs.GetInt("nowLanguage");

        // isNewUser comes from comparing the stored start version with the current one. This
        // happens only on the load path; InitData leaves the field at its default.
        dbUser.isNewUser = GetNowVer();

    }
    void AfterAwake()
    {

    }


    /// <summary>
    /// The tables must be parsed before OnUserLoad, because InitData and LoadData size their arrays
    /// from them.
    /// </summary>
    void Start()
    {
        //시작 - 불러오기 (Json)
        quizInfo = JsonHelper.FromJson<J_QuizInfo>(Resources.Load<TextAsset>("Info/QuizInfo").text);
        contactPairInfo = JsonHelper.FromJson<J_ContactPairInfo>(Resources.Load<TextAsset>("Info/ContactPairInfo").text);
        skillInfo = JsonHelper.FromJson<J_SkillInfo>(Resources.Load<TextAsset>("Info/SkillInfo").text);
        mixRecipeInfo = JsonHelper.FromJson<J_MixRecipe>(Resources.Load<TextAsset>("Info/MixRecipeInfo").text);
        animalInfo = JsonHelper.FromJson<J_LiveInfo>(Resources.Load<TextAsset>("Info/AnimalInfo").text);
        fishInfo = JsonHelper.FromJson<J_LiveInfo>(Resources.Load<TextAsset>("Info/FishInfo").text);
        specialInfo = JsonHelper.FromJson<J_LiveInfo>(Resources.Load<TextAsset>("Info/SpecialInfo").text);
        // Index 0 is taken directly, so an empty HomeTreeInfo array would throw here.
        homeTreeInfo = JsonHelper.FromJson<J_HomeTreeInfo>(Resources.Load<TextAsset>("Info/HomeTreeInfo").text)[0];
        objectInfo = JsonHelper.FromJson<J_ObjectInfo>(Resources.Load<TextAsset>("Info/ObjectInfo").text);
        achievementInfo = JsonHelper.FromJson<J_AchievementInfo>(Resources.Load<TextAsset>("Info/AchievementInfo").text);
        dayAchievementInfo = JsonHelper.FromJson<J_AchievementInfo>(Resources.Load<TextAsset>("Info/DayAchievementInfo").text);
        // eggInfo has no save arrays of its own. It only takes part in liveInfo and the
        // happy-object lookup below.
        eggInfo = JsonHelper.FromJson<J_LiveInfo>(Resources.Load<TextAsset>("Info/EggInfo").text);

        //불러오기
        OnUserLoad();
        //동물, 수중, 특수 동물 기록용 연결
        dbUser.nowActiveLive.Add(LiveType.ANIMAL,dbUser.nowActiveAnimal);
        // The dictionaries hold the same list and array references as the named fields, so a
        // change made through one shows in the other. They are filled after OnUserLoad because
        // that step may replace dbUser and does reassign the arrays. EGG gets an active-list entry
        // only, so looking up EGG in the level or new-marker dictionaries throws
        // KeyNotFoundException.
        dbUser.nowActiveLive.Add(LiveType.FISH, dbUser.nowActiveFish);
        dbUser.nowActiveLive.Add(LiveType.SPECIAL, dbUser.nowActiveSpecial);
        dbUser.nowLiveLevel.Add(LiveType.ANIMAL, dbUser.nowAnimalLevel);
        dbUser.nowLiveLevel.Add(LiveType.FISH, dbUser.nowFishLevel);
        dbUser.nowLiveLevel.Add(LiveType.SPECIAL, dbUser.nowSpecialLevel);
        //타입 연결
        dbUser.isShouldShowNewLive.Add(LiveType.ANIMAL, dbUser.isShouldShowNewAnimal);
        dbUser.isShouldShowNewLive.Add(LiveType.FISH, dbUser.isShouldShowNewFish);
        dbUser.isShouldShowNewLive.Add(LiveType.SPECIAL, dbUser.isShouldShowNewSpecial);
        dbUser.nowActiveLive.Add(LiveType.EGG, dbUser.nowActiveEgg);




        // liveInfo gains its four entries here; a second Start on the same instance would throw on
        // the duplicate Add.
        liveInfo.Add(LiveType.ANIMAL, animalInfo);
        liveInfo.Add(LiveType.FISH, fishInfo);
        liveInfo.Add(LiveType.SPECIAL, specialInfo);
        liveInfo.Add(LiveType.EGG, eggInfo);
        // Scans every happy-object index of every live in every table and records the first live
        // that names each object.
        foreach (var item in liveInfo.Values)
        {
            //해피오브젝트 인덱스
            for (int i = 0; i < item.Length; i++)
            {
                for (int k = 0; k < item[i].happyObjectIndex.Length; k++)
                {
                    // The ContainsKey check keeps the first mapping and skips duplicates, so the
                    // lookup never throws on a repeated object index.
                    if (!effectLiveIndexFollowObjectIndex.ContainsKey(item[i].happyObjectIndex[k]))
                    {
                        // liveType is stored in the table as a number and is cast to LiveType
                        // here.
                        LiveTypeAndLiveIndex tmpLiveTypeAndLiveIndex = new LiveTypeAndLiveIndex((LiveType)(item[i].liveType), item[i].liveIndex);
                        effectLiveIndexFollowObjectIndex.Add(item[i].happyObjectIndex[k], tmpLiveTypeAndLiveIndex);
                    }
                }
            }
        }
    }
    //데이터 삭제
    public void DataClear()
    {
        // Removes every stored key but leaves the in-memory dbUser as it is. On the next launch
        // visitCount is missing, so OnUserLoad runs InitData.
        ObscuredPrefs.DeleteAll();
    }

    //사운드 음소거 관련
    public void OnUpdateSoundMute(bool isBgm, bool isMute)
    {
        // The sound manager is updated first. Then isBgm picks whether the BGM or the SFX flag
        // changes and gets saved.
        M_SoundManager.Instance.MuteControl(isBgm, isMute);
        if (isBgm)
        {
            dbUser.isBGMMute = isMute;
            ObscuredPrefs.SetBool("isBGMMute", dbUser.isBGMMute);
        }
        else
        {
            dbUser.isSFXMute = isMute;
            ObscuredPrefs.SetBool("isSFXMute", dbUser.isSFXMute);
        }
    }

    //언어 변경
    public void OnUpdateNowLanguage(LanguageType param)
    {
        // Saves the enum as an integer, the same form LoadData casts back.
        dbUser.nowLanguage = param;
        ObscuredPrefs.SetInt("nowLanguage", (int)dbUser.nowLanguage);
    }
    //현재 활성된 오버젝트 모드
    public void OnUpdateIsNowObjectActiveModeOn(bool param)
    {
        dbUser.isNowObjectActiveModeOn = param;
        ObscuredPrefs.SetBool("isNowObjectActiveModeOn", dbUser.isNowObjectActiveModeOn);
    }
    //현재 자동 배치 중
    public void OnUpdateIsAutoCreate(bool param)
    {
        dbUser.isAutoCreate = param;
        ObscuredPrefs.SetBool("isAutoCreate", dbUser.isAutoCreate);
    }
    //튜토리얼 완료 여부 업데이트
    public void OnUpdateIsCompleteTutorial()
    {
        // Only ever sets the flag true. With the visitCount key, this flag decides in OnUserLoad
        // whether later launches load the save or reset it.
        dbUser.isCompleteTutorial = true;
        ObscuredPrefs.SetBool("isCompleteTutorial", dbUser.isCompleteTutorial);
    }
    //튜토리얼 퀴즈 완료 여부 업데이트
    public void OnUpdateIsNowQuizComplete(bool param)
    {
        // Unlike the tutorial flag, the quiz flag can be set either way.
        dbUser.isNowQuizComplete = param;
        ObscuredPrefs.SetBool("isNowQuizComplete", dbUser.isNowQuizComplete);
    }
    //퀴즈 진행도 업데이트
    public void OnUpdateNowQuizProgress()
    {
        // Moves quiz progress forward by exactly one per call and saves the new count.
        dbUser.nowQuizProgress++;
        ObscuredPrefs.SetInt("nowQuizProgress", dbUser.nowQuizProgress);
    }

    //현재 활성된 PackageState - productIndex
    public void OnUpdateNowPackageState(int param)
    {
        // Saves the package state under "nowPackageState"; LoadData reads it without a HasKey
        // check.
        dbUser.nowPackageState = param;
        ObscuredPrefs.SetInt("nowPackageState", dbUser.nowPackageState);
    }
    
    //초당 코인 생산량
    public void OnUpdateNowCoinPerSecond(int param)
    {
        // Stores the per-second coin amount as it is given; this method does no calculation.
        dbUser.nowCoinPerSecond = param;
        ObscuredPrefs.SetInt("nowCoinPerSecond", dbUser.nowCoinPerSecond);
    }
    //마지막 종료시간
    public void OnUpdateLastQuitTime()
    {
        // Stamps the current time from UnbiasedTime and saves it in the same binary-string form
        // LoadData parses.
        dbUser.lastQuitTime = UnbiasedTime.Instance.Now();
        ObscuredPrefs.SetString("lastQuitTime", dbUser.lastQuitTime.ToBinary().ToString());
    }
    
    //골든떡볶이 패키지 종료시간
    public void OnUpdatePackage0FinishTime(DateTime param)
    {
        // Each timer setter stores the given time in memory and saves its ToBinary string under
        // the matching key.
        dbUser.package0FinishTime = param;
        ObscuredPrefs.SetString("package0FinishTime", dbUser.package0FinishTime.ToBinary().ToString());
    }
    //보석 무료로 받기 종료시간
    public void OnUpdateGainGemFinishTime(DateTime param)
    {
        dbUser.gainGemFinshTime = param;
        ObscuredPrefs.SetString("gainGemFinshTime", dbUser.gainGemFinshTime.ToBinary().ToString());
    }
    //x2배 떡볶이 파티 종료시간
    public void OnUpdatePartyTimeFinishTime(DateTime param)
    {
        dbUser.partyTimeFinshTime = param;
        ObscuredPrefs.SetString("partyTimeFinshTime", dbUser.partyTimeFinshTime.ToBinary().ToString());
    }
    //x2배 떡볶이 파티 동작 종료시간
    public void OnUpdatePartyTimeEffectTime(DateTime param)
    {
        dbUser.partyTimeEffectTime = param;
        ObscuredPrefs.SetString("partyTimeEffectTime", dbUser.partyTimeEffectTime.ToBinary().ToString());
    }
    //최고급 떡볶이 패키지 종료시간
    public void OnUpdatePackage1FinishTime(DateTime param)
    {
        dbUser.package1FinishTime = param;
        ObscuredPrefs.SetString("package1FinishTime", dbUser.package1FinishTime.ToBinary().ToString());
    }








    //유저 재화 관련 정보 업데이트
    public void OnUpdateNowCoin(Keiwando.BigInteger.BigInteger tmpNowCoin)
    {
        // Saves the full coin value as a string, so amounts larger than an int survive.
        dbUser.nowCoin = tmpNowCoin;
        ObscuredPrefs.SetString("nowCoin", dbUser.nowCoin.ToString());
    }
    public void OnUpdateNowGem(int tmpNowGem)
    {
        // Gems are a plain int, saved directly.
        dbUser.nowGem = tmpNowGem;
        ObscuredPrefs.SetInt("nowGem", dbUser.nowGem);
    }
    //한번에 생성되는 동물 개수 업데이트
    public void OnUpdateNowCreateAnimalOnce(int tmpNowCreateAnimalOnce)
    {
        // Stores and saves the given count unchanged.
        dbUser.nowCreateAnimalOnce = tmpNowCreateAnimalOnce;
        ObscuredPrefs.SetInt("nowCreateAnimalOnce", dbUser.nowCreateAnimalOnce);
    }
    //해당 동물 타입 중 new 있는지 체크
    public bool GetExistShouldShowNewType(LiveType tmpType)
    {
        // Returns true at the first set marker for the type, and false when none is set or the
        // array is empty. Passing EGG throws, because isShouldShowNewLive has no EGG entry.
        for (int i = 0; i < dbUser.isShouldShowNewLive[tmpType].Length; i++)
        {
            if (dbUser.isShouldShowNewLive[tmpType][i])
            {
                return true;
            }
        }
        return false;
    }
    //해당 동물 타입 new 여부 업데이트
    public void OnUpdateIsShouldShowNewType(LiveType tmpType, bool tmpIsShouldShowNew)
    {
        for (int i = 0; i < dbUser.isShouldShowNewLive[tmpType].Length; i++)
        {
            // Each index goes through the single-item updater, so every marker is both changed in
            // memory and saved under its own key.
            OnUpdateIsShouldShowNewLive(tmpType,i,tmpIsShouldShowNew);
        }
    }

    //해당 동물 new 여부 업데이트
    public void OnUpdateIsShouldShowNewLive(LiveType tmpType,int tmpIndex, bool tmpIsShouldShowNew)
    {
        // Writes through the dictionary, which changes the shared array directly, then picks the
        // storage key by type. For example, FISH index 2 is saved as "isShouldShowNewFish2".
        dbUser.isShouldShowNewLive[tmpType][tmpIndex] = tmpIsShouldShowNew;
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetBool("isShouldShowNewAnimal" + tmpIndex, tmpIsShouldShowNew);
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetBool("isShouldShowNewFish" + tmpIndex, tmpIsShouldShowNew);
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetBool("isShouldShowNewSpecial" + tmpIndex, tmpIsShouldShowNew);
                break;
            default:
                break;
        }
    }
    //해당 오브젝트 new 있는지 체크
    public bool IsShouldShowNewbject()
    {
        // Loops to objectInfo.Length. This matches isShouldShowNewObject because both are sized
        // from objectInfo.
        for (int i = 0; i < objectInfo.Length; i++)
        {
            if (dbUser.isShouldShowNewObject[i])
            {
                return true;
            }
        }
        return false;
    }
    //해당 오브젝트 new 있는지 체크
    public bool IsShouldShowNewbjectType(ObjectType tmpType)
    {
        for (int i = 0; i < objectInfo.Length; i++)
        {
            // True only when a set marker belongs to an object of the requested type.
            if (dbUser.isShouldShowNewObject[i]&&objectInfo[i].objectType.Equals(tmpType))
            {
                return true;
            }
        }
        return false;
    }


    //해당 오브젝트 타입 new 여부 업데이트
    public void OnUpdateIsShouldShowNewObjectType(ObjectType tmpType,bool tmpIsShouldShowNew)
    {
        for (int i = 0; i < objectInfo.Length; i++)
        {
            // Writes only the markers whose value would change, so calling again with the same
            // value saves nothing.
            if (objectInfo[i].objectType.Equals(tmpType) && !dbUser.isShouldShowNewObject[i].Equals(tmpIsShouldShowNew))
            {
                OnUpdateIsShouldShowNewObject(i,tmpIsShouldShowNew);
            }
        }
    }
    //해당 오브젝트 new 여부 업데이트
    public void OnUpdateIsShouldShowNewObject(int tmpIndex, bool tmpIsShouldShowNew)
    {
        // Sets one object marker and saves it under "isShouldShowNewObject" plus the index.
        dbUser.isShouldShowNewObject[tmpIndex] = tmpIsShouldShowNew;
        ObscuredPrefs.SetBool("isShouldShowNewObject" + tmpIndex, tmpIsShouldShowNew);
    }


    //해당 동물 레벨 정보 업데이트
    public void OnUpdateNowLiveLevel(LiveType tmpType, int tmpIndex, int tmpNowLevel)
    {
        // Changes the level through the shared array, then saves it under the per-type key. For
        // example, ANIMAL index 4 at level 7 writes 7 to "nowAnimalLevel4".
        dbUser.nowLiveLevel[tmpType][tmpIndex] = tmpNowLevel;
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetInt("nowAnimalLevel" + tmpIndex, tmpNowLevel);
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetInt("nowFishLevel" + tmpIndex, tmpNowLevel);
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetInt("nowSpecialLevel" + tmpIndex, tmpNowLevel);
                break;
            default:
                break;
        }
    }

    //스킬 활성화 도착 시간 정보 업데이트
    public void OnUpdateSkillFinishTime(int tmpIndex, DateTime tmpTime)
    {
        // tmpIndex must be 0 or 1 here, and 0 to 3 in the cooldown method, given the fixed array
        // sizes.
        dbUser.skillFinishTime[tmpIndex] = tmpTime;
        ObscuredPrefs.SetString("skillFinishTime" + tmpIndex, tmpTime.ToBinary().ToString());
    }
    //스킬 활성화 쿨타임 도착 시간 정보 업데이트
    public void OnUpdateSkillCooltimeFinishTime(int tmpIndex, DateTime tmpTime)
    {
        dbUser.skillCooltimeFinishTime[tmpIndex] = tmpTime;
        ObscuredPrefs.SetString("skillCooltimeFinishTime" + tmpIndex, tmpTime.ToBinary().ToString());
    }

    //오브젝트 배치된 개수 정보 업데이트
    public void OnUpdateNowObjectCount(int tmpIndex)
    {
        // Adds one to the placed count for the object and saves the new total.
        dbUser.nowObjectCount[tmpIndex]++;
        ObscuredPrefs.SetInt("nowObjectCount"+ tmpIndex, dbUser.nowObjectCount[tmpIndex]);
    }
    //중복 업적 경험치 클리어
    public void OnUpdateNowDayAchievementClear()
    {
        // Loops over dayAchievementInfo, whose length matches nowDayAchievementProgress, and
        // zeroes both progress and level for each entry, saving them as it goes.
        for (int i = 0; i < dayAchievementInfo.Length; i++)
        {
            dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + i, dbUser.nowDayAchievementProgress[i].nowProgressValue);

            dbUser.nowDayAchievementProgress[i].nowLevel = 0;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + i, dbUser.nowDayAchievementProgress[i].nowLevel);

        }
    }

    //업적 단계 진행도 정보 업데이트
    public void OnUpdateNowAchievementProgress_Level(int tmpIndex)
    {
        // Raises the achievement level by exactly one per call and saves it.
        dbUser.nowAchievementProgress[tmpIndex].nowLevel++;
        ObscuredPrefs.SetInt("nowAchievementProgress_Level" + tmpIndex, dbUser.nowAchievementProgress[tmpIndex].nowLevel);
    }
    public void OnUpdateNowDayAchievementProgress_Level(int tmpIndex)
    {
        dbUser.nowDayAchievementProgress[tmpIndex].nowLevel++;
        ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + tmpIndex, dbUser.nowDayAchievementProgress[tmpIndex].nowLevel);
    }
    //업적 단계 경험치 정보 업데이트
    public void OnUpdateNowAchievementProgress_ProgressValue(int tmpIndex, int tmpValue)
    {
        // Progress is set to the given value, not added to it.
        dbUser.nowAchievementProgress[tmpIndex].nowProgressValue = tmpValue;
        ObscuredPrefs.SetInt("nowAchievementProgress_ProgressValue" + tmpIndex, dbUser.nowAchievementProgress[tmpIndex].nowProgressValue);
    }
    public void OnUpdateNowDayAchievementProgress_ProgressValue(int tmpIndex, int tmpValue)
    {
        dbUser.nowDayAchievementProgress[tmpIndex].nowProgressValue = tmpValue;
        ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + tmpIndex, dbUser.nowDayAchievementProgress[tmpIndex].nowProgressValue);
    }
    


    //최초 용돈 배치 여부 업데이트
    public void OnUpdateIsFirstRiverOpen()
    {
        // One-way change: nothing in this class sets the flag back to true.
        dbUser.isFirstRiverOpen = false;
        ObscuredPrefs.SetBool("isFirstRiverOpen", dbUser.isFirstRiverOpen);
    }

    public void EditComplete()
    {
        // Saves active counts only for the object indexes recorded since the last flush. It then
        // rewrites the whole placed-object list, which also stores any rotations and moves made in
        // memory.
        for (int i = 0; i < updateEditObjectIndex.Count; i++)
        {
            ObscuredPrefs.SetInt("nowActiveObjectCount" + updateEditObjectIndex[i], dbUser.nowActiveObjectCount[updateEditObjectIndex[i]]);
        }
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
        // Clearing the record last means the next edit session starts tracking from nothing.
        updateEditObjectIndex.Clear();
    }
    /// <summary>
    /// Distinct object indexes whose active count changed since the last EditComplete. The Contains
    /// checks stop duplicates from being added.
    /// </summary>
    List<int> updateEditObjectIndex = new List<int>();

    //활성화 되었던 오브젝트 비활성화
    public void OnUpdateNowInactiveObject(int tmpIndex, int tmpObjectIndex)
    {
        // Records the object type so that EditComplete saves its count.
        if (!updateEditObjectIndex.Contains(tmpObjectIndex))
        {
            updateEditObjectIndex.Add(tmpObjectIndex);
        }
        dbUser.nowActiveObjectCount[tmpObjectIndex]--;
        // The removal shifts later items up by one, and the loop then lowers their index fields.
        // For example, removing position 1 from indexes 0,1,2,3 leaves 0,2,3, which the loop turns
        // into 0,1,2. Nothing is saved until EditComplete.
        dbUser.nowActiveObject.RemoveAt(tmpIndex);
        //데아터에 있는 인덱스 순서로 index를 0 까지 줄이기
        for (int i = tmpIndex; i < dbUser.nowActiveObject.Count; i++)
        {
            dbUser.nowActiveObject[i].index = dbUser.nowActiveObject[i].index - 1;
        } 
        
    }
    //비었을때 해츠 시작
    public void OnUpdateStartHatch(int tmpIndex, int tmpEggIndex, string tmpHatchTime)
    {
        // Unlike the other object edits, this saves the whole placed-object list at once.
        dbUser.nowActiveObject[tmpIndex].activeEggIndex = tmpEggIndex;
        dbUser.nowActiveObject[tmpIndex].hatchEggTime = tmpHatchTime;
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
    }

    //비활성화 되었던 오브젝트 활성화
    public void OnUpdateNowActiveObject(int tmpObjectIndex, Vector3 tmpCreatePos)
    {
        if (!updateEditObjectIndex.Contains(tmpObjectIndex))
        {
            updateEditObjectIndex.Add(tmpObjectIndex);
        }
        // Count and list change only in memory here; EditComplete saves them.
        dbUser.nowActiveObjectCount[tmpObjectIndex]++;

        J_ActiveObjectInfo tmpJ_ActiveObjectInfo = new J_ActiveObjectInfo();
        // The new index is the current Count, which becomes its position after the Add below. It
        // starts facing direction 0, with activeEggIndex -1 and an empty hatch time until
        // OnUpdateStartHatch fills them.
        tmpJ_ActiveObjectInfo.index = dbUser.nowActiveObject.Count;
        tmpJ_ActiveObjectInfo.objectIndex = tmpObjectIndex;
        tmpJ_ActiveObjectInfo.posX = tmpCreatePos.x;
        tmpJ_ActiveObjectInfo.posY = tmpCreatePos.y;
        tmpJ_ActiveObjectInfo.direction = 0;
        tmpJ_ActiveObjectInfo.activeEggIndex = -1;
        tmpJ_ActiveObjectInfo.hatchEggTime = string.Empty;
        dbUser.nowActiveObject.Add(tmpJ_ActiveObjectInfo);
    }
    //활성화 오브젝트 회전
    public void OnUpdateNowActiveObjectRotation(int tmpIndex, int tmpDirection)
    {
        // Rotation and position changes stay in memory until a later write of the whole list, by
        // EditComplete or OnUpdateStartHatch.
        dbUser.nowActiveObject[tmpIndex].direction = tmpDirection;
    }
    //활성화 오브젝트 이동
    public void OnUpdateNowActiveObjectPos(int tmpIndex, Vector3 tmpSetPos)
    {
        dbUser.nowActiveObject[tmpIndex].posX = tmpSetPos.x;
        dbUser.nowActiveObject[tmpIndex].posY = tmpSetPos.y;
    }


    //활성화 되었던 동물 비활성화
    public void OnUpdateNowInactiveLive(LiveType tmpType,int tmpIndex,int tmpAnimalIndex)
    {
        // Removes the live at list position tmpIndex and lowers the index of each later item by
        // one, keeping index equal to position.
        dbUser.nowActiveLive[tmpType].RemoveAt(tmpIndex);

        //데이터에 있는 인덱스 순서로 index를 0 까지 줄이기
        for (int i = tmpIndex; i < dbUser.nowActiveLive[tmpType].Count; i++)
        {
            dbUser.nowActiveLive[tmpType][i].index = dbUser.nowActiveLive[tmpType][i].index - 1;
        }
        //저장
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            default:
                break;
        }
    }


    //비활성화 되었던 동물 활성화
    public void OnUpdateNowActiveLive(LiveType tmpType,int tmpLiveIndex, Vector3 tmpCreatePos)
    {
        // The new live's index is the list Count, so it matches its position once added.
        J_ActiveLiveInfo tmpJ_ActiveLiveInfo = new J_ActiveLiveInfo();
        tmpJ_ActiveLiveInfo.index = dbUser.nowActiveLive[tmpType].Count;
        tmpJ_ActiveLiveInfo.liveIndex = tmpLiveIndex;
        tmpJ_ActiveLiveInfo.posX = tmpCreatePos.x;
        tmpJ_ActiveLiveInfo.posY = tmpCreatePos.y;
        // The list is taken from nowActiveLive, which shares the same list as the named field, so
        // the add shows in both.
        dbUser.nowActiveLive[tmpType].Add(tmpJ_ActiveLiveInfo);
        //저장
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            default:
                break;
        }
    }



    //활성화 동물 이동
    public void OnUpdateNowActiveLivePos(LiveType tmpType,int tmpIndex, Vector3 tmpSetPos)
    {
        // Live moves are saved right away, unlike object moves, which wait for EditComplete.
        dbUser.nowActiveLive[tmpType][tmpIndex].posX = tmpSetPos.x;
        dbUser.nowActiveLive[tmpType][tmpIndex].posY = tmpSetPos.y;
        //저장
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            default:
                break;
        }
    }


    //해당 스킬 종류의 레벨 정보 업데이트
    public void OnUpdateNowSkillLevel(int tmpSkillIndex, int tmpNowLevel)
    {
        // Stores the given skill level as it is and saves it under "nowSkillLevel" plus the skill
        // index.
        dbUser.nowSkillLevel[tmpSkillIndex] = tmpNowLevel;
        ObscuredPrefs.SetInt("nowSkillLevel" + tmpSkillIndex, tmpNowLevel);
    }

    

    //홈트리 레벨
    public void OnUpdateNowHomeTreeLevel(int tmpNowLevel)
    {
        // Home tree setters store the given level as it is; none of them checks or clamps it.
        dbUser.nowHomeTreeLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeLevel", tmpNowLevel);
    }
    //날개 달기 홈트리 레벨
    public void OnUpdateHomeTreeLevelUsingDayAchievement(int tmpLevel)
    {
        // Saves the tree level used with the day achievement under its own key.
        dbUser.homeTreeLevelUsingDayAchievement = tmpLevel;
        ObscuredPrefs.SetInt("homeTreeLevelUsingDayAchievement", tmpLevel);
    }

    public void OnUpdateGoldenPackageBuyCount()
    {
        // Counts golden package purchases up by one per call.
        dbUser.goldenPackageBuyCount++;
        ObscuredPrefs.SetInt("goldenPackageBuyCount", dbUser.goldenPackageBuyCount);
    }

    //홈트리 최대 보유개수 레벨
    public void OnUpdateNowHomeTreeMaxAnimalCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxAnimalCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxAnimalCountLevel", tmpNowLevel);
    }
    //홈트리 수중 보유개수 레벨
    public void OnUpdateNowHomeTreeMaxFishCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxFishCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxFishCountLevel", tmpNowLevel);
    }
    //홈트리 최대 생성량 레벨
    public void OnUpdateNowHomeTreeMaxCreateCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxCreateCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxCreateCountLevel", tmpNowLevel);
    }
    //홈트리 퍼짐 게이지 속도 레벨
    public void OnUpdateNowHomeTreeGaugeSpeedLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeGaugeSpeedLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeGaugeSpeedLevel", tmpNowLevel);
    }


    //홈트리 자동 생산 개수 레벨
    public void OnUpdateNowHomeTreeAutoCreateLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeAutoCreateLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeAutoCreateLevel", tmpNowLevel);
    }
    //홈트리 수중 동물 생성 속도 레벨
    public void OnUpdateNowHomeTreeFishCreateSpeedLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeFishCreateSpeedLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeFishCreateSpeedLevel", tmpNowLevel);
    }

    //광고 제거 구매
    public void OnUpdateIsBuyNoAds(bool param)
    {
        // Saves the no-ads purchase flag under "isBuyNoAds".
        dbUser.isBuyNoAds = param;
        ObscuredPrefs.SetBool("isBuyNoAds", dbUser.isBuyNoAds);
    }
    public void OnUpdateVisitCount()
    {
        // Adds one visit and saves it. The visitCount key is also one of the two checks OnUserLoad
        // makes.
        dbUser.visitCount++;
        ObscuredPrefs.SetInt("visitCount", dbUser.visitCount);
    }





    /// <summary>
    /// On the first call with no stored start version, it saves VarList.nowVer and returns true.
    /// Later, it returns false only when the stored version is lower. For example, stored 3 with
    /// current 5 gives false, and stored 5 with current 5 gives true.
    /// </summary>
    public bool GetNowVer()
    {
        if (!ObscuredPrefs.HasKey("startVer"))
        {
            ObscuredPrefs.SetInt("startVer", VarList.nowVer);
            // Reads back the value just written, so startVer holds the saved value.
            dbUser.startVer = ObscuredPrefs.GetInt("startVer");
            return true;
        }
        else
        {
            dbUser.startVer = ObscuredPrefs.GetInt("startVer");
            //게임 실행충 앱 업데이트 한 유저
            if (dbUser.startVer < VarList.nowVer)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }





    //저장 데이터 유무에 따라 초기화 또는 불러오기
    private void OnUserLoad()
    {
        // Resets when the visitCount key is missing or the tutorial is not complete. So a player
        // who leaves before finishing the tutorial starts again from defaults on the next launch.
        if (!ObscuredPrefs.HasKey("visitCount") || !ObscuredPrefs.GetBool("isCompleteTutorial"))
        {
            // A fresh DBUser empties the placed-item lists and dictionaries before InitData writes
            // its defaults.
            dbUser = new DBUser();
            InitData();
        }
        else
        {
            // LoadData fills the existing dbUser, whose lists are still empty from their field
            // initializers.
            LoadData();
        }
    }
}
