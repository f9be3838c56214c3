/*
 * Builds an endless chain of pooled road pieces that cycles through categories 0, 1, 2 and 3, then
 * back to 0. Awake records, for each template in _Road, its name and the offset from its "star"
 * child to its root. Each piece is fetched from ObjectPool by the name at index category*4 +
 * number and placed so that its star meets lastRoadP, which is the previous piece's "end". Start
 * resets the section counters and lays ROAD_SINGLE_NUM category-0 pieces; after that, each
 * UpdateRoad call recycles a used piece and appends the next one. SmoothFollow reads each piece's
 * SmoothMove index and updates the pass and victory counters here.
 */
using UnityEngine;
using System;

public class RoadManager : MonoBehaviour {

    public int ROAD_SINGLE_NUM = 9;

    /// <summary>
    /// Indexed as category*4 + number, which gives four numbers in each of four categories, so
    /// _Road must hold at most 16 templates in that order.
    /// </summary>
    public static Vector3[] roadPos = new Vector3[16];
    Vector3 _RoadPos = new Vector3(0f, 0f, 0f);
    public int RoadCate;
    public int RoadNo;
    /// <summary>
    /// These pass counters are driven by SmoothFollow's raycast. hasPass_prev starts at -1 so that
    /// the first piece index seen always counts as a new piece.
    /// </summary>
    public int ROAD_hasPass = 0;
    public int hasPass_prev = -1;
    public int hasPass_now = 0;
    int RoadCount;

    string roadName = string.Empty;
    string[] roadNames = new string[16];

    public int ROAD_NUM = 10;  //小于x单车道后出现场景分支
    public int Prob = 10;  //出现岔路口的概率

    //record the road last time instantiated position
    Vector3 lastRoadP = new Vector3(0f, 0f, 0f);
    //reference the instantiated gameobject

    public GameObject[] _Road;

    public int Victory_Time_road;  //通过的难度路段数量
    public int Victory_Time_player;  //正在通过的难度路段数量

    public int[] Roads_NUM;

    public Transform ChangePos_1;
    public Transform ChangePos_2;

    public static RoadManager instance;

    public void ResetNum() {
        Victory_Time_road = 0;
        Victory_Time_player = 0;
        // With Victory_Time_road just zeroed, this reads Roads_NUM[0]. The same capped lookup in
        // UpdateRoad needs six entries once five sections have been finished.
        ROAD_NUM = Roads_NUM[Victory_Time_road > 5 ? 5 : Victory_Time_road];
        ROAD_hasPass = 0;
        hasPass_now = 0;
        hasPass_prev = -1;
    }
    void Awake() {
        instance = this;
        getRoadPos();
    }
    void Start() {
        ResetNum();
        initRoad();
    }
    GameObject road;

    #region //取得场景中预设的位置数组
    void getRoadPos() {
        RoadCount = _Road.Length;
        if (RoadCount != 0) {
            for (int a = 0; a < RoadCount; a++) {
                // Placing a copy at lastRoadP plus this root-minus-star offset puts its star on
                // lastRoadP. For example, offset (0,0,10) and lastRoadP (0,0,50) give a root at
                // (0,0,60).
                _RoadPos = _Road[a].transform.position - _Road[a].transform.FindChild("star").transform.position;
                roadPos[a] = _RoadPos;
                roadNames[a] = _Road[a].name;
            }
        }
        // The scene object named Road is destroyed only after every offset and name has been read.
        Destroy(GameObject.Find("Road"));
    }
    #endregion

