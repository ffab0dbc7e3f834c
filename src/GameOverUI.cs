/*
 * Runs the end-of-run panel. On enable it fills the final coin, debris, time and score labels and
 * shows the bonus badges. It then sends the score to the rank manager, clears the three reward
 * slots and asks the drop manager to open a treasure box with this panel as the target. GetItems
 * takes the dropped items, fits each to a slot picture and adds it to the inventory. It then
 * spawns the chest and plays it in a coroutine that flies the pictures out. Restarting adds the
 * round's coins, sends a play log and loads the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverUI : MonoBehaviour, IOpenTresureBox
{

    public UILabel finalCoin;
    public UILabel finalDebris;
    public UILabel finaltTimes;
    public UILabel finalScore;

    public UILabel continueLabel;
    public UILabel continueLabel2;
    public GameObject continueSprite;

    public GameObject baoxiangObject;
    public GameObject mask;
    public Transform[] awardTargetPos;
    public GameObject[] awardPicLists;
    public GameObject[] allAwards;
    GameObject bx;
    public UILabel[] itemNumLabel;
    public UISprite additionCoinSprite;
    public UILabel additionCoinLabel;
    public UISprite additionScoreSprite;
    public UILabel additionScoreLabel;

    
    public PlayerFlags playerFlags;
    /// <summary>
    /// Each item's position in this table is the number in its picture's child name. For example, a
    /// ToyCard1 item is at index 2, so it uses child "Item2". Index 0 (None) is also the fallback
    /// picture.
    /// </summary>
    private ItemID[] allAwardItemID = new ItemID[] {ItemID.None,ItemID.Coin,ItemID.ToyCard1,ItemID.Suipian1,ItemID.Suipian2,ItemID.Suipian3,ItemID.Suipian4,ItemID.Suipian5,ItemID.Suipian6,ItemID.Suipian7,ItemID.Suipian8,ItemID.Suipian9,ItemID.Suipian10,ItemID.ToyCard2,ItemID.ToyCard3,ItemID.ToyCard4};


    public int boxNum = 1;

    public AnimationClip anim;

    /// <summary>
    /// Numeric item IDs of the three slots. GetItems fills them, RestRewardPic zeroes them and
    /// OnItemClick reads them.
    /// </summary>
    private int[] itemIDS = new int[3];


    void OnEnable()
    {
        

        // Cached here because GetItems and UpdateContinueText later read and write these flags.
        playerFlags = RowingControl.instance.playerFlags;



        finalCoin.text = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(CurrencyType.Coin) + "";
        finalDebris.text = LTUIInterface.instance.GetPlayerDebris() + "";
        finaltTimes.text = LTUIInterface.instance.GetPlayerRunTime();
        finalScore.text = LTUIInterface.instance.GetPlayerRunScoreWithAdd() + "";

        int coinAddNum = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(CurrencyType.Coin);
        if (coinAddNum > 0)
        {
            additionCoinLabel.text = "+" + coinAddNum;
            additionCoinSprite.gameObject.SetActive(true);
            // The badge is sized to the label width plus 40, so a label 60 wide gives a badge 100
            // wide.
            additionCoinSprite.width = additionCoinLabel.width + 40;
        }
        else
        {
            additionCoinLabel.text = string.Empty;
            additionCoinSprite.gameObject.SetActive(false);
        }
        int scoreAddNum = LTUIInterface.instance.GetPlayerRunScoreAdd();
        if (scoreAddNum > 0)
        {

            additionScoreLabel.text = "+" + scoreAddNum;
            additionScoreSprite.gameObject.SetActive(true);
            additionScoreSprite.width = additionScoreLabel.width + 40;
        }
        else
        {
            additionScoreLabel.text = string.Empty;
            additionScoreSprite.gameObject.SetActive(false);
            
        }

        RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        // Count labels stay hidden until playAnim reveals them. Slot 2 gets a zero-count default
        // because GetItems never clears slot 2's text.
        for (int i = 0; i < itemNumLabel.Length; i++)
        {
            itemNumLabel[i].gameObject.SetActive(false);
        }

        Item tmpItem = ItemManager.instance.GetItemById(ItemID.ToyCard2);

        itemNumLabel[2].gameObject.SetActive(true);
        itemNumLabel[2].text = "玩具卡片x0";

        // Reset before the box opens, so no picture or ID from a previous run stays shown.
        RestRewardPic();

        continueLabel.text = string.Empty;
        continueLabel2.text = string.Empty;
        continueSprite.SetActive(false);

        // Called last, after the labels and slots have been reset.
        ItemDropMgr.instance.OpenTresureBox(this);
    }

    private void UpdateContinueText()
    {
        // Once the card total reaches randomCardNum, only the general message shows. Otherwise a
        // distance countdown shows.
        if (ItemManager.instance.GetCardTotalNum() >= ItemDropMgr.instance.randomCardNum)
        {
            Debug.Log("card total num:" + ItemManager.instance.GetCardTotalNum());
            continueLabel.text = string.Empty;
            continueLabel2.text = "继续游戏有几率获得更多卡片!";
            continueSprite.SetActive(false);
        }
        else
        {
            // If the stored next-card distance is behind the run distance, a new one is set from
            // here. For example, a run of 1200 with a next distance of 300 gives 1500, and the
            // label shows 300.
            if (playerFlags.acquiredToyCardDistance < playerFlags.runDistance)
            {
                playerFlags.acquiredToyCardDistance = (int)playerFlags.runDistance + ItemDropMgr.instance.GetNextCardDistance();
            }
            continueLabel.text = (playerFlags.acquiredToyCardDistance - (int)playerFlags.runDistance) + "米后获得卡片,";
            continueLabel2.text = string.Empty;
            continueSprite.SetActive(true);
        }
    }

    void SendPlayLog()
    {
        PlayerFlags playerFlags = RowingControl.instance.playerFlags;
        string _score = LTUIInterface.instance.GetPlayerRunScoreWithAdd().ToString();
        string _distance = LTUIInterface.instance.GetPlayerRunDistance().ToString();

        // The scene level name comes from the Obstacles component on the object the boat currently
        // points at.
        string _scenesLevel = RowingControl.instance.rowingBoatControl.ScenesPointing.gameObject.GetComponent<Obstacles>().GetObstacleName();


        AldeniaManager.instance.logSender.sendPlayLog(_score, _distance, _scenesLevel, playerFlags.resurectCount,playerFlags.costItems );
    }

    /// <summary>
    /// Moves every picture under each slot back to its origin and hides it, then zeroes itemIDS.
    /// </summary>
    void RestRewardPic()
    {
        for (int i = 0; i < allAwards.Length; i++)
        {
            for (int j = 0; j < allAwards[i].transform.childCount; j++)
            {
                allAwards[i].transform.GetChild(j).transform.localPosition = Vector3.zero;
                allAwards[i].transform.GetChild(j).transform.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < itemIDS.Length; i++)
        {
            itemIDS[i] = 0;
        }
    }

    public void SendCardToServer()
    {
    }

    public void OnItemClick(GameObject slot)
    {
        // The slot object's name must be its index digit, or int.Parse throws.
        int index = int.Parse(slot.name);

        // Slot 2 always opens the toy exchange. The other slots open the exchange only when their
        // ID is at or above Suipian1's enum value.
        if (index == 2)
        {
            LTUIManager.instance.ShowPanel("ToyExchangePanel", 0);
        }

        else if (itemIDS[index] >= (int)ItemID.Suipian1)
        {
            showExchange();
        }
    }


    public void GetItems(Item[] itemArr)
    {
        // After a resurrection, the toy card stored in playerFlags replaces slot 2, even when it
        // is null.
        if (playerFlags.resurectCount > 0)
        {
            itemArr[2] = playerFlags.acquiredToyCard;
        }


        // Three entries are assumed here, one each for allAwards, itemNumLabel and itemIDS.
        awardPicLists = new GameObject[3];

        for (int i = 0; i < itemArr.Length; i++)
        {
            
            Item item = itemArr[i];
            if (item != null)
            {

                Debug.Log("Get Item:" + item.itemName + " num:" + item.quantity);

                itemNumLabel[i].text = item.itemName + "x" + item.quantity;

                Debug.Log(i);

                // itemId must be a numeric string.
                itemIDS[i] = int.Parse(item.itemId);

                // Unknown IDs give GetAwardPicId 0, so they show the Item0 picture.
                awardPicLists[i] = allAwards[i].transform.FindChild("Item" + GetAwardPicId(item)).gameObject;

                ItemManager.instance.AddItem(item.itemId, item.quantity);

            }
            else
            {
                awardPicLists[i] = allAwards[i].transform.FindChild("Item0").gameObject;
                // Slot 2 keeps the zero-count text set in OnEnable.
                if (i != 2)
                {
                    itemNumLabel[i].text = string.Empty;
                }
            }
        }


        // Cleared so the same card is not moved into slot 2 again later.
        playerFlags.acquiredToyCard = null;


        // showBaoxiang must create bx before playAnim uses it.
        showBaoxiang();
        StartCoroutine("playAnim");
        UpdateContinueText(); 
    }

    /// <summary>
    /// Linear search that returns 0 when no entry matches, the same index as None.
    /// </summary>
    private int GetAwardPicId(Item item)
    {
        for (int i = 0; i < allAwardItemID.Length; i++)
        {
            if ((int)allAwardItemID[i] == int.Parse(item.itemId))
            {
                return i;
            }
        }

        return 0;
    }


    public void AddReward()
    {
        // Adds the round's coins, bonus included, to the inventory.
        ItemManager.instance.AddItem(ItemID.Coin, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(CurrencyType.Coin));
    }

    public void OnClose()
    {
        OnRestart();
    }

    public void OnResurrection()
    {
        LTUIInterface.instance.PayPlayerResurrection(true);
    }

    #region Public interface

    /// <summary>
    /// The coins are added and the log sent before the scene changes.
    /// </summary>
    public void OnRestart() {


        //gold coin statistic 
        AddReward();
        SendPlayLog();

        LTUIManager.instance.HidePanel("GameOverPanel",false);
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
    }

    void OnMenuLoaded()
    {
        Debug.Log("GameOverUI : OnMenuLoaded");

        LTUIManager.instance.HidePanel("GameOverPanel", false);

        // Needs an object named "Start" in the menu scene to take the ZoomIn message.
        GameObject.Find("Start").SendMessage("ZoomIn");
    }

    public void showRank()
    {
        SDKManager.instance.sdkInstance.ShowRank();

    }

    public void showExchange()
    {
        LTUIManager.instance.ShowPanel("ExchangePanel", 2000);
    }
    #endregion

    void showBaoxiang()
    {
        mask.SetActive(true);

        // Removes any chest left from an earlier call before spawning a new one.
        if (bx)
        {
            Destroy(bx);
        }

        bx = GetBaoxiangModel();
        bx.transform.parent = this.gameObject.transform.Find("Baoxiang");
        bx.transform.localPosition = Vector3.zero;
        bx.transform.localRotation = Quaternion.identity;
        bx.transform.localScale = Vector3.one;

        TweenScale.Begin(bx, 0.5f, Vector3.one * 1.5f);

        Renderer[] renders = bx.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in renders)
        {
            // Moves every renderer in the chest onto the layer named "UI".
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    IEnumerator playAnim()
    {
        // Plays the clip named by anim, but the wait uses the length of the "Take 001" state.
        bx.animation.Play(anim.name);

        yield return new WaitForSeconds(bx.animation["Take 001"].length);

        // Each picture starts tiny at the slot origin with a fixed rotation before it tweens out.
        for (int count = 0; count < awardPicLists.Length; count++)
        {
            awardPicLists[count].SetActive(true);
            awardPicLists[count].transform.localScale = Vector3.one * 0.1f;
            awardPicLists[count].transform.localPosition = Vector3.zero;
            awardPicLists[count].transform.localRotation = Quaternion.Euler(90, -179.82f, 0);
        }

        for (int count = 0; count < awardPicLists.Length; count++)
        {

            TweenPosition.Begin(awardPicLists[count], 0.5f, awardTargetPos[count].localPosition);
            // The slot 2 picture grows to a larger scale than the other two.
            if (count == 2)
            {
                TweenScale.Begin(awardPicLists[count], 0.5f, Vector3.one * 18.5f);
            }
            else
            {
                TweenScale.Begin(awardPicLists[count], 0.5f, Vector3.one * 13.95405f);
            }
            
        }

        // This wait matches the 0.5-second tweens, so the labels appear when the pictures land.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < itemNumLabel.Length; i++)
        {
            itemNumLabel[i].gameObject.SetActive(true);
        }

        // Once the rewards show, the chest is destroyed and the mask removed.
        Destroy(bx);

        mask.SetActive(false);
    }

    public GameObject GetBaoxiangModel()
    {
        return Instantiate(baoxiangObject) as GameObject;
    }

    /// <summary>
    /// Returns a random whole number from 0 to 9, since the int overload of Random.Range leaves out
    /// the maximum. The result does not depend on index.
    /// </summary>
    public int getDebrisById(int index)
    {

        int range = Random.Range(0, 10);
        Debug.Log(range);
        return range;
    }

}
