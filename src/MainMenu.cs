/*
 * Runs the main menu. Awake either writes first-run defaults or loads the saved coins, money,
 * sound flag, bonus date and character, and Update raycasts each click and routes it by the hit
 * collider's tag or name. Money lives in myMoneyInt and is written back to prefs as a string
 * whenever it changes. Up, Down and PurchaserResult are reached by SendMessage from other scripts.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public TextMesh myMoney;
    public TextMesh goldCoinTxt;
    public TextMesh soundTxt;
    public Transform mario;
    public GameObject player;
    public Transform Acc;
    public GameObject todayBox;
    public AudioSource jumpSound;
    public AudioSource partySound;
    private GameObject playerJump;
    public GameObject purchaser;
    public GameObject iosMenu;
    public GameObject andMenu;
    public GameObject noadPopup;
    public GameObject noadFade;
    public TextMesh debug;

    private ObscuredInt goldCoin;
    private int sound;
    private ObscuredInt firstTime;
    /// <summary>
    /// Last bonus date as yyyyMMdd; the default "0" never matches, so a fresh save shows the box.
    /// </summary>
    private ObscuredString today;
    private ObscuredString myMoneySav;
    private ObscuredString chrName;
    /// <summary>
    /// Scene that StageMain loads: "play" once firstTime is 1, otherwise "tut".
    /// </summary>
    private string tutTxt;
    private ObscuredLong myMoneyInt;





    //저장|로드
    void Save()
    {
        // First-run defaults, with firstTime 0 so tutTxt becomes "tut"; Load then fills the fields
        // and texts from what was just stored.
        ObscuredPrefs.SetInt("firstTime", 0);
        ObscuredPrefs.SetInt("goldCoin", 0);
        ObscuredPrefs.SetInt("maxCombo", 0);
        ObscuredPrefs.SetInt("beatCount", 0);
        ObscuredPrefs.SetInt("gCount", 0);
        ObscuredPrefs.SetInt("minBeatCount",99999);
        ObscuredPrefs.SetInt("sound",1);
        ObscuredPrefs.SetInt("adTotalCount", 0);
        ObscuredPrefs.SetString("today", "0");
        ObscuredPrefs.SetString("chrName", "a1");
        ObscuredPrefs.SetString("chrList", "a1");
        ObscuredPrefs.SetString("myMoneySav", "999");
        ObscuredPrefs.Save();
        Load();
    }

    void Load()
    {
        sound = ObscuredPrefs.GetInt("sound");
        today = ObscuredPrefs.GetString("today");
        goldCoin = ObscuredPrefs.GetInt("goldCoin");
        chrName = ObscuredPrefs.GetString("chrName");
        myMoneySav = ObscuredPrefs.GetString("myMoneySav");
        // long.Parse throws if the saved string is not a whole number.
        myMoneyInt = long.Parse(myMoneySav);
        myMoney.text = CountMoney(myMoneyInt);
        goldCoinTxt.text = goldCoin.ToString();
        SelectChr(chrName);
    }

    //보너스
    void TodayBonus()
    {
        DateTime now = DateTime.Now;
        // Compares the whole date, as in "20261207", so the 7th of the next month shows the bonus too.
        if(today != now.ToString("yyyyMMdd"))
        {
            todayBox.SetActive(true);
        }
    }

    //보너스 박스
    void TodayBoxOn()
    {
        // Saves today's date first, so TodayBonus stops showing the box until the date changes.
        if (sound == 1) partySound.Play();
        DateTime now = DateTime.Now;
        ObscuredPrefs.SetString("today", now.ToString("yyyyMMdd"));
        ObscuredPrefs.Save();
        todayBox.transform.GetChild(0).gameObject.SetActive(true);
        todayBox.transform.GetChild(1).gameObject.SetActive(false);
        // From the default 999 this gives 5999, shown as "5,999" under a culture that groups
        // digits with commas.
        myMoneyInt = myMoneyInt + 5000;
        myMoney.text = CountMoney(myMoneyInt);
        ObscuredPrefs.SetString("myMoneySav", myMoneyInt.ToString());
        ObscuredPrefs.Save();
        StartCoroutine("FadeOut");
    }


    /// <summary>
    /// After one second, lowers the text's alpha by 0.1 every 0.05 s until it drops below zero,
    /// about ten steps; it is started by name, so the name must stay as is.
    /// </summary>
    IEnumerator FadeOut()
    {
        TextMesh todayAdd = todayBox.transform.GetChild(0).gameObject.GetComponent<TextMesh>();
        float fades = 1.0f;
        yield return new WaitForSeconds(1.0f);
        while (fades >= 0.0f)
        {
            fades -= 0.1f;
            todayAdd.color = new Color(255, 255, 255, fades);
            yield return new WaitForSeconds(0.05f);
        }
    }





    void Awake()
    {
        // The firstTime key marks an existing save; on a first run TodayBonus is skipped.
        if (ObscuredPrefs.HasKey("firstTime"))
        {
            Load();
            TodayBonus();
        }
        else
        {
            Save();
        }

        if (ObscuredPrefs.GetInt("firstTime") == 1)
        {
            tutTxt = "play";
        }
        else
        {
            tutTxt = "tut";
        }


        SoundCheck();

        // Sets Google Play Games as the Social provider before Start authenticates.
        GooglePlayGames.PlayGamesPlatform.Activate();
        iosMenu.gameObject.SetActive(false);
        andMenu.gameObject.SetActive(true);

    }


    void Start()
    {
        // The result is ignored; rank and record check authentication on each click instead.
        Social.localUser.Authenticate((bool success, string errorMessage) =>
        {
            if (success)
            {

            }
            else
            {

            }
        });


        noadPopup.gameObject.SetActive(false);

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction, out hit))
            {
                if (hit.collider != null)
                {
                    // Each check below is a separate if, so one hit can match both a tag and a
                    // name.
                    if (hit.collider.tag == "beat")
                    {
                        Jump();
                    }

                    if (hit.collider.name == "SHOP")
                    {
                        SceneManager.LoadScene("shop");
                    }

                    if (hit.collider.name == "star")
                    {
                        Application.OpenURL("market://details?id=com.teldatix.beatrandombox");
                    }

                    if (hit.collider.name == "noAD")
                    {
                        NoadPopOn();
                    }

                    if (hit.collider.name == "RestoreIAP")
                    {
                        purchaser.GetComponent<Purchaser>().RestorePurchases();
                    }



                    if (hit.collider.name == "rank")
                    {
                        if (Social.localUser.authenticated)
                            Social.ShowLeaderboardUI();
                    }

                    if (hit.collider.name == "record")
                    {
                        if (Social.localUser.authenticated)
                            Social.ShowAchievementsUI();
                    }

                    if (hit.collider.name == "box")
                    {
                        TodayBoxOn();
                    }

                    if (hit.collider.name == "sound")
                    {
                        // Flips between 1 and 0 and saves at once, so other scenes read the new
                        // value.
                        if(sound == 1)
                        {
                            sound = 0;
                        }
                        else
                        {
                            sound = 1;
                        }
                        SoundCheck();
                        ObscuredPrefs.SetInt("sound", sound);
                        ObscuredPrefs.Save();
                    }



                    if (hit.collider.name == "noadbuy")
                    {
                        // On success Purchaser answers with PurchaserResult.
                        purchaser.GetComponent<Purchaser>().BuyNonConsumable();
                    }
                    if (hit.collider.name == "close")
                    {
                        NoadPopOff();
                    }



                }
            }
        }
    }




    void SoundCheck()
    {
        // Any value other than 1 counts as off.
        if (sound == 1)
        {
            soundTxt.text = "^";
        }
        else
        {
            soundTxt.text = "]";
        }
    }






    //캐릭터선택
    void SelectChr(string chrName)
    {
        // Activates the matching mario child and the Acc child at the same index, so both parents
        // must list characters in the same order; nothing is deactivated here, and with no match
        // playerJump stays unset.
        for (int i = 0; i < mario.childCount; i++)
        {
            if (chrName == mario.transform.GetChild(i).name)
            {
                mario.transform.GetChild(i).gameObject.SetActive(true);
                playerJump = mario.transform.GetChild(i).gameObject;
                Acc.transform.GetChild(i).gameObject.SetActive(true);
            }
        }

    }



    void StageMain()
    {
        SceneManager.LoadScene(tutTxt);
    }

    //효과
    void Jump()
    {
        if (sound == 1) jumpSound.Play();
        player.GetComponent<Rigidbody>().AddForce(Vector3.up * 4, ForceMode.Impulse);
        // StageMain runs 0.85 s later, letting the jump play before the scene changes.
        Invoke("StageMain", 0.85f);
    }

    /// <summary>
    /// Sent by marioColCheck when the player object leaves its collider; swaps the character's pose
    /// children 0 and 1, and Down reverses it.
    /// </summary>
    void Up()
    {
        playerJump.transform.GetChild(0).gameObject.SetActive(false);
        playerJump.transform.GetChild(1).gameObject.SetActive(true);
    }

    void Down()
    {
        playerJump.transform.GetChild(0).gameObject.SetActive(true);
        playerJump.transform.GetChild(1).gameObject.SetActive(false);
    }

    
    //돈 카운터
    string CountMoney(long money)
    {
        // "n0" groups digits with no decimals, following the current culture.
        return string.Format("{0:n0}", money);
    }



    /// <summary>
    /// Purchaser sends this after a valid no-ads purchase; the flag is already saved there, so only
    /// the popup closes.
    /// </summary>
    void PurchaserResult()
    {
        NoadPopOff();
    }


    //noAd popup
    void NoadPopOn()
    {
        noadPopup.gameObject.SetActive(true);
        noadFade.SendMessage("StartFade");
    }
    void NoadPopOff()
    {
        // Stops the fade before hiding the popup.
        noadFade.SendMessage("StopFade");
        noadPopup.gameObject.SetActive(false);
    }

    void DebugTxt(string msg)
    {
        debug.text = msg;
    }


}
