/*
 * Keeps the player's daily best score and distance in PlayerPrefs, reports results after a run and
 * loads the online leaderboard. Read resets both bests when the stored day-of-month differs from
 * today. SaveScore and SaveDistance compare against the stored value and write only improvements.
 * HandlePlayerScoreOnDie sends status text to a stored callback. onGotBeatOver parses a
 * percent_points reply, sends its text through that same callback and caches both numbers for
 * getBeatInfo. GetGameRank stores a callback that onGotRankInfo invokes after parsing the server
 * JSON.
 */
using UnityEngine;
using System;
using LitJson;

public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Points to the last RankManager that ran Awake.
    /// </summary>
    public static RankManager instance = null;
    public static int MaxRank = 10;

    public int highestScore;			// 历史最高分
    public int highestDistance;		        // 历史最远距离

    public AldeniaManager aldeniaManger;

    /// <summary>
    /// Display strings filled by onGotRankInfo; overTime ends up as a day, hour and minute string.
    /// </summary>
    public string overTime = "0";
    public string userCount = "0";
    public string imageUrl = "http://";
    public AldeniaUserInfo mUserInfo;
    public AldeniaUserInfo[] rankUsersInfo;

    public delegate void OnHandlePlayerScoreOnDieCallback(string info);
    /// <summary>
    /// Kept between HandlePlayerScoreOnDie and onGotBeatOver, so a later reply reaches the same
    /// caller.
    /// </summary>
    private OnHandlePlayerScoreOnDieCallback handleScoreCallback;
    private string detail = "0";

    public delegate void OnServiceCallback();
    private OnServiceCallback getGameRankCallback;


    #region 初始化读取数据信息
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        aldeniaManger = AldeniaManager.instance;
        Read();
    }
    #endregion
    public int getRankScore(int id)
    {
        return 0;
    }
    /// <summary>
    /// 初始化读取数据信息
    /// </summary>
    void Read()
    {
        // Compares only the day of the month. A missing key reads 0, which matches no day from 1
        // to 31, so the first run always resets.
        if (PlayerPrefs.GetInt("highestScoreDay") != DateTime.Now.Day)
        {
            PlayerPrefs.SetInt("highestScoreDay", DateTime.Now.Day);

            // Values are stored encoded and are decoded and parsed on every read, so the decoded
            // text must be an integer string.
            PlayerPrefs.SetString("highestScore", MD5Code.Encode("0"));
            PlayerPrefs.SetString("highestDistance", MD5Code.Encode("0"));
        }

        highestScore = int.Parse(MD5Code.Decode(PlayerPrefs.GetString("highestScore", MD5Code.Encode("0"))));	// 今天最高分
        highestDistance = int.Parse(MD5Code.Decode(PlayerPrefs.GetString("highestDistance", MD5Code.Encode("0"))));	// 今天最远距离

    }
    /// <summary>
    /// 保存成绩数据
    /// </summary>
    public bool SaveScore(int score)
    {
        // Compares with the stored value, not with the highestScore field. A tie, such as 500
        // against 500, returns false and writes nothing.
        int savedScore = int.Parse(MD5Code.Decode(PlayerPrefs.GetString("highestScore", MD5Code.Encode("0"))));
        Debug.Log("SaveScore: highestScore:" + savedScore + " new Score:" + score);
        if (score > savedScore)
        {
            Debug.Log("New Record: " + score);
            // Stores the day along with the score, so Read treats this record as today's.
            PlayerPrefs.SetInt("highestScoreDay", DateTime.Now.Day);
            PlayerPrefs.SetString("highestScore", MD5Code.Encode(score.ToString()));
            highestScore = score;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 保存距离
    /// </summary>
    public bool SaveDistance(int dis)
    {
        // Unlike SaveScore, this does not update the stored day; Read's day check governs both
        // values.
        int savedDistance = int.Parse(MD5Code.Decode(PlayerPrefs.GetString("highestDistance", MD5Code.Encode("0"))));
        Debug.Log("SaveDistance: highestDistance:" + savedDistance + " new Distance:" + dis);
        if (dis > savedDistance)
        {
            Debug.Log("New Record: " + dis);
            PlayerPrefs.SetString("highestDistance", MD5Code.Encode(dis.ToString()));
            highestDistance = dis;
            return true;
        }
        return false;
    }

    //score 是没有加总距离的分数
    public void HandlePlayerScoreOnGameOver(int score)
    {
        // Fires when score reaches or beats the current best, but submits highestScore, which
        // equals score only if SaveScore has already stored it.
        if (highestScore <= score)
        {
            Debug.Log("uploadScore:highestScore:" + highestScore + " score:" + score);
            SDKManager.instance.sdkInstance.SubmitScore(highestScore);
        }
    }
    /// <summary>
    /// 处理玩家死亡后得分
    /// 先获取成绩，再请求服务器信息
    /// </summary>
    public void HandlePlayerScoreOnDie(OnHandlePlayerScoreOnDieCallback callBack = null)
    {
        // Every exception is logged and dropped, so the callback may never get a final message.
        try
        {
            handleScoreCallback = callBack;
            // With no connection, the callback gets a single offline message and nothing is saved.
            if (!aldeniaManger.aldeniaSDK.IsHaveInternet)
            {
                detail = "[000000]网络不通!\n无法获取您的排行信息！[-]";
                if (handleScoreCallback != null)
                {
                    handleScoreCallback(detail);
                }
                return;
            }
            // Callers get this interim message first. A second message follows from the branches
            // below, or later from onGotBeatOver.
            detail = "[000000]网络连接中...[-]";
            if (handleScoreCallback != null)
            {
                handleScoreCallback(detail);
            }
            int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
            int distance = LTUIInterface.instance.GetPlayerRunDistance();
            // Distance is saved in every case; only a new best score goes to the SDK for a beat
            // rate.
            SaveDistance(distance);
            if (SaveScore(score))
            {
                // No final message is sent here; onGotBeatOver sends one when it is called with a
                // reply.
                AldeniaManager.instance.aldeniaSDK.getBeatRat(score);
            }
            else
            {
                // With no new record, the percentage is estimated locally and shown with two
                // decimals.
                detail = "[000000]恭喜你成功打败全国[ff0000]" + string.Format("{0:f2}", getBeatInfo(score)) + "%的玩家。";
                if (handleScoreCallback != null)
                {
                    handleScoreCallback(detail);
                }
                return;
            }

        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// 获得在打败服务器和总人数的值
    /// </summary>
    public float getBeatInfo(int score)
    {
        //0:percent1;1:leaveScore2;
        float[] info = new float[2];
        // Falls back to random values when nothing is cached, so two calls before any server reply
        // can give different results.
        info[0] = PlayerPrefs.GetInt("beat_percent", UnityEngine.Random.Range(30, 95));
        info[1] = PlayerPrefs.GetInt("beat_leaveScore", UnityEngine.Random.Range(20000, 40000));
        // Example: percent 50 and leaveScore 30000 give 600 points per percent, so score 12000
        // yields 20. The result is clamped to the range 1 to 100.
        float toPercentValue = info[1] / info[0];
        return Mathf.Min(100, Mathf.Max(1, score / toPercentValue));
    }
    /// <summary>
    /// 客户端获得服务器超过玩家数据
    /// </summary>
    public void onGotBeatOver(string info)
    {
        Debug.Log("onGotBeatOver.");
        if (info != null && info.Length > 0)
        {
            // Expects percent_points, for example 85%_1200. The first part is shown as it is, and
            // the second is the points still needed; zero or less means first place.
            string[] strs = info.Split("_"[0]);
            if (strs.Length > 1)
            {
                if (int.Parse(strs[1]) <= 0)
                {
                    detail = "[000000]恭喜你成功打败全国[ff0000]所有玩家[-]。\n成为第一名！";
                }
                else
                {
                    detail = "[000000]你已经超过了全国[ff0000]" + strs[0] + "[-]的玩家。\n距离第一名还差" + strs[1] + "积分。";
                }
                // The percent sign is stripped before caching, so the example stores 85 and 1200
                // for getBeatInfo.
                setBeatInfo(int.Parse(strs[0].Replace("%", string.Empty)), int.Parse(strs[1]));
                Debug.Log("handleScoreCallback:" + handleScoreCallback);
                if (handleScoreCallback != null)
                {
                    handleScoreCallback(detail);
                }
            }
        }
    }

    private void setBeatInfo(int percent, int leaveScore)
    {
        PlayerPrefs.SetInt("beat_percent", percent);
        PlayerPrefs.SetInt("beat_leaveScore", leaveScore);
    }

    /// <summary>
    /// 获取主角排名及其他用户信息
    /// </summary>
    public void GetGameRank(OnServiceCallback callBack)
    {
        // Resets prior results, so a failed or partial reply leaves an empty user and no rank
        // list.
        mUserInfo = new AldeniaUserInfo();
        rankUsersInfo = null;
        getGameRankCallback = callBack;
        aldeniaManger.aldeniaSDK.getGameRank(onGotRankInfo);
    }

    public void onGotRankInfo(string data)
    {
        Debug.Log("RankManager ---------->" );
        Debug.Log("onGotRankInfo----------------->");
        Debug.Log("data:" + data);

        // An empty reply returns before getGameRankCallback is called, so the caller is not
        // notified.
        if (data.Length == 0)
        {
            return;
        }

        JsonData jsonobject = JsonMapper.ToObject(data);
        // Any status other than 1 skips parsing but still calls the callback at the end.
        if (jsonobject["status"].ToString() == "1")
        {
            jsonobject = jsonobject["data"];

            // time is in seconds and is converted by GetTimeFormatStr.
            overTime = jsonobject["time"] + "";
            Debug.Log("Over Time Seconds:" + overTime.ToString());
            overTime = this.GetTimeFormatStr(int.Parse(overTime));
            Debug.Log("Over Time :" + overTime);
            // When reading count throws, a fixed label is shown instead.
            try
            {
                userCount = jsonobject["count"] + "";
                Debug.Log("User Count:" + userCount);
            }
            catch
            {
                userCount = "100000+";
                Debug.Log("count get error.");
            }
            imageUrl = jsonobject["images"].ToString();
            Debug.Log("imageUrl :" + imageUrl);


            JsonData mJson = jsonobject["myrank"];
            JsonData othersJson = jsonobject["rank"];

            Debug.Log(jsonobject["myrank"].ToString()+"||||"+jsonobject["myrank"].IsObject+"||||"+jsonobject["myrank"].IsBoolean);
            // myrank is an object only when the player is ranked. Otherwise the local best score
            // is submitted through the SDK.
            if (jsonobject["myrank"].IsObject)
            {
                mUserInfo.mySelf = true;
                mUserInfo.nickName = "我";
                mUserInfo.score = mJson["score"] + "";
                mUserInfo.rank = int.Parse(mJson["rank"] + "");
            }
            else 
            {
                SDKManager.instance.sdkInstance.SubmitScore(RankManager.instance.highestScore);
            }

            mUserInfo.LogShow();

            if (othersJson.IsArray)
            {
                Debug.Log("allRankJson:" + othersJson.ToString());
                //collect Data
                rankUsersInfo = new AldeniaUserInfo[othersJson.Count];
                // A bad entry stops the loop. Earlier entries are kept and later slots stay null.
                try
                {
                    for (int i = 0; i < othersJson.Count; i++)
                    {
                        AldeniaUserInfo jsonInfo = new AldeniaUserInfo();
                        jsonInfo.userId = othersJson[i]["uid"] + "";
                        jsonInfo.nickName = othersJson[i]["nickname"] + "";
                        jsonInfo.score = othersJson[i]["score"] + "";
                        jsonInfo.rank = int.Parse(othersJson[i]["rank"] + "");
                        jsonInfo.LogShow();
                        rankUsersInfo[i] = jsonInfo;
                    }
                }
                catch
                {
                    Debug.Log("allRankJson error.");
                }
            }
        }
        getGameRankCallback();
    }

    /// <summary>
    /// Example: 90061 seconds is 1 day, 1 hour and 1 minute; leftover seconds are dropped.
    /// </summary>
    public string GetTimeFormatStr(int time)
    {
        int day = time / 86400;
        int hour = (time % 86400) / 3600;
        int minute = (time % 3600) / 60;
        string timeStr = day + "天" + hour + "时" + minute + "分";
        return timeStr;
    }
}
