/*
 * Deactivates its own GameObject when Inactive is called.
 */
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary;

public class O_GoldEffectPart : MonoBehaviour
{
    public void Inactive()
    {
        this.gameObject.SetActive(false);
    }
}
