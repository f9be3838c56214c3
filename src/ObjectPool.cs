/*
 * Keeps inactive copies of road, AI and item prefabs so they can be reused during play instead of
 * being instantiated each time. Awake creates six name-keyed dictionaries and fills them with
 * eight clones of every prefab. addObject files any object by its name, and getObject hands out a
 * pooled copy or instantiates a fresh one. Names are grouped by their first '_' part: "Road" names
 * go to dictionaries 1–4 by the number after it, "Item" names to 5, and all others, such as AI
 * cars, to 0. The fields tmpList, obj and len are scratch state shared by every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool self;
	public GameObject[] prefabsRoad_1;
	public GameObject[] prefabsRoad_2;
	public GameObject[] prefabsRoad_3;
	public GameObject[] prefabsRoad_4;
	public GameObject[] prefabs_AI;
	public GameObject[] prefabs_Item;

    /// <summary>
    /// Counts use index 0–3 for road sets 1–4, 4 for AI and 5 for items, while the dictionaries put
    /// roads at 1–4 and AI at 0.
    /// </summary>
    private int[] prefabs_Count = new int[6];
    private Dictionary<string, List<GameObject>>[] dics = new Dictionary<string, List<GameObject>>[6];

    private Vector3 initLocation;
    private List<GameObject> tmpList;
    private Transform trans;
    private GameObject obj;
    private int len;
    void Awake()
    {
        self = this;

        for (int i = 0; i < 6; i++)
        {
            dics[i] = new Dictionary<string, List<GameObject>>();
            if (i==0)
            {
                prefabs_Count[i] = prefabsRoad_1.Length;
            }
            if (i == 1)
            {
                prefabs_Count[i] = prefabsRoad_2.Length;
            }
            if (i == 2)
            {
                prefabs_Count[i] = prefabsRoad_3.Length;
            }
            if (i == 3)
            {
                prefabs_Count[i] = prefabsRoad_4.Length;
            }
            if (i == 4)
            {
                prefabs_Count[i] = prefabs_AI.Length;
            }
            if (i == 5)
            {
                prefabs_Count[i] = prefabs_Item.Length;
            }
        }

        tmpList = new List<GameObject>();
        // Parking spot for idle objects; addObject moves returned objects here, and fresh
        // instances in getObject are created here.
        initLocation = Vector3.one * 1000;
        trans = transform;


        // Eight passes give eight clones of each prefab; for example, 3 AI prefabs become 24
        // pooled AI cars.
        for (int j = 0; j < 8; j++) {
            initObjects ();
        }
    }

    void initObjects()
    {
		len = prefabs_Count[0];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabsRoad_1 [i], initLocation, Quaternion.identity);
			// Instantiate appends "(Clone)" to names, so resetting to the prefab name keeps it
			// usable as the pool key that addObject and getObject look up.
			obj.name = prefabsRoad_1 [i].name;
			this.addObject (obj);
		}

		len = prefabs_Count[1];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabsRoad_2 [i], initLocation, Quaternion.identity);
			obj.name = prefabsRoad_2 [i].name;
			this.addObject (obj);
		}

		len = prefabs_Count[2];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabsRoad_3 [i], initLocation, Quaternion.identity);
			obj.name = prefabsRoad_3 [i].name;
			this.addObject (obj);
		}

		len = prefabs_Count[3];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabsRoad_4 [i], initLocation, Quaternion.identity);
			obj.name = prefabsRoad_4 [i].name;
			this.addObject (obj);
		}

		len = prefabs_Count[4];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabs_AI [i], initLocation, Quaternion.identity);
			obj.name = prefabs_AI [i].name;
			this.addObject (obj);
		}

		len = prefabs_Count[5];
		
		for (int i = 0; i < len; i++) {
			obj = (GameObject)Instantiate (prefabs_Item [i], initLocation, Quaternion.identity);
			obj.name = prefabs_Item [i].name;
			this.addObject (obj);
		}
    }

    public void addObject(GameObject _obj)
    {
        // Every object filed here is deactivated, moved to initLocation and parented under the
        // pool, whether it comes from initObjects or is returned by a caller such as
        // Player.ReStartAI.
        _obj.SetActiveRecursively(false);
        _obj.transform.position = initLocation;
        _obj.transform.parent = trans;

        string tag = _obj.name;
        if (tag.Split('_')[0] == "Road") {
			// Example: "Road_2_x" splits into Road, 2 and x, so it is filed in dics[2], and the
			// guard below reads prefabs_Count[1], the prefabsRoad_2 count.
			int dicIndex = int.Parse (tag.Split ('_') [1]);
			// The body returns on its first pass, so this loop only decides whether the object is
			// filed. When the group's prefab count is zero, the object is deactivated and parented
			// but kept in no list.
			for (int j = 0; j < prefabs_Count[dicIndex-1]; j++) {
				if (dics [dicIndex].TryGetValue( tag, out tmpList)) {
					tmpList.Add (_obj);
				} else {
					tmpList = new List<GameObject> ();
					tmpList.Add (_obj);
					dics [dicIndex].Add (tag, tmpList);
				}
				return;
			}
		} else if (tag.Split('_')[0] == "Item") {
			for (int j = 0; j < prefabs_Count[5]; j++) {
				if (dics[5].TryGetValue(tag, out tmpList)) {
					tmpList.Add(_obj);
				} else {
					tmpList = new List<GameObject>();
					tmpList.Add(_obj);
					dics[5].Add(tag, tmpList);
				}
				return;
			}
		} else {
            if (!_obj.gameObject)
            {
                return;
            }
			// Names that are neither Road nor Item are filed in dics[0], gated on the AI prefab
			// count.
			for (int k = 0; k < prefabs_Count[4]; k++) {
				if (dics [0].TryGetValue (tag, out tmpList)) {
					tmpList.Add (_obj);
				} else {
					tmpList = new List<GameObject> ();
					tmpList.Add (_obj);
					dics [0].Add (tag, tmpList);
				}
				return;
			}
		}
    }

    /// <summary>
    /// Returns an inactive object named _tag; the caller must position and activate it.
    /// </summary>
    public GameObject getObject(string _tag)
    {
        int dicIndex = 0;
        if (_tag.Split('_')[0] == "Road") {
			dicIndex = int.Parse(_tag.Split('_')[1]);
		}
		if (_tag.Split ('_') [0] == "Item") {
			dicIndex = 5;
		}
		// Count > 1 means the last pooled copy of each name is never handed out. With 8 copies,
		// requests 1–7 reuse objects and the 8th instantiates a new one.
		if (dics[dicIndex].TryGetValue(_tag, out tmpList) && tmpList.Count > 1)
		{
			obj = tmpList[0];
			tmpList.RemoveAt(0);
			// The object is unparented so the caller can place it in the scene; addObject
			// reparents it when it is returned.
			obj.transform.parent = null;
			return obj;
		}

		// dicIndex 0 covers every name that is neither Road nor Item, but only prefabs_AI is
		// searched for a match.
		if (dicIndex == 0)
        {
            foreach (GameObject _p in prefabs_AI)
            {
                if (_tag == _p.name)
                {
                    obj = (GameObject)Instantiate(_p, initLocation, Quaternion.identity);
                }
            }
		} else if (dicIndex == 5)
        {
            foreach (GameObject _i in prefabs_Item)
            {
                if (_tag == _i.name)
                {
                    obj = (GameObject)Instantiate(_i, initLocation, Quaternion.identity);
                }
            }
		} else
        {
            // Road prefabs are instantiated here only when their name already has a list in this
            // group, that is, when it has been pooled at least once.
            if (dics[dicIndex].TryGetValue(_tag, out tmpList))
            {
                if (dicIndex == 1)
                {
                    foreach (GameObject _p in prefabsRoad_1)
                    {
                        if (_tag == _p.name)
                        {
                            obj = (GameObject)Instantiate(_p, initLocation, Quaternion.identity);
                        }
                    }
                }
                if (dicIndex == 2)
                {
                    foreach (GameObject _p2 in prefabsRoad_2)
                    {
                        if (_tag == _p2.name)
                        {
                            obj = (GameObject)Instantiate(_p2, initLocation, Quaternion.identity);
                        }
                    }
                }
                if (dicIndex == 3)
                {
                    foreach (GameObject _p3 in prefabsRoad_3)
                    {
                        if (_tag == _p3.name)
                        {
                            obj = (GameObject)Instantiate(_p3, initLocation, Quaternion.identity);
                        }
                    }
                }
                if (dicIndex == 4)
                {
                    foreach (GameObject _p4 in prefabsRoad_4)
                    {
                        if (_tag == _p4.name)
                        {
                            obj = (GameObject)Instantiate(_p4, initLocation, Quaternion.identity);
                        }
                    }
                }
            }
		}
		
		// Fresh objects get the same name and inactive state as reused ones, so callers can treat
		// both paths alike and return them with addObject.
		obj.name = _tag;
		obj.SetActiveRecursively (false);
		return obj;
    }
}