    #region  //中间单车道，在游戏场景载入时设置出来
    Vector3 _Pos;
    public void initRoad() {
        RoadCate = 0;
        // Pieces are counted down from ROAD_SINGLE_NUM-1 to 0. The first sits at the origin with
        // _index ROAD_NUM-1 and each later piece decrements it, so ROAD_NUM 10 and nine pieces
        // leave _index at 1, ready for the section's closing piece. ROAD_NUM must be at least
        // ROAD_SINGLE_NUM for UpdateRoad to reach _index 1 and 0.
        for (int a = ROAD_SINGLE_NUM - 1; a > -1; a--) {
            if (a == ROAD_SINGLE_NUM - 1) {
                RoadNo = 0;
                _Pos = new Vector3(0f, 0f, 0f);
                _index = ROAD_NUM - 1;
            } else {
                // Range's upper bound is exclusive, so this gives 0 to 2. A 1 survives only if
                // Range(1, Prob+1), which yields 1..Prob, returns 1; with Prob 10, number 1 comes
                // up 1 time in 30.
                RoadNo = UnityEngine.Random.Range(0, 3);
                if (RoadNo == 1) {
                    RoadNo = RoadNo == UnityEngine.Random.Range(1, Prob + 1) ? 1 : 0;
                }
                _Pos = lastRoadP + roadPos[RoadNo];
                _index--;
            }
            // getRoadByID only positions the pooled object; it is activated after SetInfo.
            road = getRoadByID(RoadCate, RoadNo, _Pos);
            SetInfo(road, RoadCate, RoadNo, _index);
            road.SetActiveRecursively(true);

            #region   //在场景中有火车的道路随机产生一辆
            if (RoadNo == 1) {
                // Exactly one of Bus_L and Bus_R is switched on and set moving. Both are then put
                // back at x ±20, z -9, so a reused piece starts with its buses in place.
                int _rander = UnityEngine.Random.Range(0, 2);
                if (_rander == 0) {
                    road.transform.FindChild("Bus_L").transform.GetComponent<Bus>()._move = true;
                    road.transform.FindChild("Bus_L").gameObject.SetActiveRecursively(true);

                    road.transform.FindChild("Bus_R").transform.GetComponent<Bus>()._move = false;
                    road.transform.transform.FindChild("Bus_R").gameObject.SetActiveRecursively(false);
                } else if (_rander == 1) {
                    road.transform.FindChild("Bus_L").transform.GetComponent<Bus>()._move = false;
                    road.transform.FindChild("Bus_L").gameObject.SetActiveRecursively(false);

                    road.transform.FindChild("Bus_R").transform.GetComponent<Bus>()._move = true;
                    road.transform.transform.FindChild("Bus_R").gameObject.SetActiveRecursively(true);
                }

                road.transform.FindChild("Bus_R").transform.localPosition = new Vector3(20, 0, -9);
                road.transform.FindChild("Bus_L").transform.localPosition = new Vector3(-20, 0, -9);
            }
            #endregion
            #region 重置障碍
            // foreach over a Transform visits only direct children, and every child tagged ZhangAi
            // must carry ResetZAW.
            foreach (Transform child in road.transform) {
                if (child.tag == "ZhangAi") {
                    child.GetComponent<ResetZAW>().Zaw_Reset();
                }
            }
            #endregion
            //记录最后一个路段信息    
            lastRoadP = road.transform.FindChild("end").transform.position;
        }
    }
    #endregion

    #region//根据类型和随机路段来生成场景
    GameObject getRoadByID_road;
    public GameObject getRoadByID(int category, int number, Vector3 pos) {
        // For example, category 2 with number 3 reads roadNames[11].
        roadName = roadNames[(category * 4) + number];
        getRoadByID_road = ObjectPool.self.getObject(roadName);
        getRoadByID_road.transform.position = pos;
        return getRoadByID_road;
    }
    #endregion

    /// <summary>
    /// __num receives the category and __type the road number. SmoothFollow reads index from the
    /// piece the car is on.
    /// </summary>
    public void SetInfo(GameObject __road, int __num, int __type, int __index) {
        __road.GetComponent<SmoothMove>().num = __num;
        __road.GetComponent<SmoothMove>().type = __type;
        __road.GetComponent<SmoothMove>().index = __index;
    }

    int _index;
    public bool _tag_TW;

