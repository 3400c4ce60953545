/*
 * Displays one in-app package's price from VarList.inAppPackagePrice at packageIndex on every
 * enable, forwards buy taps with that index to IapManager, and shows or hides a detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PackageElement : MonoBehaviour
{
    public Text priceText;
    public int packageIndex;
    public GameObject detailPanel;

    private void OnEnable()
    {
        priceText.text = "$ " + VarList.inAppPackagePrice[packageIndex];
    }

    public void ClickBuyPackage()
    {
        M_SoundManager.Instance.click.Play();

        IapManager.Instance.BuyPakage(packageIndex);
    }

    public void ActiveDetail(bool param)
    {
        detailPanel.SetActive(param);
    }
}
