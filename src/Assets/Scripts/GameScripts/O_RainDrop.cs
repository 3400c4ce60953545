/*
 * Spawns a pooled rain drop every 0.1 seconds while a coroutine runs. Each drop gets a random
 * landing point inside the camera bounds and a start point on a fixed height line, shifted so it
 * falls at a 15 degree slant. StartRain replaces any loop that is already running, so only one
 * runs at a time, and StopRain ends it.
 */
using System.Collections;
using EZObjectPools;
using UnityEngine;

public class O_RainDrop : MonoBehaviour
{
    public Transform rainDropCreatePosY;
    public Transform rainDropFinishLeftTop;
    public Transform rainDropFinishRightBottom;

    GameObject poolObject;

    float createPosX;
    public EZObjectPool rainPool;
    Coroutine rainCor;

    public void StartRain()
    {
        if (rainCor != null)
        {
            StopCoroutine(rainCor);
        }
        rainCor = StartCoroutine(StartDrop());
    }

    public void StopRain()
    {
        if (rainCor != null)
        {
            StopCoroutine(rainCor);
            rainCor = null;
        }
    }

    void Awake()
    {
        // Tangent of 15 degrees, about 0.268, is the horizontal shift per unit of fall height.
        createPosX = Mathf.Tan(15 * Mathf.Deg2Rad);
    }

    public IEnumerator StartDrop()
    {
        WaitForSeconds waitTime = new WaitForSeconds(.1f);
        while (true)
        {
            Make();
            yield return waitTime;
        }
    }

    void Make()
    {
        rainPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out poolObject);
        var finishPos = new Vector3(Random.Range(O_GameFlow.Instance.cameraTopLeft.position.x, O_GameFlow.Instance.cameraBottomRight.position.x), Random.Range(O_GameFlow.Instance.cameraBottomRight.position.y, O_GameFlow.Instance.cameraTopLeft.position.y), 0);
        // Example: a start height of 10 and a finish at (2, 0) give a start x of 2 - 0.268 * 10,
        // about -0.68, so every drop moves right as it falls.
        var createPos = new Vector3((finishPos.x - createPosX * (rainDropCreatePosY.position.y - finishPos.y)), rainDropCreatePosY.position.y, 0);
        poolObject.GetComponent<O_Rain>().Init(createPos, finishPos);
    }
}
