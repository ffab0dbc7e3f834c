/*
 * Fills a road piece with pooled coins at the stored goldPosition offsets, sometimes swapping one
 * slot for a treasure box or a snack pickup. CreateCoin resets the slot array and the choice
 * flags, then starts InitCoin, which spawns one slot per frame. DestroyCoin returns the coins to
 * the pool and destroys the special item. GetCoinTransform fills goldPosition in the editor from
 * placeholder children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GoldSpawn : MonoBehaviour
{
    public Vector3[] goldPosition;
    public GameObject[] coins;
    Transform Self;
    bool isDropBinggan = false;
    bool isDropBox = false;
    int boxPosId = -1;
    public void Awake()
    {
        Self = transform;
    }

    public void CreateCoin()
    {
        coins = null;
        // DestroyCoin walks this array, so slots that are not yet spawned are still null.
        coins = new GameObject[goldPosition.Length];

        boxPosId = -1;
        isDropBinggan = isDropBox = false;
        StartCoroutine("InitCoin");
    }

    IEnumerator InitCoin()
    {
        // Special items drop only outside rainbow and tutorial runs. Otherwise boxPosId stays -1
        // and every slot gets a coin.
        if (RainbowManger.instance != null && !RainbowManger.instance.isInRainbow && !TutorialManager.instance.isTutorial)
        {

            isDropBox = ItemDropMgr.IsDropBox();
            if (!isDropBox)
            {
                // Range(0,100) yields 0 to 99, so values 0 to 9 give a 10 percent snack chance
                // when no box drops.
                isDropBinggan = UnityEngine.Random.Range(0, 100) < 10;
            }

            if (isDropBox || isDropBinggan)
            {
                boxPosId = UnityEngine.Random.Range(0, goldPosition.Length);
            }


        }
        GameObject coin = null;
        for (int i = 0; i < goldPosition.Length; i++)
        {
            if(i == boxPosId)
            {
                if(isDropBox)
                {
                    coin = AssetManager.instance.GetTresureBox();
                }
                else
                {
                    
                    // The values 0, 1 or 2 pick one of the three snacks with equal odds.
                    int rnd = UnityEngine.Random.Range(0, 3);
                    if(rnd == 0)
                    {
                        coin = AssetManager.instance.GetBingGanHe();
                    }
                    else if(rnd == 1)
                    {
                        coin = AssetManager.instance.GetHanBao();
                    }
                    else if (rnd == 2)
                    {
                        coin = AssetManager.instance.GetXueGao();
                    }
                   
                }

                coin.transform.parent = Self;
                coin.transform.localPosition = goldPosition[i];
                coin.transform.rotation = Quaternion.Euler(90, 0, 0);
                coin.SetActive(true);

            }
            else
            {
                coin = AssetManager.instance.GetCoin();
                coin.transform.parent = Self;
                // Coins sit 0.8 units above the stored offset, while special items use the offset
                // unchanged.
                coin.transform.localPosition = goldPosition[i] + Vector3.up * 0.8f;
                coin.transform.rotation = Quaternion.Euler(90, 0, 0);
                coin.SetActive(true);
            }

            // Init records the final local position as the bob base, so it must run after
            // placement. Snacks get no Init.
            if (i == boxPosId)
            {
                if(isDropBox)
                    coin.GetComponent<TresureBox>().Init();
            }
            else
            {
                coin.GetComponent<Gold>().Init();
            }

            coins[i] = coin;

            // Yielding spreads the spawning over frames, one slot each.
            yield return 1;
        }


    }


    public void DestroyCoin()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            if(boxPosId == i)
            {
                    // The special slot is destroyed rather than pooled.
                    Destroy(coins[i]);
            }
            else
            {
                if (coins[i] != null)
                {
                    // Only coins still parented to this piece are returned to the pool.
                    if (coins[i].transform.parent == Self)
                        AssetManager.instance.PutbackCoin(coins[i]);
                }
            }
            
            coins[i] = null;
        }
        boxPosId = -1;
    }

    [ContextMenu("GetCoinTransform")]
    void GetCoinTransform()
    {
        // Editor helper that copies each child's local position, then deletes the children. It
        // always removes index 0 because the child count shrinks on each pass.
        int ChildCounter = transform.childCount;
        goldPosition = new Vector3[ChildCounter];
        for (int i = 0; i < ChildCounter; i++)
        {
            goldPosition[i] = transform.GetChild(i).localPosition;
        }
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
}
