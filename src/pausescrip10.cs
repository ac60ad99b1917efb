/*
 * Runs a level that ends with three bosses. Once no objects tagged "level1player" remain, it
 * activates the three boss objects a single time. Once neither "level1player" nor "boss" objects
 * remain, it shows an interstitial, opens the win panel, pays 500 coins and saves, once per scene
 * load. It also keeps the boss label current. Pausing sets Time.timeScale to 0, and every exit
 * path restores it to 1.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class pausescrip10 : MonoBehaviour {
    [SerializeField]
    GameObject pausepanel;
    [SerializeField]
    GameObject pausebuttonpanel;
    [SerializeField]
    GameObject backhide;

    [SerializeField]
    GameObject pauselose;

    [SerializeField]
    GameObject bossobject;

    [SerializeField]
    GameObject bossbulletobject;

    [SerializeField]
    GameObject boss2object;
     [SerializeField]
    GameObject boss3object;

    [SerializeField]

    GameObject textalert;


    /// <summary>
    /// Guards for boss activation and the victory step. Each flips from 0 to 1 once per
    /// scene load.
    /// </summary>
    int bossactivations = 0;
    int victories = 0;

    public Text enemylefttext;
    public Text bosslefttext;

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
        if (GameObject.FindGameObjectsWithTag("level1player").Length == 0 && bossactivations == 0)
        {
            bossobject.SetActive(true);
            boss2object.SetActive(true);
            boss3object.SetActive(true);
            bossactivations++;
        }
        // FindGameObjectsWithTag counts only active objects. Victory needs both tag counts at 0
        // and victories still 0.
        if (GameObject.FindGameObjectsWithTag("level1player").Length == 0 && GameObject.FindGameObjectsWithTag("boss").Length == 0 && victories == 0)
        {

            // Inside this branch the boss count is 0, so the label always reads "Boss left : 0".
            bosslefttext.text = "Boss left : " + GameObject.FindGameObjectsWithTag("boss").Length;

            showInterstitialAd();
            pausepanel.SetActive(true);

            gamecontroller.instance.coins = gamecontroller.instance.coins + 500;
            gamecontroller.instance.save();
            pauselose.SetActive(false);
            backhide.SetActive(false);
            victories++;



        }
        // Only counts of 2 and 1 update the label here. With 3 or more active bosses, the label
        // keeps whatever text it had.
        if (GameObject.FindGameObjectsWithTag("boss").Length == 2)
        {
            bosslefttext.text = "Boss left : 2";

        }
        if (GameObject.FindGameObjectsWithTag("boss").Length == 1)
        {
            bosslefttext.text = "Boss left : 1";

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

        Application.LoadLevel("level10");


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
