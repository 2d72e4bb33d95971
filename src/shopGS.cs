/*
 * Runs the character shop. Start loads coins, the owned list and the chosen name, and every
 * selection goes through SelectChr, which refreshes the shown model, ownership, highlight, price
 * and the BUY or PLAY button. In Update, a click on a Player-tagged collider selects by its name,
 * the beat object buys when affordable or saves the choice and loads the next scene, and the
 * arrows page the set0 grid. Owned characters are kept in the chrList pref as comma-separated
 * names.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class shopGS : MonoBehaviour
{
    public Transform mario;
    public Transform Acc;
    public TextMesh goldCoinTxt;
    public TextMesh buyBtn;
    public TextMesh buyBtnSh;
    public TextMesh priceTxt;

    public GameObject player;
    private GameObject playerJump;
    public GameObject arrowL;
    public GameObject arrowR;
    public GameObject set0;

    /// <summary>
    /// Highest page index; setNum runs from 0 to this.
    /// </summary>
    public int maxChrNum = 1;
    int price = 1;
    /// <summary>
    /// chr_buy means the selected character is owned and buy_ok means it is affordable; SelectChr
    /// sets both.
    /// </summary>
    ObscuredBool chr_buy = false;
    ObscuredBool buy_ok = false;

    public AudioSource partySound;
    public AudioSource jumpSound;
    public AudioSource click;
    

    int setNum;

    int sound;
    ObscuredInt goldCoin;
    ObscuredInt firstTime;
    ObscuredString chrName;
    string tutTxt;
    ObscuredString chrList;


    void Start()
    {
        goldCoin = ObscuredPrefs.GetInt("goldCoin");
        // firstTime picks the scene that the PLAY button goes to, as in MainMenu.
        firstTime = ObscuredPrefs.GetInt("firstTime");
        chrName = ObscuredPrefs.GetString("chrName");
        chrList = ObscuredPrefs.GetString("chrList");
        sound = ObscuredPrefs.GetInt("sound");

        goldCoinTxt.text = goldCoin.ToString();
        SelectChr();
        ChrUnLock();

        if(firstTime == 1)
        {
            tutTxt = "play";
        }
        else
        {
            tutTxt = "tut";
        }
        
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
                    if (hit.collider.tag == "Player")
                    {
                        // The collider's name must equal a mario child name and a set0 item name
                        // for the selection to show.
                        chrName = hit.collider.name;
                        SelectChr();
                        Jump();
                        if (sound == 1)
                        {
                            click.Play();
                        }
                    }

                    if (hit.collider.name == "SHOP")
                    {
                        SceneManager.LoadScene("main");
                    }

                    if (hit.collider.tag == "beat")
                    {

                        // Buying needs both not owned and affordable; once bought, SelectChr flips
                        // the button to PLAY, so the next click saves the choice and plays.
                        if (!chr_buy)
                        {
                            if (buy_ok)
                            {
                                BuyChr();
                                Jump();
                            }
                        }
                        else
                        {
                            ObscuredPrefs.SetString("chrName", chrName);
                            ObscuredPrefs.Save();
                            Jump();
                            Invoke("StageMain", 0.85f);
                        }
                    }


                    //선택
                    if (hit.collider.name == "arrowL")
                    {
                        ArrowL();
                    }

                    if (hit.collider.name == "arrowR")
                    {
                        ArrowR();
                    }
                }
            }
        }
    }


    void ArrowL()
    {
        if(setNum > 0)
        {
            setNum--;
            ArrowSet();

            // Each page moves set0 by 500 units; left raises it and right lowers it.
            Vector3 pos = set0.transform.position;
            pos.y = pos.y + 500;
            set0.transform.position = pos;
        }

    }

    void ArrowR()
    {
        if (setNum < maxChrNum)
        {
            setNum++;
            ArrowSet();

            Vector3 pos = set0.transform.position;
            pos.y = pos.y - 500;
            set0.transform.position = pos;
        }
    }

    void ArrowSet()
    {
        // Sets alpha 0 on the arrow that cannot move further. The second check runs after the
        // first and wins at setNum equal to maxChrNum: with the default maxChrNum 1 and setNum 1,
        // the left arrow shows and the right one is hidden.
        if (setNum == 0)
        {
            arrowL.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 0);
            arrowR.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
        }
        else
        {
            arrowL.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
            arrowR.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1,1);
        }

        if (setNum == maxChrNum)
        {
            arrowL.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
            arrowR.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 0);
        }
    }


    void SelectChr()
    {
        // Shows only the mario child named chrName and the Acc child at the same index, hiding the
        // rest; if nothing matches, playerJump keeps its old value.
        for (int i = 0; i < mario.childCount; i++)
        {
            if (chrName == mario.transform.GetChild(i).name)
            {
                mario.transform.GetChild(i).gameObject.SetActive(true);
                Acc.transform.GetChild(i).gameObject.SetActive(true);
                playerJump = mario.transform.GetChild(i).gameObject;
            }
            else
            {
                mario.transform.GetChild(i).gameObject.SetActive(false);
                Acc.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Order matters: ownership is known before the button text is chosen, alpha is reset
        // before MoneyCheck may hide it, and PriceCheck sets price before MoneyCheck compares
        // against it.
        ChrListCheck();
        ChrLine();
        buyBtn.color = new Vector4(1, 1, 1, 1);
        PriceCheck();

        if (chr_buy)
        {
            buyBtn.text = "P L A Y";
            buyBtnSh.text = "P L A Y";
        }
        else
        {
            MoneyCheck();
            buyBtn.text = "B U Y";
            buyBtnSh.text = "B U Y";
        }
    }




    void PriceCheck()
    {
        // Names not listed keep the default 1; a1 costs 0 and a23 costs 7, so "a4", for example,
        // costs 1. The price is shown even for owned characters.
        price = 1;
        switch (chrName)
        {
            case "a1": 
                price = 0;
                break;

            case "a2":
                price = 1;
                break;

            case "a3":
                price = 1;
                break;

            case "a5":
                price = 1;
                break;

            case "a9":
                price = 1;
                break;

            case "a11":
                price = 2;
                break;

            case "a13":
                price = 2;
                break;

            case "a17":
                price = 2;
                break;


            case "a23":
                price = 7;
                break;


            case "a30":
                price = 2;
                break;

            case "a31":
                price = 2;
                break;

            case "a32":
                price = 2;
                break;

            case "a35":
                price = 2;
                break;
        }

        priceTxt.text = price.ToString();    
    }

    void MoneyCheck()
    {
        // Example: 1 coin against a price of 2 leaves buy_ok false and hides the button text with
        // alpha 0.
        if (goldCoin >= price)
        {
            buy_ok = true;
        }
        else
        {
            buy_ok = false;
            buyBtn.color = new Vector4(1, 1, 1, 0);
        }
    }

    void ChrListCheck()
    {
        // Owned means an exact match with one entry of the list, so "a1" does not match "a11"; a23
        // also counts as owned when the noAdUser key exists at all, whatever its value.
        chr_buy = false;
        string chrL =  ObscuredPrefs.GetString("chrList");
        string[] chrLAr = chrL.Split(',');

        for (int i = 0; i < chrLAr.Length; i++)
        {
            if(chrLAr[i] == chrName)
            {
                chr_buy = true;
                break;
            }
        }


        if(chrName == "a23")
        {
            if (ObscuredPrefs.HasKey("noAdUser"))
            {
                chr_buy = true;
            }
        }
    }

    void ChrUnLock()
    {
        // Hides the fourth child of every set0 item whose name is in chrList; names with no
        // matching item are skipped.
        Transform set0_t = set0.transform;
        string chrs = ObscuredPrefs.GetString("chrList");

        string[] chrL = chrs.Split(',');
        int max_chr = set0_t.childCount;

        for (int i = 0; i < chrL.Length; i++)
        {
            for (int j = 0; j < max_chr; j++)
            {
                if (chrL[i] == set0_t.transform.GetChild(j).name)
                {
                    set0_t.transform.GetChild(j).gameObject.transform.GetChild(3).gameObject.SetActive(false);
                }
            }
        }

        if (ObscuredPrefs.HasKey("noAdUser"))
        {
            // Picks set0's item at index 22 by position, not by name, so reordering set0's
            // children changes which item this affects.
            set0_t.transform.GetChild(22).gameObject.transform.GetChild(3).gameObject.SetActive(false);
        }
    }



    void ChrLine()
    {
        // Shows the third child only on the set0 item named chrName and hides it on all others.
        Transform set0_t = set0.transform;
        int max_chr = set0_t.childCount;

        for (int i = 0; i < max_chr; i++)
        {
            
                if (chrName == set0_t.transform.GetChild(i).name)
                {
                    set0_t.transform.GetChild(i).gameObject.transform.GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    set0_t.transform.GetChild(i).gameObject.transform.GetChild(2).gameObject.SetActive(false);
                }
            
        }
    }










    void BuyChr()
    {
        // Example: with 3 coins and a11 at price 2, coins drop to 1 and chrList "a1" becomes
        // "a1,a11"; SelectChr then finds it owned and shows PLAY, and ChrUnLock updates the grid.
        if(sound == 1)
        {
            partySound.Play();
        }
        goldCoin = goldCoin - price;
        
        string chrs = ObscuredPrefs.GetString("chrList");
        chrs = chrs + "," + chrName;
        ObscuredPrefs.SetString("chrList", chrs);
        ObscuredPrefs.SetInt("goldCoin", goldCoin);
        ObscuredPrefs.Save();
        goldCoinTxt.text = goldCoin.ToString();
        SelectChr();
        ChrUnLock();
    }



    /// <summary>
    /// Invoked by name 0.85 s after the PLAY jump.
    /// </summary>
    void StageMain()
    {
        SceneManager.LoadScene(tutTxt);
    }


    void Jump()
    {
        player.GetComponent<Rigidbody>().AddForce(Vector3.up * 4, ForceMode.Impulse);
        if (sound == 1)
        {
            jumpSound.Play();
        }
    }

    /// <summary>
    /// Called by marioColCheck through SendMessage; swaps pose children 0 and 1 of the selected
    /// character.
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
}
