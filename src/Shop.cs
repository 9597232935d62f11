/*
 * Keeps one Shop across scene loads and opens or closes the shop panel. In the Menu scene the
 * panel opens only while neither PanelSpecialOffer nor StartPack under Canvas is active; in any
 * other scene it opens directly. Both paths log the click and play a sound.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    private Sequence mySequence;
   
    // Show hình lên giao diện
    public GameObject ShopGame;
    public static bool checkStar = false;

    // Set Text
    public Text StarShop;
    public Text starRewardVideo;

    public int check;

    public int SaveDay;
    public int index;

    public int checkBonous;

    // Hình ảnh
    public GameObject PackNorm;
    public GameObject PackSaleOff;
    public GameObject PackBonous;
    public GameObject PackSale699;
    public GameObject PackSale1199;
    public GameObject PackSale2499;

    // Check DateTime
    DateTime LastDateTime;
    DateTime LastDateTime2;

    public int Acount;
    public int acountDay;

    public const string KEYBUTTON = "KEY_BUTTON";

    public Button chestButton;

    public static Shop instance;

    /// <summary>
    /// The first instance is kept and survives scene loads; any later copy destroys its own
    /// GameObject, so instance stays the original.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Khi Click vào nút Store
    public void BtnShop()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            // transform.Find also finds inactive children, which this check needs because it tests
            // whether they are active; Canvas and both children must exist or this throws.
            if (!GameObject.Find("Canvas").transform.Find("PanelSpecialOffer").gameObject.activeSelf && !GameObject.Find("Canvas").transform.Find("StartPack").gameObject.activeSelf)
            {
               
                ShopGame.SetActive(true);
                FirebaseLogger.LogButtonClick("Shop", "Back");
                SoundBase._instance.PlayOne(SoundBase._instance.Click);
            }
        }
        else
        {
            ShopGame.SetActive(true);
            FirebaseLogger.LogButtonClick("Shop", "Back");
            SoundBase._instance.PlayOne(SoundBase._instance.Click);
        }

    }

    // Tắt Shop
    public void BtnExitShop()
    {
        ShopGame.SetActive(false);
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
}