    #region //随着车子使用过路段后，更新路段
    /// <summary>
    /// Recycles nextObj, then chooses the next piece from RoadCate and _index. Within a section,
    /// _index runs from ROAD_NUM-1 down to 0: the call that sees _index 1 places number 3 as index
    /// 0, and the call that sees 0 switches category and starts the new section with number 0. With
    /// ROAD_NUM 4, a section holds indexes 3, 2, 1 and 0.
    /// </summary>
    public void UpdateRoad(GameObject nextObj) {
        //remove the used road
        //在此处回收
        ObjectPool.self.addObject(nextObj);

        //create a new road
        if (RoadCate == 0) //在第一状态
        {
            if (_index == 0) {
                RoadCate = 1;
                RoadNo = 0;
                _index = ROAD_NUM - 1;

                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                _tag_TW = false;
                road.SetActiveRecursively(true);

                // The first piece of a category-1 section always starts with its tiewang child and
                // its ZhangAi children switched off.
                road.transform.FindChild("tiewang").gameObject.active = _tag_TW;

                foreach (Transform child in road.transform) {
                    if (child.tag == "ZhangAi") {
                        child.gameObject.SetActiveRecursively(_tag_TW);
                    }
                }

                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == 1) {
                RoadNo = 3;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);

                // Victory_Time_road counts finished sections for SmoothFollow's oil award. It is
                // raised at the end of categories 0, 2 and 3, but not 1.
                Victory_Time_road++;
                // The next two sections get half the table length, truncated, so a Roads_NUM entry
                // of 15 gives 7. Category 1 does not change ROAD_NUM, so category 2 reuses the
                // halved value.
                ROAD_NUM = (int)(Roads_NUM[Victory_Time_road > 5 ? 5 : Victory_Time_road] * 0.5f);
            } else {
                _index--;
                RoadNo = UnityEngine.Random.Range(0, 3);
                if (RoadNo == 1) {
                    // Here the upper bound is Prob rather than Prob + 1, so a 1 is kept 1 time in
                    // Prob-1, which is 1 in 9 for Prob 10.
                    RoadNo = RoadNo == UnityEngine.Random.Range(1, Prob) ? 1 : 0;
                }
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);

                #region   //在场景中有火车的道路随机产生一辆
                if (RoadNo == 1) {
                    int _rander = UnityEngine.Random.Range(0, 2);
                    if (_rander == 0) {
                        road.transform.FindChild("Bus_L").transform.GetComponent<Bus>()._move = true;
                        road.transform.FindChild("Bus_L").gameObject.SetActiveRecursively(true);

                        road.transform.FindChild("Bus_R").transform.GetComponent<Bus>()._move = false;
                        road.transform.transform.FindChild("Bus_R").gameObject.SetActiveRecursively(false);
                    } else if (_rander == 1) {
                        road.transform.FindChild("Bus_L").transform.GetComponent<Bus>()._move = false;
                        road.transform.FindChild("Bus_L").gameObject.SetActiveRecursively(false);

                        road.transform.FindChild("Bus_R").transform.GetComponent<Bus>()._move = true;
                        road.transform.transform.FindChild("Bus_R").gameObject.SetActiveRecursively(true);
                    }
                    road.transform.FindChild("Bus_R").transform.localPosition = new Vector3(20, 0, -9);
                    road.transform.FindChild("Bus_L").transform.localPosition = new Vector3(-20, 0, -9);
                }
                #endregion

                SetInfo(road, RoadCate, RoadNo, _index);
            }
        } else if (RoadCate == 1) //交叉和铁轨
          {
            if (_index == 0) {
                RoadCate = 2;
                RoadNo = 0;
                _index = ROAD_NUM - 1;

                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];

                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                // ChangePos_1 holds the scaled first piece of the category-2 section; end() in
                // SmoothFollow clears it.
                ChangePos_1 = road.transform;//更换黑白的钢结构


                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == 1) {
                RoadNo = 3;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else {
                RoadNo = UnityEngine.Random.Range(0, 3);
                // A 2 is rerolled once, so number 2 comes up 1 time in 9 instead of 1 in 3, before
                // the number-1 filter is applied.
                if (RoadNo == 2) {
                    RoadNo = UnityEngine.Random.Range(0, 3);
                }

                if (RoadNo == 1) {
                    RoadNo = RoadNo == UnityEngine.Random.Range(1, Prob + 1) ? 1 : 0;
                }
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);

                #region//有铁轨就设置出来
                // _tag_TW is cleared only when a category-1 section starts. The first number-1
                // piece from this branch sets it, so earlier pieces have tiewang and ZhangAi off,
                // while that piece and later ones from this branch have them on.
                if (RoadNo == 1 && _tag_TW == false) {
                    _tag_TW = true;
                    road.transform.FindChild("tiewang").gameObject.active = true;
                    foreach (Transform child in road.transform) {
                        if (child.tag == "ZhangAi") {
                            child.gameObject.SetActiveRecursively(_tag_TW);
                        }
                    }
                } else {
                    road.transform.FindChild("tiewang").gameObject.active = _tag_TW;

                    foreach (Transform child in road.transform) {
                        if (child.tag == "ZhangAi") {
                            child.gameObject.SetActiveRecursively(_tag_TW);
                        }
                    }
                }
                #endregion

                SetInfo(road, RoadCate, RoadNo, _index);
            }
        } else if (RoadCate == 2) //钢结构桥段
          {

            // Category 2 lays a fixed sequence by _index. With ROAD_NUM 7, indexes 6 to 0 get
            // numbers 0 (scaled 1.5), 1 (scaled 1.5), 2, 2, 1 (z mirrored), 0 (kept in
            // ChangePos_2) and 3. Branches are tested in this order, so with ROAD_NUM 4 the _index
            // 3 case is taken before the ROAD_NUM-1 case.
            if (_index == 0) {
                RoadCate = 3;
                RoadNo = 0;
                _index = ROAD_NUM - 1;

                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == 1) {
                RoadNo = 3;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);

                Victory_Time_road++;
                // Category 3 gets the full table length again.
                ROAD_NUM = Roads_NUM[Victory_Time_road > 5 ? 5 : Victory_Time_road];
            } else if (_index == 2) {
                RoadNo = 0;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];

                road = getRoadByID(RoadCate, RoadNo, _Pos);
                ChangePos_2 = road.transform;//更换黑白的钢结构

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == 3) {
                RoadNo = 1;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.transform.localScale = new Vector3(1.5f, 1.5f, -1.5f);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == ROAD_NUM - 1) {
                RoadNo = 1;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index > 3 && _index < ROAD_NUM - 1) {
                RoadNo = 2;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);

                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            }
        } else if (RoadCate == 3) //隧道
          {
            if (_index == 0) {
                // Category 3 wraps back to category 0, and this first piece gets no bus setup.
                RoadCate = 0;
                RoadNo = 0;
                _index = ROAD_NUM - 1;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);
            } else if (_index == 1) {
                RoadNo = 3;
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);
                SetInfo(road, RoadCate, RoadNo, _index);

                Victory_Time_road++;
                ROAD_NUM = Roads_NUM[Victory_Time_road > 5 ? 5 : Victory_Time_road];
            } else {
                // All three numbers are equally likely here, because there is no Prob filter.
                RoadNo = UnityEngine.Random.Range(0, 3);  //隧道左右两个状态
                _index--;
                _Pos = lastRoadP + roadPos[RoadCate * 4 + RoadNo];
                road = getRoadByID(RoadCate, RoadNo, _Pos);
                road.SetActiveRecursively(true);

                SetInfo(road, RoadCate, RoadNo, _index);
            }
        }

        #region  //重置障碍
        // This runs for whichever piece was just placed, so Zaw_Reset also reaches ZhangAi
        // children that were just deactivated.
        foreach (Transform child in road.transform) {
            if (child.tag == "ZhangAi") {
                child.GetComponent<ResetZAW>().Zaw_Reset();
            }
        }
        #endregion
        //记录最后一个路段信息
        if (RoadCate == 2 && _index == 2) {
            lastRoadP = road.transform.FindChild("star").transform.position;
        } else {
            lastRoadP = road.transform.FindChild("end").transform.position;
        }
    }
    #endregion
}
