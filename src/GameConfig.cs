/*
 * Keeps the three best runs and the per-car settings in PlayerPrefs, and copies the car settings
 * into AssetsManager.carData. checkTop loads or creates three score, coin and distance slots, then
 * SortScore places the new run and writes the first three back. getLocalConfig splits each car
 * string into a CarModel. On a first run it wipes PlayerPrefs, seeds the defaults and calls itself
 * again. unlockCar sets a car's unlock field in localData and PlayerPrefs, then refreshes the
 * selection screen through GameUI.instance, so that instance must already exist.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameConfig : MonoBehaviour
{
    private static string[] ConfigInfo = null;
    private static int[] scoreList;
    /// <summary>
    /// Default car strings in car order, split by getLocalConfig as
    /// name|life|aSpeed|maxSpeed|control|price|unlocked; entry i is stored under the key
    /// "CarModel"+(i+1).
    /// </summary>
    private static string[] localData = new string[] {
    "car1|1|1|1|1|0|1",//木
    "car2|2|2|2|2|750|0",//青龙
    "car3|3|3|3|3|2000|0",//朱雀
    "car4|4|4|4|4|5000|0",//白虎
    "car5|5|5|5|5|10000|0",//玄冥
    "car6|6|6|6|6|100000|0",//金蛇
    };
    /*
     * 发布前需要修改的版本信息ZH
     * */
    public static string version = "zh_1.0";
   public static List<int> topScoreList = null;
   public static List<int> topCoinList = null;
   public static List<int> topDisList = null;
   /// <summary>
   /// Recreates all three lists from PlayerPrefs on every call, so whatever they held before is
   /// dropped.
   /// </summary>
   public  static void checkTop(int score,int coin,int dis)
    {       
        topScoreList = new List<int>();
        topCoinList = new List<int>();
        topDisList = new List<int>();
        if (PlayerPrefs.HasKey("topNum"))
        {
            int topNum = PlayerPrefs.GetInt("topNum");
            for(int i=0;i<topNum;i++)
            {
                topScoreList.Add(PlayerPrefs.GetInt("topScore" + i));
                topCoinList.Add(PlayerPrefs.GetInt("topCoin" + i));
                topDisList.Add(PlayerPrefs.GetInt("topDis" + i));
            }
        }
        else
        {
            // First run: three zeroed slots are created so SortScore can always index entries 0 to
            // 2.
            PlayerPrefs.SetInt("topNum", 3);
            int topNum = PlayerPrefs.GetInt("topNum");
            for (int i = 0; i < topNum; i++)
            {
                PlayerPrefs.SetInt("topScore" + i,0);
                PlayerPrefs.SetInt("topCoin" + i, 0);
                PlayerPrefs.SetInt("topDis" + i,0);

                topScoreList.Add(PlayerPrefs.GetInt("topScore" + i));
                topCoinList.Add(PlayerPrefs.GetInt("topCoin" + i));
                topDisList.Add(PlayerPrefs.GetInt("topDis" + i));

            }
        }
        SortScore(score, coin, dis);
    }
    /// <summary>
    /// Inserts the run in front of the first stored score it beats and puts coin and distance at
    /// the same index so the three lists stay aligned. Example: scores 500,300,100 and a run of 400
    /// give 500,400,300,100; only indexes 0 to 2 are saved, so the old third place drops off. A
    /// score at or below the third is not inserted.
    /// </summary>
    static void SortScore(int _score,int _Coin,int _Dis)
    {
        if(_score>topScoreList[0])
        {
            topScoreList.Insert(0,_score);
            topCoinList.Insert(0,_Coin);
            topDisList.Insert(0, _Dis);
        }
        else if (_score > topScoreList[1] && _score <=topScoreList[0])
        {
            topScoreList.Insert(1, _score);
            topCoinList.Insert(1, _Coin);
            topDisList.Insert(1, _Dis);
        }
        else if (_score > topScoreList[2] && _score <= topScoreList[1])
        {
            topScoreList.Insert(2, _score);
            topCoinList.Insert(2, _Coin);
            topDisList.Insert(2, _Dis);
        }
        PlayerPrefs.SetInt("topScore0", topScoreList[0]);
        PlayerPrefs.SetInt("topScore1", topScoreList[1]);
        PlayerPrefs.SetInt("topScore2", topScoreList[2]);

        PlayerPrefs.SetInt("topCoin0", topCoinList[0]);
        PlayerPrefs.SetInt("topCoin1", topCoinList[1]);
        PlayerPrefs.SetInt("topCoin2", topCoinList[2]);

        PlayerPrefs.SetInt("topDis0", topDisList[0]);
        PlayerPrefs.SetInt("topDis1", topDisList[1]);
        PlayerPrefs.SetInt("topDis2", topDisList[2]);
    }
    #region 管理
    /// <summary>
    /// Fills the cache on the first call only, so later calls return the same array even if
    /// PlayerPrefs changes. getLocalConfig runs first so the keys are seeded, and a stored string
    /// takes precedence over the default.
    /// </summary>
    public static string[] getConfig()
    {
        if (ConfigInfo == null)
        {
            ConfigInfo = new string[localData.Length];
            getLocalConfig();
            for (int i = 0; i < localData.Length; i++)
            {
                ConfigInfo[i] = PlayerPrefs.GetString("CarModel" + (i + 1), localData[i]);
            }
        }
        return ConfigInfo;
    }

    /// <summary>
    /// 从本地打包的模型中获得信息
    /// </summary>
    public static void getLocalConfig()
    {
        //如果第一次登陆，在本地缓存数据
        if (PlayerPrefs.HasKey("FirstWrite"))
        {
            // Seven slots with cars at indexes 1 to 6, so CarShower indexes are used directly and
            // slot 0 stays null.
            AssetsManager.carData = new CarModel[7];
            for (int i = 1; i < localData.Length+1; i++)
            {                
                var carConfig = PlayerPrefs.GetString("CarModel" + i, localData[i-1]);
                    
                    var key = new char[] { '|' };
                    //切分
                    var pdat = carConfig.Split(key);
                    //创建车辆模型的对象
                    var model = new CarModel();
                    model.carName = pdat[0];
                    model.life = pdat[1];
                    model.aSpeed = pdat[2];
                    model.maxSpeed = pdat[3];
                    model.control = pdat[4];
                    model.price = pdat[5];
                    // The loop runs upward, so showIndex ends at the highest unlocked car; with
                    // the defaults only car1 has the flag, which gives 1.
                    model.unLock = (pdat[6] == "1");
                    if (model.unLock)
                    {
                        CarShower.showIndex = i;
                    }
                    AssetsManager.carData[i] = model;
            }
           
        }
        else
        {
            // DeleteAll clears every key, including the top records and coins, before the defaults
            // are written; the recursive call then finds FirstWrite and takes the parsing branch.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("FirstWrite", "1");
            for (int i = 0; i < localData.Length; i++)
            {
                PlayerPrefs.SetString("CarModel" + (i + 1), localData[i]);
            }
            getLocalConfig();
        }
    }
    #endregion

    /// <summary>
    /// Unlocks the car.
    /// </summary>
    public static void unlockCar()
    {
        // selecetIndex is 1-based: it indexes carData directly and localData at index-1.
        var curModel = AssetsManager.carData[CarShower.selecetIndex];
        curModel.unLock = true;
        AssetsManager.carData[CarShower.selecetIndex] = curModel;

        // The flag is set on the in-memory localData string, not on the PlayerPrefs copy, and the
        // result is written to both. Example: "car3|3|3|3|3|2000|0" becomes "car3|3|3|3|3|2000|1".
        var config = localData[CarShower.selecetIndex-1];
        var key = new char[] { '|' };
        var pdat = config.Split(key);
        pdat[6] = "1";
        // The car just unlocked becomes the one shown when returning to the garage.
        CarShower.showIndex = CarShower.selecetIndex;
        Debug.Log("showIndex" + CarShower.showIndex);
        var unlockedConfig = pdat[0] + "|"+pdat[1]+"|"+pdat[2]+"|"+pdat[3]+
            "|" +pdat[4]+ "|" +pdat[5] +"|" +pdat[6] ;
        localData[CarShower.selecetIndex-1] = unlockedConfig;
        //存储车辆信息
        PlayerPrefs.SetString("CarModel" + CarShower.selecetIndex, localData[CarShower.selecetIndex-1]);

        GameUI.instance.changeSelect();
    }
}
