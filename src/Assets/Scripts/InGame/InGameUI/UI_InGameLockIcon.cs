/*
 * Moves a lock icon sideways to follow aimTrans's x position, kept between the x positions of the
 * two camera corner markers, and eases toward that target every frame while keeping its own y and
 * z. MoveCor, if started, makes it bounce every two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_InGameLockIcon : MonoBehaviour
{
    public bool isTop;
    public Transform aimTrans;
    public Transform cameraTopLeft;
    public Transform cameraBottomRight;


    Transform trans;




    Coroutine moveCor;

    public IEnumerator MoveCor()
    {
        while (true)
        {
            if (isTop)
            {
                // Every 2 s, plays a 1 s DOTween jump of two hops back to the current position,
                // with power -1 when isTop and +1 otherwise.
                trans.DOJump(trans.position, -1, 2, 1, false);
            }
            else
            {
                trans.DOJump(trans.position, 1, 2, 1, false);
            }

            yield return new WaitForSeconds(2);
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Awake()
    {
        trans = this.transform;
    }

    // Update is called once per frame
    void Update()
    {

        // The target x is the aim x clamped to the corner markers. Lerping by deltaTime moves a
        // frame-rate-based fraction of the gap; at 60 fps, that is about 1/60 per frame.
        if (aimTrans.position.x < cameraTopLeft.position.x)
        {
            trans.position = Vector3.Lerp(trans.position,new Vector3(cameraTopLeft.position.x, trans.position.y, trans.position.z), Time.deltaTime*1f);
        }
        else if(aimTrans.position.x > cameraBottomRight.position.x)
        {
            trans.position = Vector3.Lerp(trans.position, new Vector3(cameraBottomRight.position.x, trans.position.y, trans.position.z), Time.deltaTime * 1f);
        }
        else
        {
            trans.position = Vector3.Lerp(trans.position, new Vector3(aimTrans.position.x, trans.position.y, trans.position.z), Time.deltaTime * 1f);
        }
    }
}
