/*
 * Runs a tap-to-bet money game: the saved balance is loaded in Awake, shown, and written back to
 * ObscuredPrefs after every change. Update raycasts each tap; tapping a box picks its level and
 * type, and tapping the beat target runs the bet for the current type. Each bet settles money at
 * once, then the LineEffect coroutine animates a line and calls the matching result method.
 * addMoneyHide later re-enables input and recomputes the grade and buttons. The draw, payout,
 * stake and sign fields pass from bet to result, and jumpOk blocks a new bet until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;

public class MoneyBoxController : MonoBehaviour {
    /// <summary>
    /// Achievement ids reported by StoreComboSave when the best combo reaches 5, 10 or 15; higher
    /// milestones also re-report the lower ones.
    /// </summary>
    private const string achievement_bump_bump_5 = "ACHIEVEMENT_COMBO_5_ID";
    private const string achievement_bump_bump_10 = "ACHIEVEMENT_COMBO_10_ID";
    private const string achievement_bump_bump_15 = "ACHIEVEMENT_COMBO_15_ID";
    /// <summary>
    /// Reported once, from GradeX, when the total count of G finishes reaches 1.
    /// </summary>
    private const string achievement_g = "ACHIEVEMENT_G_ID";
    /// <summary>
    /// Leaderboard ids used in GradeX: the first receives the lowest beat count of a finished run,
    /// the second the total G count.
    /// </summary>
    private const string leaderboard_bump_king = "LEADERBOARD_BEST_BEAT_ID";
    private const string leaderboard_g = "LEADERBOARD_G_ID";
    //OBJ
    public GameObject player;
    /// <summary>
    /// Hidden by RandomResult while a result shows and re-enabled by addMoneyHide.
    /// </summary>
    public GameObject boxPrice;
    /// <summary>
    /// Its children are the payout lines; BoxLine shows one by index and LineEffect animates the
    /// segments under child(k).child(1).
    /// </summary>
    public GameObject moneyLine;
    public GameObject box;
    /// <summary>
    /// Children 0 to 5 act as box buttons: each child's tag ("boxOn"/"boxOff") decides how Update
    /// treats a tap, and its first child's SpriteRenderer shows the enabled look.
    /// </summary>
    public GameObject boxBTN;
    /// <summary>
    /// Same child layout as boxBTN; these six all-in buttons are enabled only by AllinBoxOn and
    /// switched off one at a time by AllBtn.
    /// </summary>
    public GameObject allinBTN;
    /// <summary>
    /// Same child layout as boxBTN; BoxBTNSet enables these only while the balance is 500 or less,
    /// according to AdCount.
    /// </summary>
    public GameObject adBTN;
    /// <summary>
    /// Children are coin rigidbodies; CoinPopSet launches the first coinNum of them, so it needs at
    /// least 25 children, the largest count passed to it.
    /// </summary>
    public GameObject coinBox;
    /// <summary>
    /// Children are grade labels, one highlighted by GradeLineSet.
    /// </summary>
    public GameObject gradeLine;
    public GameObject goal;
    public GameObject adbox;
    /// <summary>
    /// Marker moved onto the tapped box by Update and put back at its starting position by TYPE0.
    /// </summary>
    public GameObject boxLine;
    public GameObject noadPopup;
    public GameObject noadFade;
    public GameObject HeaderBackground;
    public GameObject boneBox;
    public GameObject noadDron;
    //text
    public TextMesh adCount;
    public TextMesh myMoney;
    public TextMesh gradeTxt;
    public TextMesh addMoney;
    public TextMesh maxMoney;
    public TextMesh minMoney;
    public TextMesh boxPriceTxt;
    public TextMesh comboTxt;
    public TextMesh adTxt;
    public TextMesh beatTxt;
    public TextMesh beatTxtSh;
    public TextMesh goldCoinTxt;
    public TextMesh gCountTxt;
    public TextMesh maxComboTxt;
    public TextMesh beatCountTxt;
    public TextMesh adTotalCountTxt;
    public TextMesh comboWord;
    public TextMesh minBeat;
    public TextMesh bcTxt;
    public TextMesh randomMoneyTxt;
    public TextMesh shraeTxt;
    /// <summary>
    /// Children are characters matched by name in SelectChr; Acc children are paired with them by
    /// the same index.
    /// </summary>
    public Transform mario;
    /// <summary>
    /// Background layers; SelectBg keeps the first bgNum+1 active.
    /// </summary>
    public Transform moneyBg;

    public ParticleSystem party1;
    public ParticleSystem party2;
    public ParticleSystem party3;

    public AudioSource partySound;
    public AudioSource jumpSound;
    public AudioSource click;

    public Transform Acc;

    public GameObject UnityAD;

    public GameObject purchaser;
    //NUM
    public string grade = "F";
    public string boxName = "LV0";
    /// <summary>
    /// Stake of the selected box: a grade multiple for LV1 to LV5, the whole balance for LV6 to
    /// LV11, a fixed amount for LV13 to LV16, and 0 for LV0.
    /// </summary>
    public long boxPriceInt = 50;
    /// <summary>
    /// Grade multiplier: 1 below F, then 10, 100 and so on up to 100,000,000 at G; box button
    /// thresholds and LV1 to LV5 prices scale with it.
    /// </summary>
    public long gradeMoney = 1;

    private GameObject playerJump;
    /// <summary>
    /// Payout of the last percentage draw, randomInt percent of maxMoneyInt; computed by RandomBtn
    /// or ADBtn and read again by the result methods.
    /// </summary>
    public long randomMoeny;

    /// <summary>
    /// Sign shown before a result; a value of "-" also tells addMoneyHide to fall back to the free
    /// LV0 box.
    /// </summary>
    private ObscuredString plus = "+";

    private AudioSource CoinAudio;
    // bool
    bool jumpOk;
    /// <summary>
    /// boxLinePos is reused to move the marker; boxLineRe keeps the marker's starting position for
    /// TYPE0.
    /// </summary>
    private Vector3 boxLinePos = new Vector3(0, 0, 0);
    private Vector3 boxLineRe = new Vector3(0,0,0);
    //int
    private ObscuredInt randomInt;
    private ObscuredLong myMoneyInt;
    private ObscuredLong addMoneyInt;
    private ObscuredLong maxMoneyInt;
    /// <summary>
    /// Consecutive winning draws above 50 in RandomBtn; it multiplies the profit and resets to 0 on
    /// a draw of 50 or less.
    /// </summary>
    private ObscuredInt comboCount;
    /// <summary>
    /// Spendable count raised by each delivered ad reward or LV12 win; LV13 to LV16 need 1, 3, 6
    /// and 9 of it and ADResult subtracts that much.
    /// </summary>
    private ObscuredInt AdCount;
    /// <summary>
    /// Counts rewarded ads; once it reaches 3, ADResult uses the countdown instead and sets it to
    /// -1, so the cycle restarts after that reward.
    /// </summary>
    private ObscuredInt adReset;

    private ObscuredLong gradeMoneyBefore;

    /// <summary>
    /// allLock and allOnce must both be true for AllinBoxOn to enable anything; a grade up sets
    /// both, a grade down clears allLock, and any all-in bet clears allOnce.
    /// </summary>
    private ObscuredBool allLock;
    private ObscuredBool allOnce;
    /// <summary>
    /// False until the first GradeSet call, so the grade found at load is shown without a GRADE UP
    /// or DOWN message.
    /// </summary>
    private ObscuredBool gradeReset;
    /// <summary>
    /// Cleared when the no-ad popup is closed, which keeps the drone hidden for the rest of the
    /// scene.
    /// </summary>
    private bool dronOk = true;
    //SAVE

    private int boxType;
    private float randomX;
    private float randomY;
    private float randomZ;
    /// <summary>
    /// True only when the last chosen box was tagged "boxOn", so a disabled box can be shown but
    /// not bet on.
    /// </summary>
    private bool beatOk;
    private ObscuredInt goldCoin;
    private ObscuredInt maxCombo;
    private ObscuredInt beatCount;
    private ObscuredInt adTotalCount;
    private ObscuredInt minBeatCount;
    private ObscuredInt gCount;
    private int sound;
    private ObscuredString chrName;
    /// <summary>
    /// The balance is a long, so it is saved as its decimal string and parsed back in Load.
    /// </summary>
    ObscuredString myMoneySav;
    /// <summary>
    /// Order matters: the marker position is captured before anything moves it, Load fills chrName
    /// and the balance before SelectChr and GradeSet use them, and GradeSet sets gradeMoney before
    /// BoxBTNSet compares against it.
    /// </summary>
    void Awake() {
        jumpOk = true;
        beatOk = true;
        allLock = false;
        allOnce = true;
        goal.gameObject.SetActive(false);
        noadPopup.gameObject.SetActive(false);
        comboCount = 0;
        AdCount = 0;
        adReset = 0;
        gradeMoney = 1;
        gradeReset = false;
        CoinAudio = GetComponent<AudioSource>();
        //LOAD
        boxLinePos = boxLine.transform.position;
        boxLineRe = boxLine.transform.position;
        Load();
        //SELECT
        SelectChr(chrName);
        //SET
        MyMoneySet();
        myMoney.text = CountMoney(myMoneyInt);
        GradeSet();
        TYPE0();
        BoxBTNSet();
        AllinBoxOff();
        BeatCount();
        shraeTxt.text = "`";
    }
    /// <summary>
    /// Reads every saved counter; the stored balance text must parse as a long, otherwise
    /// long.Parse throws and the rest of Awake does not run.
    /// </summary>
    void Load() {
        goldCoin = ObscuredPrefs.GetInt("goldCoin"); //골드
        sound = ObscuredPrefs.GetInt("sound");// 사운드
        maxCombo = ObscuredPrefs.GetInt("maxCombo"); // 최고킬카운트
        beatCount = ObscuredPrefs.GetInt("beatCount"); // 킬카운트
        minBeatCount = ObscuredPrefs.GetInt("minBeatCount"); // 최소킬카운트
        adTotalCount = ObscuredPrefs.GetInt("adTotalCount");
        gCount = ObscuredPrefs.GetInt("gCount");// 총 G
        chrName = ObscuredPrefs.GetString("chrName");//캐릭명
        myMoneySav = ObscuredPrefs.GetString("myMoneySav");
        myMoneyInt = long.Parse(myMoneySav);
        goldCoinTxt.text = goldCoin.ToString();
    }
    /// <summary>
    /// Countdown used in place of a rewarded ad: shows 15 down to 0 once per second, about 16
    /// seconds, then grants the same reward as UadSucce.
    /// </summary>
    IEnumerator AdStartIE() {
        adbox.SetActive(true);
        int adNo = 15;
        while (adNo >= 0) {
            adCount.text = adNo.ToString();
            adNo--;
            yield return new WaitForSeconds(1.0f);
        }
        AdCount++;
        adReset++;
        ADSet();
        // After 0.5 s addMoneyHide clears the LV12 result text and re-enables jumping.
        Invoke("addMoneyHide", 0.5f);
        adbox.SetActive(false);
    }
    /// <summary>
    /// Only asks the helper to show a rewarded ad; the reward is granted in UadSucce.
    /// </summary>
    void UadStart() {
       UnityAD.GetComponent<UnityAdsHelper>().ShowRewardedAd();

    }
    /// <summary>
    /// Gives the ad reward: one more AdCount, one more toward the adReset cycle, the ad count
    /// shown, and the ad buttons recomputed.
    /// </summary>
    public void UadSucce() {
        Invoke("addMoneyHide", 0.3f);

        AdCount++;
        adReset++;
        ADSet();
        BoxBTNSet();
    }

    public void AdStart() {
        StartCoroutine(AdStartIE());
    }
    /// <summary>
    /// bgNum is raised by one so children 0 through bgNum stay on; for example grade D passes 2 and
    /// children 0, 1 and 2 are active.
    /// </summary>
    void SelectBg(int bgNum) {
        int moneyBgSize = moneyBg.childCount;
        bgNum++;
        for (int i = 0; i < moneyBgSize; i++) {
            moneyBg.transform.GetChild(i).gameObject.SetActive(false);
            if (i < bgNum) {
                moneyBg.transform.GetChild(i).gameObject.SetActive(true);
            }

        }
    }
    // chr select
    void SelectChr(string chrName) {
        for (int i = 0; i < mario.childCount; i++) {
            if (chrName == mario.transform.GetChild(i).name) {
                mario.transform.GetChild(i).gameObject.SetActive(true);
                playerJump = mario.transform.GetChild(i).gameObject;
                Acc.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    //머니 저장
    void MyMoneySet() {
        myMoneySav = myMoneyInt.ToString();
        ObscuredPrefs.SetString("myMoneySav", myMoneySav);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// The maximum payout is twice the stake; for example LV1 at grade F costs 10 × 50 = 500 and
    /// can return up to 1,000.
    /// </summary>
    void MaxMoney() {
        maxMoneyInt = boxPriceInt * 2;
        maxMoney.text = CountMoney(maxMoneyInt);
        minMoney.text = "0";
    }
    /// <summary>
    /// Saves beatCount on every call, so the shown and stored counts stay equal.
    /// </summary>
    void BeatCount() {
        bcTxt.text = "BEAT " + beatCount;
        ObscuredPrefs.SetInt("beatCount", beatCount);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Builds the result line, for example plus "+", addMoneyInt 1200 and combo 3 give "+1,200 x3";
    /// the multiplier is added only from a combo of 2.
    /// </summary>
    void AddMoneySet() {
        string a = plus.ToString() + CountMoney(addMoneyInt);
        if (comboCount > 1) {
            a += " x" + comboCount;
        }
        addMoney.text = a;
    }
    /// <summary>
    /// Counts of 0 or 1 clear the word; every count above 14 gets the same longest word.
    /// </summary>
    void ComboWordSet() {
        switch (comboCount) {
            case 2:
                comboWord.text = "GOOD !!";
                break;
            case 3:
                comboWord.text = "COOL !!";
                break;
            case 4:
                comboWord.text = "GREAT !!";
                break;
            case 5:
                comboWord.text = "PERFECT !!";
                break;
            case 6:
                comboWord.text = "CRAZY !!";
                break;
            case 7:
                comboWord.text = "LUCKY !!";
                break;
            case 8:
                comboWord.text = "AWESOME !!";
                break;
            case 9:
                comboWord.text = "AMAZING !!";
                break;
            case 10:
                comboWord.text = "GAZUA !!";
                break;
            case 11:
                comboWord.text = "GAZUAA !!";
                break;
            case 12:
                comboWord.text = "GAZUAAA !!";
                break;
            case 13:
                comboWord.text = "GAZUAAAA !!";
                break;
            case 14:
                comboWord.text = "GAZUAAAAA !!";
                break;
            default:
                comboWord.text = string.Empty;
                break;
        }
        if (comboCount > 14) {
            comboWord.text = "GAZUAAAAAA !!";
        }
    }
    /// <summary>
    /// Shows the combo in place of the ad count and stores a new record; achievements are reported
    /// only when the new record equals 5, 10 or 15.
    /// </summary>
    void ComboSet() {
        adTxt.gameObject.SetActive(false);
        comboTxt.gameObject.SetActive(true);
        if (comboCount > maxCombo) {
            maxCombo = comboCount;

            ObscuredPrefs.SetInt("maxCombo", maxCombo);
            ObscuredPrefs.Save();
            if (maxCombo < 16) {
                switch (maxCombo) {
                    case 5:
                        StoreComboSave();
                        break;
                    case 10:
                        StoreComboSave();
                        break;
                    case 15:
                        StoreComboSave();
                        break;
                }
            }
        }
        
        comboTxt.text = "COMBO  " + comboCount;
    }

    /// <summary>
    /// Reports the milestone just reached together with the lower ones; if the player is not signed
    /// in, it signs in first and reports only on success, reading maxCombo when the callback runs.
    /// </summary>
    void StoreComboSave() {
        PlayGamesPlatform.Activate();
        if (Social.localUser.authenticated) {
            switch (maxCombo) {
                case 5:
                    Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);
                    break;
                case 10:
                    Social.ReportProgress(achievement_bump_bump_10, 100.0f, null);
                    Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);
                    break;
                case 15:
                    Social.ReportProgress(achievement_bump_bump_15, 100.0f, null);
                    Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);
                    Social.ReportProgress(achievement_bump_bump_10, 100.0f, null);
                    break;

            }
        }
        else {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    switch (maxCombo) {
                        case 5:
                            Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);

                            break;
                        case 10:
                            Social.ReportProgress(achievement_bump_bump_10, 100.0f, null);
                            Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);
                            break;
                        case 15:
                            Social.ReportProgress(achievement_bump_bump_15, 100.0f, null);
                            Social.ReportProgress(achievement_bump_bump_5, 100.0f, null);
                            Social.ReportProgress(achievement_bump_bump_10, 100.0f, null);
                            break;
                    }
                }
            });
        }
    }
    /// <summary>
    /// Shows the ad count in the slot the combo text uses, hiding the combo.
    /// </summary>
    void ADSet() {
        adTxt.gameObject.SetActive(true);
        comboTxt.gameObject.SetActive(false);
        adTxt.text = AdCount.ToString();
    }
    /// <summary>
    /// Box buttons 1 to 5 switch on at 50, 100, 200, 300 and 400 times gradeMoney, the prices TYPE1
    /// charges, so only affordable boxes are enabled; for example at gradeMoney 10 a balance of
    /// 2,500 enables buttons 1 to 3. Child 0 is not changed here.
    /// </summary>
    void BoxBTNSet() {
        if (myMoneyInt >= (gradeMoney * 50)) {
            boxBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boxBTN.transform.GetChild(1).gameObject.tag = "boxOn";
        }
        else {
            boxBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            boxBTN.transform.GetChild(1).gameObject.tag = "boxOff";
        }
        if (myMoneyInt >= (gradeMoney * 100)) {
            boxBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boxBTN.transform.GetChild(2).gameObject.tag = "boxOn";
        }
        else {
            boxBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            boxBTN.transform.GetChild(2).gameObject.tag = "boxOff";
        }
        if (myMoneyInt >= (gradeMoney * 200)) {
            boxBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boxBTN.transform.GetChild(3).gameObject.tag = "boxOn";
        }
        else {
            boxBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            boxBTN.transform.GetChild(3).gameObject.tag = "boxOff";
        }
        if (myMoneyInt >= (gradeMoney * 300)) {
            boxBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boxBTN.transform.GetChild(4).gameObject.tag = "boxOn";
        }
        else {
            boxBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            boxBTN.transform.GetChild(4).gameObject.tag = "boxOff";
        }
        if (myMoneyInt >= (gradeMoney * 400)) {
            boxBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boxBTN.transform.GetChild(5).gameObject.tag = "boxOn";
        }
        else {
            boxBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            boxBTN.transform.GetChild(5).gameObject.tag = "boxOff";
        }
        //500원 이하라면 광고버튼 보이기
       
        if (myMoneyInt <= 500) {
            //랜덤버튼
            adBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
            adBTN.transform.GetChild(0).gameObject.tag = "boxOn";
            //ALL in 활성화
            if (AdCount >= 1) {
                adBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                adBTN.transform.GetChild(1).gameObject.tag = "boxOn";
                adBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                adBTN.transform.GetChild(5).gameObject.tag = "boxOn";
            }
            else
            {
                adBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(1).gameObject.tag = "boxOff";
                adBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(5).gameObject.tag = "boxOff";
            }

            if (AdCount >= 3) {
                adBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                adBTN.transform.GetChild(2).gameObject.tag = "boxOn";
            }
            else
            {
                adBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(2).gameObject.tag = "boxOff";
            }
            if (AdCount >= 6) {
                adBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                adBTN.transform.GetChild(3).gameObject.tag = "boxOn";
            }
            else
            {
                adBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(3).gameObject.tag = "boxOff";
            }
            if (AdCount >= 9) {
                adBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                adBTN.transform.GetChild(4).gameObject.tag = "boxOn";
                adBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(0).gameObject.tag = "boxOff";
            }
            else
            {
                adBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(4).gameObject.tag = "boxOff";
            }
        }
        else
        {
            adBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(0).gameObject.tag = "boxOff";
            adBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(1).gameObject.tag = "boxOff";
            adBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(2).gameObject.tag = "boxOff";
            adBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(3).gameObject.tag = "boxOff";
            adBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(4).gameObject.tag = "boxOff";
            adBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            adBTN.transform.GetChild(5).gameObject.tag = "boxOff";
        }
        

            // At grade G all eighteen buttons (children 0 to 5 of each group) are turned off,
            // overriding everything set above.
            if (grade == "G") {
            for (int i = 0; i < 6; i++) {
                allinBTN.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                allinBTN.transform.GetChild(i).gameObject.tag = "boxOff";
                boxBTN.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                boxBTN.transform.GetChild(i).gameObject.tag = "boxOff";
                adBTN.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                adBTN.transform.GetChild(i).gameObject.tag = "boxOff";
            }
        }
    }
    /// <summary>
    /// Disables all six all-in buttons; called in Awake and on a grade down.
    /// </summary>
    void AllinBoxOff() {
        allinBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(0).gameObject.tag = "boxOff";
        allinBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(1).gameObject.tag = "boxOff";
        allinBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(2).gameObject.tag = "boxOff";
        allinBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(3).gameObject.tag = "boxOff";
        allinBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(4).gameObject.tag = "boxOff";
        allinBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        allinBTN.transform.GetChild(5).gameObject.tag = "boxOff";

    }
    /// <summary>
    /// Enabled only right after a grade up, with one button per balance threshold from above 999 to
    /// above 99,999,999; for example a balance of 150,000 enables children 0, 1 and 2.
    /// </summary>
    void AllinBoxOn() {
        if (allLock && allOnce) {
            if (myMoneyInt > 999) {
                allinBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(0).gameObject.tag = "boxOn";
            }
            if (myMoneyInt > 9999) {
                allinBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(1).gameObject.tag = "boxOn";
            }
            if (myMoneyInt > 99999) {
                allinBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(2).gameObject.tag = "boxOn";
            }
            if (myMoneyInt > 999999) {
                allinBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(3).gameObject.tag = "boxOn";
            }
            if (myMoneyInt > 9999999) {
                allinBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(4).gameObject.tag = "boxOn";
            }
            if (myMoneyInt > 99999999) {
                allinBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                allinBTN.transform.GetChild(5).gameObject.tag = "boxOn";
            }
        }
    }
    /// <summary>
    /// Grade is set by the balance's size: below 1,000 no grade and multiplier 1; 1,000 to 9,999 is
    /// F with 10; each further power of ten is the next grade, up to G above 9,999,999,999 with
    /// 100,000,000. For example 250,000 gives D, gradeMoney 1,000 and bgNum 2.
    /// </summary>
    void GradeSet() {
        int bgNum = 0;
        // The old multiplier is kept only after the first call, so the comparison below can find a
        // grade change.
        if (gradeReset) {
            gradeMoneyBefore = gradeMoney;
        }
        else {
            gradeMoneyBefore = 0;
        }
        
        if (myMoneyInt < 1000) {
            grade = string.Empty;
            gradeMoney = 1;
            GradeLineSet(10);
            HeaderBackground.gameObject.SetActive(true);
            // The no-ad drone appears only at 500 or less, without a saved "noAdUser" key, and if
            // the popup has not been closed in this scene.
            if (myMoneyInt > 500) {
                noadDron.gameObject.SetActive(false);
            }
            else if (ObscuredPrefs.HasKey("noAdUser") || dronOk == false) {
                noadDron.gameObject.SetActive(false);
            }
            else {
                noadDron.gameObject.SetActive(true);
            }
        }
        else if (myMoneyInt > 999) {
            HeaderBackground.gameObject.SetActive(false);
            noadDron.gameObject.SetActive(false);
            grade = "F";
            gradeMoney = 10;
            GradeLineSet(0);
            if (myMoneyInt > 9999) {
                grade = "E";
                gradeMoney = 100;
                GradeLineSet(1);
                bgNum = 1;
                if (myMoneyInt > 99999) {
                    grade = "D";
                    gradeMoney = 1000;
                    GradeLineSet(2);
                    bgNum = 2;
                    if (myMoneyInt > 999999) {
                        grade = "C";
                        gradeMoney = 10000;
                        GradeLineSet(3);
                        bgNum = 3;
                        if (myMoneyInt > 9999999) {
                            grade = "B";
                            gradeMoney = 100000;
                            GradeLineSet(4);
                            bgNum = 4;
                            if (myMoneyInt > 99999999) {
                                grade = "A";
                                gradeMoney = 1000000;
                                GradeLineSet(5);
                                bgNum = 5;
                                if (myMoneyInt > 999999999) {
                                    grade = "S";
                                    gradeMoney = 10000000;
                                    GradeLineSet(6);
                                    bgNum = 6;
                                    if (myMoneyInt > 9999999999) {
                                        grade = "G";
                                        gradeMoney = 100000000;
                                        GradeLineSet(7);
                                        bgNum = 7;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // A grade change is found by comparing multipliers, since each grade has its own.
        if (gradeReset) {
            if (gradeMoneyBefore > gradeMoney) {
                addMoney.text = "GRADE DOWN!!";
                allLock = false;
                gradeTxt.text = grade;
                // Falling below 1,000 sends "DropBone" to boneBox.
                if (grade == string.Empty)
                    boneBox.SendMessage("DropBone");
                AllinBoxOff();
            }
            else if (gradeMoneyBefore < gradeMoney
                ) {
                // A rise below G celebrates, enables the all-in buttons and resets to the free
                // box; reaching G locks jumping and calls GradeX after 1.5 s.
                if (grade != "G") {
                    addMoney.text = "GRADE UP!!";
                    PartyTime();
                    allLock = true;
                    allOnce = true;
                    gradeTxt.text = grade;
                    AllinBoxOn();
                    TYPE0();

                }
                else {
                    addMoney.text = "GRADE UP!!";
                    gradeTxt.text = grade;
                    jumpOk = false;
                    Invoke("GradeX", 1.5f);

                }
            }
        }
        else {
            gradeTxt.text = grade;
            gradeReset = true;
        }

        SelectBg(bgNum);

    }

    /// <summary>
    /// Ends a run: hides the box and lines, counts one more G, updates the best (lowest) beat
    /// count, reports scores, shows the run's statistics, awards one gold coin, then resets beats,
    /// ad total and the balance to 500 and saves. jumpOk stays false here.
    /// </summary>
    void GradeX(){
        box.gameObject.SetActive(false);
        moneyLine.gameObject.SetActive(false);
        gradeTxt.text = string.Empty;
        gCount++;
        addMoney.text = string.Empty;
        boxType = 0;
        boxPriceTxt.text = string.Empty;
        comboTxt.text = string.Empty;
        PartyTime();
        goal.gameObject.SetActive(true);
        // A second burst of particles 1.5 s after the first.
        Invoke("PartyTime", 1.5f);

        PlayGamesPlatform.Activate();
        // The beat leaderboard gets a score only when this run needed fewer beats than the stored
        // record.
        if (minBeatCount > beatCount) {
            minBeatCount = beatCount;
            ObscuredPrefs.SetInt("minBeatCount", minBeatCount);
            if (Social.localUser.authenticated) {
                Social.ReportScore(minBeatCount, leaderboard_bump_king, (bool success) => {	});
            }
            else {
                Social.localUser.Authenticate((bool success) => {
                    if (success) {
                        Social.ReportScore(minBeatCount, leaderboard_bump_king, (bool result) => { });
                    }
                });
            }
        }

        if (Social.localUser.authenticated) {
            Social.ReportScore(gCount, leaderboard_g, (bool success) => {	});

            // The G achievement is reported only for the first G finish; the leaderboard gets the
            // total each time.
            if(gCount==1)             
            Social.ReportProgress(achievement_g, 100.0f, null);
        }
        else {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Social.ReportScore(gCount, leaderboard_g, (bool result) => { });
                    if(gCount==1)
                    Social.ReportProgress(achievement_g, 100.0f, null);
                }
            });    
        }
            gCountTxt.text = "TOTAL G : " + gCount;
        beatCountTxt.text = "BEAT : " + beatCount;
        adTotalCountTxt.text = "} : " + adTotalCount;
        maxComboTxt.text = "MAX COMBO : " + maxCombo;
        minBeat.text ="BEST BEAT : "+ minBeatCount;
        
        goldCoin++;
        ObscuredPrefs.SetInt("goldCoin", goldCoin);
        goldCoinTxt.text = goldCoin.ToString();

        //초기화
        beatCount = 0;
        adTotalCount = 0;
        ObscuredPrefs.SetInt("beatCount", beatCount);
        ObscuredPrefs.SetInt("gCount", gCount);
        ObscuredPrefs.SetInt("adTotalCount", adTotalCount);
        
        myMoneyInt = 500;
        myMoneySav = myMoneyInt.ToString();
        ObscuredPrefs.SetString("myMoneySav", myMoneySav);
        ObscuredPrefs.Save();
    }
    void RequestStoreReview() {
      
    }
    /// <summary>
    /// Shows index gi at full alpha and every other label at half; GradeSet passes 10 below grade
    /// F, so if there are 10 or fewer labels all of them are dimmed.
    /// </summary>
    void GradeLineSet(int gi) {
        int lineSize = gradeLine.transform.childCount;
        for (int i = 0; i < lineSize; i++) {
            Transform gradeChild = gradeLine.transform.GetChild(i);

            if (i == gi) {
                gradeChild.gameObject.GetComponent<TextMesh>().color = new Vector4(1, 1, 1, 1);
            }
            else {
                gradeChild.gameObject.GetComponent<TextMesh>().color = new Vector4(1, 1, 1, 0.5f);
            }
        }
    }
    /// <summary>
    /// Handles one tap per frame with a 3D raycast from the main camera; the tag or name of the hit
    /// collider chooses the action. Scene names and the no-ad drone, buy and close actions are
    /// matched by collider name.
    /// </summary>
    void Update(){
        if(Input.GetMouseButtonDown(0)){
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
                if (hit.collider != null) {
                     if(hit.collider.tag == "beat"){
                        
                    Beat();
                    }
                    // The tapped name selects the box even when it is disabled, but beatOk then
                    // blocks betting; the marker moves to the tapped box even while jumpOk is
                    // false.
                    if(hit.collider.tag == "boxOn"){
                        if (sound == 1) {
                            click.Play();
                        }
                        if (jumpOk) {
                            addMoneyHide();
                            BoxLVCheck(hit.collider.name);
                            beatOk = true;
                        }
                        boxLinePos.x = hit.collider.transform.position.x;
                        boxLinePos.y = hit.collider.transform.position.y;
                        boxLine.transform.position = boxLinePos;
                    }
                    if (hit.collider.tag == "boxOff") {
                        if(sound==1){
                            click.Play();
                        }
                        if (jumpOk) {
                            addMoneyHide();
                            BoxLVCheck(hit.collider.name);
                            beatOk = false;
                        }
                        boxLinePos.x = hit.collider.transform.position.x;
                        boxLinePos.y = hit.collider.transform.position.y;
                        boxLine.transform.position = boxLinePos;
                    }
                    if (hit.collider.name == "SHOP") {               
                        SceneManager.LoadScene("main");
                     } 
                    if (hit.collider.name == "shop") {
                        SceneManager.LoadScene("shop");
                    }
                    if (hit.collider.name == "home") {
                        SceneManager.LoadScene("main");
                    }
                    if (hit.collider.name == "noadDron") {
                        NoadPopOn();
                    }
                    if (hit.collider.name == "noadbuy") {
                        // Starts the purchase through the Purchaser component on the purchaser
                        // object.
                        purchaser.GetComponent<Purchaser>().BuyNonConsumable();
                    }
                    if (hit.collider.name == "close") {
                        NoadPopOff();
                    }
                }
            }
        }
        // The beat label is brighter and slightly higher while a beat would be accepted.
        if (jumpOk && beatOk) {
            beatTxt.color = new Vector4(1, 1, 1, 1);
            beatTxt.gameObject.transform.position = new Vector3(0f, -3.33f, 0f);
        }
        else {
            beatTxt.color =new Vector4(1, 1, 1, 0.7f);
            beatTxt.gameObject.transform.position = new Vector3(0f, -3.38f, 0f);
        }


        // On Android the Escape (back) key quits the app.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKey(KeyCode.Escape)) {
                Application.Quit();
                return;
            }
        }
    }
    /// <summary>
    /// Maps box names to types: LV0 is free, LV1 to LV5 TYPE1, LV6 to LV11 TYPE2, LV12 to LV17
    /// TYPE3. BoxSet runs first so the shown box matches; an unknown name shows no box and keeps
    /// the previous type and price.
    /// </summary>
    void BoxLVCheck(string boxLV){
         boxName = boxLV;
         BoxSet();
         if(boxName == "LV0" ){
             TYPE0();
         }else if(boxName == "LV1"){
             TYPE1(1);
         }else if(boxName == "LV2"){
             TYPE1(2);
         }else if(boxName == "LV3"){
             TYPE1(3);
         }else if(boxName == "LV4"){
             TYPE1(4);
         }else if(boxName == "LV5"){
             TYPE1(5);
         }else if(boxName=="LV6"){
             TYPE2(6);
         }else if(boxName == "LV7"){
             TYPE2(7);
         }else if(boxName == "LV8"){
             TYPE2(8);
         }else if(boxName == "LV9"){
             TYPE2(9);
         }else if(boxName == "LV10"){
             TYPE2(10);
         }else if(boxName == "LV11"){
            TYPE2(11);
         }else if(boxName == "LV12"){
             TYPE3(12);
         }else if(boxName =="LV13"){
             TYPE3(13);
         }else if(boxName == "LV14"){
             TYPE3(14);
         }else if(boxName == "LV15"){
             TYPE3(15);
         }else if(boxName == "LV16"){
             TYPE3(16);
         }else if(boxName == "LV17"){
             TYPE3(17);
         }
    }

    // 박스를 눌러서 각 타입별 설정
    void BoxSet(){
        int boxSize = box.transform.childCount;
        for(int i=0; i <boxSize; i ++){
            Transform child = box.transform.GetChild(i);
            if(child.name == boxName){
                child.gameObject.SetActive(true);
            }else{
                child.gameObject.SetActive(false);
            }
        }
    }
    void TYPE0(){
        ComboSet();
        boxType = 0;
        boxName = "LV0";
        boxPriceInt = 0;
        addMoneyInt = 1;
        boxPriceTxt.text = string.Empty;
        boxLine.transform.position = boxLineRe;
        BoxLine(0);
        BoxSet();

    }
    /// <summary>
    /// Price scales with the grade, for example LV3 at grade E costs 100 × 200 = 20,000; MaxMoney
    /// must come after the price, since it doubles boxPriceInt. A value outside 1 to 5 keeps the
    /// previous name and price.
    /// </summary>
    void TYPE1(int i){
        ComboSet();
        boxType = 1;
        if(i == 1){
            boxName = "LV1";
            boxPriceInt = gradeMoney*50;
        }else if(i == 2){
            boxName = "LV2";
            boxPriceInt = gradeMoney*100;
        }else if(i == 3){
            boxName = "LV3";
            boxPriceInt =  gradeMoney*200;
        }else if(i == 4){
            boxName = "LV4";
            boxPriceInt = gradeMoney*300;
        }else if(i == 5){
            boxName = "LV5";
            boxPriceInt = gradeMoney*400;
        }
        
        MaxMoney();
        boxPriceTxt.text = CountMoney(boxPriceInt);
        BoxLine(1);
    }
    void TYPE2(int i){
       ComboSet();
        boxType = 2;
        if(i ==6){
            boxName = "LV6";
            boxPriceInt = myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt) + " x?";
            BoxLine(2);
        }else if(i ==7){
            boxName = "LV7";
            boxPriceInt= myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt) + " x?";
            BoxLine(3);
        }else if(i == 8){
            boxName = "LV8";
             boxPriceInt= myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt) + " x?";
            BoxLine(4);
        }else if(i == 9){
            boxName = "LV9";
             boxPriceInt= myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt)+ " x?";
            BoxLine(5);
        }else if(i == 10){
            boxName = "LV10";
             boxPriceInt= myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt)+ " x?";
            BoxLine(6);
        }else if(i == 11){
            boxName = "LV11";
             boxPriceInt= myMoneyInt;
            addMoney.text = CountMoney(boxPriceInt) + " x?";
            BoxLine(7);
        }
        boxPriceTxt.text = CountMoney(boxPriceInt);
    }
    void TYPE3(int i) {
        ADSet();
        boxType = 3;
        if (i == 12) {
            boxName = "LV12";
            boxPriceTxt.text = string.Empty;
            BoxLine(8);
        }
        else if (i == 13) {
            boxName = "LV13";
            boxPriceInt = 5000;
            boxPriceTxt.text = "} 1";
            MaxMoney();
            BoxLine(1);
        }
        else if (i == 14) {
            boxName = "LV14";
            boxPriceInt = 50000;
            boxPriceTxt.text = "} 3";
            MaxMoney();
            BoxLine(1);
        }
        else if (i == 15) {
            boxName = "LV15";
            boxPriceInt = 500000;
            boxPriceTxt.text = "} 6";
            MaxMoney();
            BoxLine(1);
        }
        else if(i==16) {
            boxName = "LV16";
            boxPriceInt = 5000000;
            boxPriceTxt.text = "} 9";
            MaxMoney();
            BoxLine(1);
        }else if(i==17){
            boxName = "LV17";
            boxPriceTxt.text = "} 1";
            BoxLine(9);
        }
    }
    void BoxLine(int lineNum) {
        int lineSize = moneyLine.transform.childCount;
        for (int i = 0; i < lineSize; i++) {
            Transform lineChild = moneyLine.transform.GetChild(i);
            if (i == lineNum) {
                lineChild.gameObject.SetActive(true);
            }
            else {
                lineChild.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// A beat counts only when jumping is allowed and the chosen box is enabled; it always adds one
    /// to beatCount before the type-specific bet runs.
    /// </summary>
    void Beat() {
        if (jumpOk && beatOk) {
            Jump();
            if (sound == 1) {
                jumpSound.Play();
            }
            beatCount++;
            BeatCount();
            if (boxType == 1) {
                RandomBtn();
            }
            else if (boxType == 2) {
                AllBtn();
            }
            else if (boxType ==3) {
                ADBtn();
            }
            else if(boxType ==0){
                NormalBtn();
            }
        }
    }
    /// <summary>
    /// A fixed upward impulse of 8 on the player's rigidbody.
    /// </summary>
    void Jump(){
        player.GetComponent<Rigidbody>().AddForce(Vector3.up*8,ForceMode.Impulse);
    }
    /// <summary>
    /// Up and Down swap which of the character's first two children is visible.
    /// </summary>
    void Up(){
        playerJump.transform.GetChild(0).gameObject.SetActive(false);
        playerJump.transform.GetChild(1).gameObject.SetActive(true);
    }
    void Down(){
        playerJump.transform.GetChild(0).gameObject.SetActive(true);
        playerJump.transform.GetChild(1).gameObject.SetActive(false);
    }
    /// <summary>
    /// Free box: +1 per beat, no line animation; addMoneyHide re-enables jumping 0.2 s later.
    /// </summary>
    void NormalBtn(){
        jumpOk = false;
        myMoneyInt += 1;
        addMoney.text = "+1";
        myMoney.text = CountMoney(myMoneyInt);
        MyMoneySet();
        Invoke("addMoneyHide",0.2f);
        
    }
    void ADBtn() {
        jumpOk = false;
        if (boxName == "LV12") {
             // Integer Range excludes the upper bound, so this is 0 or 1.
             randomInt = UnityEngine.Random.Range(0, 2);
            int lineRan = 0;
            if (randomInt > 0) {
                lineRan = 10;
            }
            else {
                lineRan = 0;
            }
         
            StartCoroutine(LineEffect(lineRan));
        }
        else if (boxName == "LV17") {
            beatCount = 0;
            adTotalCount = 0;
            ObscuredPrefs.SetInt("beatCount", beatCount);
            ObscuredPrefs.SetInt("adTotalCount", adTotalCount);

            myMoneyInt = 500;
            myMoneySav = myMoneyInt.ToString();
            ObscuredPrefs.SetString("myMoneySav", myMoneySav);
            ObscuredPrefs.Save();
            SceneManager.LoadScene("play");
        }
        else
        {
             randomInt = UnityEngine.Random.Range(0, 101);
            randomMoeny = (randomInt * maxMoneyInt) / 100;

            int lineRan = 0;
            // Same draw-to-line buckets as RandomBtn.
            if (randomInt >= 0) {
                lineRan = 0;
                if (randomInt > 0) {
                    lineRan = 1;
                    if (randomInt > 19) {
                        lineRan = 2;
                        if (randomInt > 29) {
                            lineRan = 3;
                            if (randomInt > 39) {
                                lineRan = 4;
                                if (randomInt > 49) {
                                    lineRan = 5;
                                    if (randomInt > 50) {
                                        lineRan = 6;
                                        if (randomInt > 69) {
                                            lineRan = 7;
                                            if (randomInt > 79) {
                                                lineRan = 8;
                                                if (randomInt > 89) {
                                                    lineRan = 9;
                                                    if (randomInt > 99) {
                                                        lineRan = 10;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
       StartCoroutine(LineEffect(lineRan));
        }
    }
    /// <summary>
    /// All-in: the balance drops by the stake, its whole value, then one of rangeRan equally likely
    /// outcomes is drawn and the last one is the jackpot. For example LV6 draws 0, 1 or 2: lose
    /// all, get the stake back, or win 10 times the stake, each with chance 1/3.
    /// </summary>
    void AllBtn() {
        allOnce = false;
        jumpOk = false;
        myMoneyInt -= boxPriceInt;
        // 2 only applies when no LV6 to LV11 name matches.
        int rangeRan = 2;
        if (boxName == "LV6") {
            rangeRan = 3;
            allinBTN.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(0).gameObject.tag = "boxOff";
        }
        if (boxName == "LV7") {
            rangeRan = 4;
            allinBTN.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(1).gameObject.tag = "boxOff";
        }
        if (boxName == "LV8") {
            rangeRan = 5;
            allinBTN.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(2).gameObject.tag = "boxOff";
        }
        if (boxName == "LV9") {
            rangeRan = 6;
            allinBTN.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(3).gameObject.tag = "boxOff";
        }
        if (boxName == "LV10") {
            rangeRan = 7;
            allinBTN.transform.GetChild(4).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(4).gameObject.tag = "boxOff";
        }
        if (boxName == "LV11") {
            rangeRan = 9;
            allinBTN.transform.GetChild(5).gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
            allinBTN.transform.GetChild(5).gameObject.tag = "boxOff";
        }

        randomInt = UnityEngine.Random.Range(0,rangeRan );
        // Outcome 0 keeps the emptied balance and saves it.
        if (randomInt == 0) {
            randomInt = 0 ;
            MyMoneySet();
            StartCoroutine(LineEffect(0));
        }
        // Each box keeps the last value for its jackpot (×10, ×20, ×30, ×40, ×50, ×100) and maps
        // every middle value to code 1 with its own line.
        if (boxName == "LV6") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(5));
            }
            else if (randomInt == 2) {
                randomInt = 2;
                myMoneyInt = boxPriceInt * 10;
                MyMoneySet();
                StartCoroutine(LineEffect(10));
            }
            
        }
        if (boxName == "LV7") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(3));
            }
            else if (randomInt == 2) {
                randomInt = 1;
                StartCoroutine(LineEffect(6));
            }
            else if(randomInt==3){
                randomInt = 2;
                myMoneyInt = boxPriceInt*20;
                MyMoneySet();
                StartCoroutine(LineEffect(9));
            }
        }
        if (boxName == "LV8") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(2));
            }
            else if (randomInt == 2) {
                randomInt = 1;
                StartCoroutine(LineEffect(4));
            }
            else if (randomInt == 3) {
                randomInt = 1;
                StartCoroutine(LineEffect(6));
            }
            else if (randomInt == 4) {
                randomInt = 2;
                myMoneyInt = boxPriceInt * 30;
                MyMoneySet();
                StartCoroutine(LineEffect(8));
            }

        }
        if (boxName == "LV9") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(2));
            }
            else if (randomInt == 2) {
                randomInt = 1;
                StartCoroutine(LineEffect(4));
            }
            else if (randomInt == 3) {
                randomInt = 1;
                StartCoroutine(LineEffect(6));
            }
            else if (randomInt == 4) {
                randomInt = 1;
                StartCoroutine(LineEffect(8));
            }
            else if (randomInt == 5) {
                randomInt = 2;
                myMoneyInt = boxPriceInt * 40;
                MyMoneySet();
                StartCoroutine(LineEffect(10));
            }

        }
        if (boxName == "LV10") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(2));
            }
            else if (randomInt == 2) {
                randomInt = 1;
                StartCoroutine(LineEffect(4));
            }
            else if (randomInt == 3) {
                randomInt = 1;
                StartCoroutine(LineEffect(6));
            }
            else if (randomInt == 4) {
                randomInt = 1;
                StartCoroutine(LineEffect(8));
            }
            else if (randomInt == 5) {
                randomInt = 1;
                StartCoroutine(LineEffect(10));
            }
            else if (randomInt == 6) {
                randomInt = 2;
                myMoneyInt = boxPriceInt * 50;
                MyMoneySet();
                StartCoroutine(LineEffect(12));
            }

        }
        if (boxName == "LV11") {
            if (randomInt == 1) {
                randomInt = 1;
                StartCoroutine(LineEffect(1));
            }
            else if (randomInt == 2) {
                randomInt = 1;
                StartCoroutine(LineEffect(2));
            }
            else if (randomInt == 3) {
                randomInt = 1;
                StartCoroutine(LineEffect(3));
            }
            else if (randomInt == 4) {
                randomInt = 1;
                StartCoroutine(LineEffect(4));
            }
            else if (randomInt == 5) {
                randomInt = 1;
                StartCoroutine(LineEffect(5));
            }
            else if (randomInt == 6) {
                randomInt = 1;
                StartCoroutine(LineEffect(6));
            }
            else if (randomInt == 7) {
                randomInt = 1;
                StartCoroutine(LineEffect(7));
            }
            else if (randomInt == 8) {
                randomInt = 2;
                myMoneyInt = boxPriceInt * 100;
                MyMoneySet();
                StartCoroutine(LineEffect(8));
            }

        }

        // Code 1 gives back the stake, which restores the balance held when the box was chosen.
        if (randomInt == 1) {
            myMoneyInt = boxPriceInt;
            MyMoneySet();
        }

    }
    /// <summary>
    /// Percentage bet: pays randomInt percent of twice the stake. Below 50 the combo resets and the
    /// partial payout is added; exactly 50 returns the stake; above 50 the profit over the stake is
    /// multiplied by the new combo. For example stake 500, draw 80, combo 2: payout 800, profit 300
    /// × 2 = 600, net +600.
    /// </summary>
    void RandomBtn(){
        jumpOk = false;
        myMoneyInt -= boxPriceInt;
     
        randomInt = UnityEngine.Random.Range(0, 101);
        randomMoeny = (randomInt*maxMoneyInt)/100;
        if (randomInt < 50) {
            comboCount = 0;
            myMoneyInt += randomMoeny;
        } else if (randomInt == 50) {
            comboCount = 0;
            myMoneyInt += boxPriceInt;
        } else if (randomInt > 50) {
            comboCount++;
            // The unmultiplied profit is kept in addMoneyInt so RandomResult can show it with the
            // multiplier.
            addMoneyInt = randomMoeny - boxPriceInt;
            long comboPlus = addMoneyInt * comboCount;
            myMoneyInt += boxPriceInt + comboPlus;
        }
        MyMoneySet();

        
        int lineRan = 0;
        if(randomInt>=0){
             lineRan = 0;
            if(randomInt>0){
                lineRan = 1;
                if(randomInt >19){
                    lineRan = 2;
                    if(randomInt >29){
                        lineRan = 3 ;
                        if(randomInt>39){
                            lineRan = 4;
                            if(randomInt > 49){
                                lineRan = 5;
                                if(randomInt > 50){
                                    lineRan = 6;
                                    if(randomInt >69){
                                        lineRan =7 ;
                                        if(randomInt >79){
                                            lineRan = 8;
                                            if(randomInt>89){
                                                lineRan = 9;
                                                if(randomInt>99){
                                                    lineRan = 10;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
// 0 0% 0
// 1~19 20% 1
// 20~29 10% 2 
// 30~39 10% 3 
// 40~49 10% 4
// 50 1% 5
// 51~69 19% 6
// 70~79 10% 7
// 80~89 10% 8
// 90~99 10% 9
// 100 1% 10
        StartCoroutine(LineEffect(lineRan));
    }
    IEnumerator LineEffect(int lineNum){
        Transform Linechild= moneyLine.transform.GetChild(1).transform.GetChild(1);
        if (boxName == "LV6") {
            Linechild = moneyLine.transform.GetChild(2).transform.GetChild(1);
        }
        else if (boxName == "LV7") {
            Linechild = moneyLine.transform.GetChild(3).transform.GetChild(1);
        }
        else if (boxName == "LV8") {
            Linechild = moneyLine.transform.GetChild(4).transform.GetChild(1);
        }
        else if (boxName == "LV9") {
            Linechild = moneyLine.transform.GetChild(5).transform.GetChild(1);
        }
        else if (boxName == "LV10") {
            Linechild = moneyLine.transform.GetChild(6).transform.GetChild(1);
        }
        else if (boxName == "LV11") {
            Linechild = moneyLine.transform.GetChild(7).transform.GetChild(1);
        }else if (boxName == "LV12") {
            Linechild = moneyLine.transform.GetChild(8).transform.GetChild(1);
        }
        int iCount = Linechild.transform.childCount;
        for(int i = 0; i<iCount; i++){
          Linechild.transform.GetChild(i).GetComponent<MeshRenderer>().material.color =Color.red;
            
          yield return new WaitForSeconds(0.05f);            
           Linechild.transform.GetChild(i).GetComponent<MeshRenderer>().material.color =Color.white;
        }
       yield return new WaitForSeconds(0.05f); 
        
      // With n segments the result appears about n × 0.05 + 0.55 s after the bet.
      Linechild.transform.GetChild(lineNum).GetComponent<MeshRenderer>().material.color = Color.red;  
       yield return new WaitForSeconds(0.5f); 
        if(boxType == 1){
            RandomResult();
        }else if(boxType == 2){
            AllinResult();
        }else if (boxType == 3) {
            ADResult();
        }
        yield return new WaitForSeconds(1.5f); 
               Linechild.transform.GetChild(lineNum).GetComponent<MeshRenderer>().material.color =Color.white;
    }
    /// <summary>
    /// coinS is how many clink sounds go with a coin count; counts not listed give 0 sounds. Coins
    /// launch 0.07 s apart with random forces; after 1 s they are reset and 0.5 s later
    /// addMoneyHide ends the result. This coroutine is what re-enables jumping after every coin
    /// win.
    /// </summary>
    IEnumerator CoinPopSet(int coinNum) {
        int coinS = 0;
        switch (coinNum) {
            case 1:
                coinS = 1;
                break;
            case 3:
                coinS = 3;
                break;
            case 5:
                coinS = 4;
                break;
            case 10:
                coinS = 6;
                break;
            case 15:
                coinS = 8;
                break;
            case 20:
                coinS = 10;
                break;
            case 25:
                coinS = 13;
                break;
            case 30:
                coinS = 15;
                break;
            case 35:
                coinS = 17;
                break;
            case 40:
                coinS = 18;
                break;
        }
        if (sound == 1) {
            StartCoroutine(CoinSound(coinS));

        }
        for (int i = 0; i < coinNum; i++) {
            Transform coinChild = coinBox.transform.GetChild(i);
            coinChild.gameObject.SetActive(true);
            // Integer Range, so X is in -100 to 99, Y in 100 to 399 and Z in -10 to 9.
            randomX = UnityEngine.Random.Range(-100, 100);
            randomY = UnityEngine.Random.Range(100, 400);
            randomZ = UnityEngine.Random.Range(-10, 10);

            coinChild.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(randomX, randomY, randomZ));
            yield return new WaitForSeconds(0.07f);


        }
        yield return new WaitForSeconds(1f);
        CoinReset();

        yield return new WaitForSeconds(0.5f);
        addMoneyHide();
    }
    /// <summary>
    /// Plays and cuts the clip with a delay growing 0.01 s each time, 0.1, 0.11, 0.12 and so on;
    /// three clinks last about 0.33 s.
    /// </summary>
    IEnumerator CoinSound(int coinNum) {
        float delay = 0.1f;
        for (int i = 0; i < coinNum; i++) {
            CoinAudio.Play();
            yield return new WaitForSeconds(delay);
            delay += 0.01f;
            CoinAudio.Stop();
        }
    }
    /// <summary>
    /// Puts every coin back at its local origin with no velocity and hides it, ready for the next
    /// CoinPopSet.
    /// </summary>
    void CoinReset() {
        int coinSize = coinBox.transform.childCount;
        for (int i = 0; i < coinSize; i++) {
            Transform coinChild = coinBox.transform.GetChild(i);
            coinChild.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            coinChild.gameObject.SetActive(false);
            coinChild.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
     }
    /// <summary>
    /// Reads AllBtn's outcome code: 0 and 1 show "x0" and "x1" and end after 1.5 s; 2 shows the
    /// box's multiplier and pops 15 coins. Every case sets plus to "-", so addMoneyHide always
    /// returns to the free box after an all-in.
    /// </summary>
    void AllinResult(){
        if (randomInt == 0) {
            addMoney.text = CountMoney(boxPriceInt) + " x0";
            plus = "-";
            ComboSet();
            Invoke("addMoneyHide", 1.5f);
        } else if (randomInt == 1) {
            addMoney.text = CountMoney(boxPriceInt) + " x1";
            plus = "-";
            ComboSet();
            Invoke("addMoneyHide", 1.5f);
        }else if(randomInt ==2){
            if (boxName == "LV6") {
                addMoney.text = CountMoney(boxPriceInt) + " x10";
            }else if (boxName == "LV7") {
                addMoney.text = CountMoney(boxPriceInt) + " x20";
            }
            else if (boxName == "LV8") {
                addMoney.text = CountMoney(boxPriceInt) + " x30";
            }
            else if (boxName == "LV9") {
                addMoney.text = CountMoney(boxPriceInt) + " x40";
            }
            else if (boxName == "LV10") {
                addMoney.text = CountMoney(boxPriceInt) + " x50";
            }
            else if (boxName == "LV11") {
                addMoney.text = CountMoney(boxPriceInt) + " x100";
            }
            plus = "-";
            StartCoroutine(CoinPopSet(15));
        }
        myMoney.text = CountMoney(myMoneyInt);

    }

    void ADResult() {
        if (boxName == "LV12") {
            plus = "+";
            addMoney.text = "+} 1";
            adTotalCount++;
            ObscuredPrefs.SetInt("adTotalCount", adTotalCount);
            ObscuredPrefs.Save();
            BeatCount();
            if (randomInt == 0) {
                // Players with the "noAdUser" key always get the countdown; others get rewarded
                // ads while adReset is 0, 1 or 2, then one countdown that sets it to -1, and the
                // reward raises it back to 0.
                if (ObscuredPrefs.HasKey("noAdUser")) {
                    AdStart();
                }
                else if (adReset < 3) {
                    UadStart();
                }
                else {
                    adReset = -1;
                    AdStart();
            }
        }
            else
            {
                StartCoroutine(CoinPopSet(15));
                AdCount++;
                ADSet();
            }          
        }
        else{
            if (boxName == "LV13") {
                AdCount -= 1;
            } else if (boxName == "LV14") {
            AdCount -= 3;
        } else if (boxName == "LV15") {
            AdCount -= 6;
        } else if (boxName == "LV16") {
            AdCount -= 9;
        }
        plus = "-";
        // A draw of 0 pays nothing. A draw of 1 pays but leaves coinMa at 0, so CoinPopSet
        // launches no coins and only waits before calling addMoneyHide.
        if(randomInt ==0){
             addMoney.text = "+0";
             Invoke("addMoneyHide",1.0f);
        }else{
        addMoney.text = "+" + CountMoney(randomMoeny);
        myMoneyInt += randomMoeny;
        myMoney.text = CountMoney(myMoneyInt);
        MyMoneySet();
        int coinMa = 0;
            if (randomInt > 1) {
                coinMa = 1;
                if (randomInt > 20) {
                    coinMa = 3;
                    if (randomInt > 30) {
                        coinMa = 5;
                        if (randomInt > 40) {
                            coinMa = 10;
                            if (randomInt > 50) {
                                coinMa = 10;
                                if (randomInt > 60) {
                                    coinMa = 15; if (randomInt > 70) {
                                        coinMa = 15;
                                        if (randomInt > 80) {
                                            coinMa = 20;
                                            if (randomInt > 90) {
                                                coinMa = 20;
                                                if (randomInt > 99) {
                                                    coinMa = 25;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        StartCoroutine(CoinPopSet(coinMa));

            }
        }
    }
    /// <summary>
    /// Loss below 50: shows stake minus payout, for example stake 500 and draw 30 pay 300 and show
    /// "-200". If the remaining balance still covers the stake the sign is cleared, so addMoneyHide
    /// keeps the same box. A draw of 50 shows 0; a win shows the profit and combo and pops 3 to 15
    /// coins.
    /// </summary>
    void RandomResult(){
        
        if(randomInt<50){
            plus = "-";
            addMoneyInt = boxPriceInt - randomMoeny;
            AddMoneySet();
            if(myMoneyInt>=boxPriceInt){
                plus = string.Empty;
            }
            Invoke("addMoneyHide",1.0f);
        }else if(randomInt==50){
            plus = string.Empty;
            addMoneyInt = 0;
            AddMoneySet();
            Invoke("addMoneyHide",1.0f);
        }
        else if(randomInt > 50){
            plus = "+";
            AddMoneySet();
            int coinMa = 0;
            
            if (randomInt > 50) {
                coinMa = 3;
            if (randomInt > 60) {
                coinMa = 5;
                if (randomInt > 70) {
                    coinMa = 5;
                    if (randomInt > 80) {
                        coinMa = 10;
                        if (randomInt > 90) {
                            coinMa = 10;
                            if (randomInt > 99) {
                                coinMa = 15;
                            }
                        }
                    }
                }
            }
        }
        if (coinMa != 0) {
            StartCoroutine(CoinPopSet(coinMa));
        }
            
        }
        // Runs for every outcome, so the combo record and word are updated after wins and resets
        // alike.
        ComboSet();
        ComboWordSet();
        // The price is hidden while the drawn payout is shown; addMoneyHide shows it again.
        boxPrice.gameObject.SetActive(false);
        randomMoneyTxt.text = CountMoney(randomMoeny);
        myMoney.text = CountMoney(myMoneyInt);
    }
    /// <summary>
    /// Ends every result: clears the texts, allows the next beat, returns to the free box after a
    /// "-" result, then updates the grade and buttons from the new balance. It is called through
    /// Invoke by name, so renaming it breaks those calls silently.
    /// </summary>
    void addMoneyHide() { 
        addMoney.text = string.Empty;
        comboWord.text = string.Empty;
        randomMoneyTxt.text = string.Empty;
        boxPrice.gameObject.SetActive(true);
        jumpOk = true;
        if (plus == "-") {
            TYPE0();
        }                
        GradeSet();
        BoxBTNSet();

    }

    /// <summary>
    /// Plays the three particle systems for 1.2 s, with sound only when sound is 1.
    /// </summary>
    void PartyTime() {
        if (sound == 1) {
            partySound.Play();
        }
        party1.Play();
        party2.Play();
        party3.Play();
        Invoke("PartyOver", 1.2f);
    }
    void PartyOver() {
        party1.Stop();
        party2.Stop();
        party3.Stop();

    }
    /// <summary>
    /// Uses the "n0" format: group separators and no decimals, following the current culture; for
    /// example 1234567 becomes "1,234,567" in US English.
    /// </summary>
    string CountMoney(long money){
        return string.Format("{0:n0}", money);
    }
    void PurchaserResult() {
        NoadPopOff();
    }
    void NoadPopOn() {
        noadPopup.gameObject.SetActive(true);
        noadFade.SendMessage("StartFade");

    }
    /// <summary>
    /// Also hides the drone and clears dronOk, so GradeSet keeps it hidden for the rest of the
    /// scene.
    /// </summary>
    void NoadPopOff() {
        noadFade.SendMessage("StopFade");
        noadPopup.gameObject.SetActive(false);
        noadDron.gameObject.SetActive(false);
        dronOk = false;
    }
}
