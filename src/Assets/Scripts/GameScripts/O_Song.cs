/*
 * Animates the song display. On enable, it moves every child O_OneSong to the horizontal start x
 * and activates it, then starts one child per second with a random sprite. In parallel, a timer
 * waits duringTime, fades all children out over 0.8 s, deactivates them and calls
 * O_SkillManager.OnFinishSong. Disabling stops both coroutines.
 */
using System.Collections;
using NorvelixLibrary;
using NorvelixLibrary.EnumList;
using UnityEngine;

public class O_Song : MonoBehaviour
{
    bool isPlayingSong;
    O_OneSong[] childTrans;

    public Transform horizonStartPos;
    public Transform horizonEndPos;
    public Transform verticalStartPos;
    public Transform verticalEndPos;

    public Sprite[] songSprite;

    public float duringTime;

    public O_SkillManager skillManager;

    void Awake()
    {
        // Children are cached once, and each child must carry O_OneSong.
        childTrans = new O_OneSong[transform.childCount];
        for (int i = 0; i < childTrans.Length; i++)
        {
            childTrans[i] = transform.GetChild(i).GetComponent<O_OneSong>();
        }
    }

    void OnEnable()
    {
        StartCoroutine(StartSong());
        StartCoroutine(Timer());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public IEnumerator Timer()
    {
        yield return new WaitForSeconds(duringTime);

        for (int i = 0; i < childTrans.Length; i++)
        {
            childTrans[i].FadeOut(.8f);
        }
        yield return new WaitForSeconds(.8f);

        for (int i = 0; i < childTrans.Length; i++)
        {
            childTrans[i].gameObject.SetActive(false);
        }

        skillManager.OnFinishSong();
    }

    public IEnumerator StartSong()
    {
        for (int i = 0; i < childTrans.Length; i++)
        {
            childTrans[i].transform.localPosition = new Vector3(horizonStartPos.localPosition.x,
                childTrans[i].transform.localPosition.y, childTrans[i].transform.localPosition.z);
            childTrans[i].gameObject.SetActive(true);
        }

        yield return null;

        isPlayingSong = true;

        int tmpIndex = 0;
        // With N children the loop makes N+1 passes one second apart, and the last pass only ends
        // it. Example: 3 children start at about 0, 1 and 2 s, and the loop exits after about 4 s.
        while (isPlayingSong)
        {
            if (tmpIndex < childTrans.Length)
            {
                childTrans[tmpIndex].StartSong(verticalStartPos, verticalEndPos, horizonStartPos, horizonEndPos,
                    songSprite[Random.Range(0, songSprite.Length)]);

                tmpIndex++;
            }
            else
            {
                isPlayingSong = false;
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
