/*
 * Places pooled pickups in the world and spawns the tag objects that show a pickup being
 * collected, positioned in screen pixels.
 */
using UnityEngine;
public class Item_Manager : MonoBehaviour
{
    private GameObject _obj;
	/// <summary>
	/// Set once when the class is first used, from the screen size at that moment.
	/// </summary>
	public static Vector2 targetPoint_coin = new Vector2(Screen.width - 650f,
		                                          Screen.height - 20f);
	public static Vector2 targetPoint_oil = new Vector2(Screen.width - 100f,
		                                   Screen.height - 20f);
    public static Item_Manager _self;
    Vector2 curPoint_coin = Vector2.zero;
	Vector2 curPoint_oil = Vector2.zero;
	public GameObject coin_tag;
	public GameObject oil_tag;

    void Awake()
    {
        _self = this;
    }

    /// <summary>
    /// Takes an object from ObjectPool by name, then sets its rotation, position and name and
    /// activates it; MakeCoin differs only in rotation.
    /// </summary>
    public GameObject MakeOil(string _str, Vector3 _pos)
    {
        _obj = ObjectPool.self.getObject(_str);
        _obj.transform.localRotation = Quaternion.Euler(315,0,180);
        _obj.transform.position = _pos;
        _obj.name = _str;
        _obj.SetActiveRecursively(true);
        return _obj;
    }

    public GameObject MakeCoin(string _str, Vector3 _pos)
    {
        _obj = ObjectPool.self.getObject(_str);
        _obj.transform.localRotation = Quaternion.Euler(270,0,0);
        _obj.transform.position = _pos;
        _obj.name = _str;
        _obj.SetActiveRecursively(true);
        return _obj;
    }

	public void ShowCoin(Vector3 _v3){
		// Converts the world position to pixels and spawns coin_tag there with z = 0, so the tag's
		// transform holds pixel coordinates rather than a world position; ShowOil does the same
		// with oil_tag.
		var point = Camera.mainCamera.WorldToScreenPoint(_v3);		
		curPoint_coin = new Vector2(point.x,point.y);

		var obj = (GameObject)Instantiate(coin_tag);
		obj.transform.position = new Vector3(point.x,point.y,0);
	}
	
	public void ShowOil(Vector3 _v3){
		var point = Camera.mainCamera.WorldToScreenPoint(_v3);		
		curPoint_oil = new Vector2(point.x,point.y);
		var obj = (GameObject)Instantiate(oil_tag);		
		obj.transform.position = new Vector3(point.x,point.y,0);
	}
	
	
}
