/*
 * Holds static car data filled elsewhere and reports whether a car index is unlocked; a null entry
 * counts as locked.
 */
using UnityEngine; 
using System.Xml;

public class AssetsManager : MonoBehaviour {
	//汽车
	public static bool isLoad = false;
	public static CarModel[] carData = null;
	public static XmlDocument xml;

	public static void init(){
	}

	public static bool carIsUnLock(int index){
		CarModel car = AssetsManager.carData[index];
		if(car == null)
			return false;
		return car.unLock;
	}
}
