/*
 * Drives the win, pause and ad flow for one level. Each frame it counts objects tagged
 * "level1player". When none remain, it shows an interstitial, opens the win panel, pays 100 coins,
 * unlocks level slot 2 and saves, once per scene load. Pausing sets Time.timeScale to 0, and every
 * exit path sets it back to 1 before loading a scene.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class pausescriptlevel2 : MonoBehaviour {
    [SerializeField]
    GameObject pausepanel;
    [SerializeField]
    GameObject pausebuttonpanel;
    [SerializeField]
    GameObject backhide;

    [SerializeField]
    GameObject pauselose;

    /// <summary>
    /// Becomes 1 after the win step, so the coins and saves in Update are granted only once per
    /// scene load.
    /// </summary>
    int victories = 0;

    public Text enemylefttext;

    [HideInInspector]
    string adId1 = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    InterstitialAd myinterstitial;






    void Start()
    {
 

        myinterstitial = new InterstitialAd(adId1);
        loadinterstitial();
    }

    // Releases the interstitial when the scene that made it is unloaded.
    void OnDestroy()
    {
        myinterstitial.Destroy();
    }


    // Update is called once per frame
    void Update()
    {
        enemylefttext.text = "Enemy Left :" + GameObject.FindGameObjectsWithTag("level1player").Length;
        if (GameObject.FindGameObjectsWithTag("level1player").Length == 0 && victories == 0)
        {
            showInterstitialAd();
            pausepanel.SetActive(true);

            gamecontroller.instance.coins = gamecontroller.instance.coins + 100;
            gamecontroller.instance.save();

            // Slot 2 is marked unlocked and saved a second time only when currentlevel is below
            // levels.Length.
            if (gamecontroller.instance.currentlevel < gamecontroller.instance.levels.Length)
            {
                gamecontroller.instance.levels[2] = true;
                gamecontroller.instance.save();
            }
            pauselose.SetActive(false);
            backhide.SetActive(false);
            victories++;
        }
    }

    public void pausegame()
    {
        // Time.timeScale is global and stays set across scene loads, so resume, restart and exit
        // each put it back to 1.
        Time.timeScale = 0;
        showInterstitialAd();
        pausebuttonpanel.SetActive(true);
        backhide.SetActive(false);

    }

    public void resumegame()
    {
        Time.timeScale = 1;

        pausebuttonpanel.SetActive(false);
        backhide.SetActive(true);
    }



    public void restartgame()
    {
        Time.timeScale = 1;

        Application.LoadLevel("level2");


    }




    public void exittomenu()
    {
        Time.timeScale = 1;

        Application.LoadLevel("menu");
    }










    void loadinterstitial()
    {

        AdRequest adRequest = new AdRequest.Builder().Build();
        myinterstitial.LoadAd(adRequest);



    }




    public void showInterstitialAd()
    {

        // Shows nothing if the ad has not finished loading. Within this class the ad is requested
        // only once, from Start.
        if (myinterstitial.IsLoaded())
        {

            myinterstitial.Show();

        }

    }






}
