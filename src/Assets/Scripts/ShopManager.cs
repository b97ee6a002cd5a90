using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public GameObject background;

    private void Awake()
    {
        TheManager.shopManager = this;
    }
}
