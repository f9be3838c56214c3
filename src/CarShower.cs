/*
 * Lays out the child cars named Car1 to CarN in a row along local x, 20 units apart, and slides
 * the row so the selected car tweens to the origin. Awake stores the singleton and places the
 * cars, and Start copies showIndex into the selection and tweens to it. On the select screen,
 * Update tracks touch 0, and a horizontal drag over 100 pixels hides the select UI and calls
 * prevCar or nextCar. Each of these clamps the index, sets the wheel spin sign and calls tweenCar.
 * Carshow_luntai reads selecetIndex and shows the UI again once that car comes to rest.
 */
using UnityEngine;

/*展示车库场景类*/

public class CarShower : MonoBehaviour
{

    public static CarShower instance;

    /// <summary>
    /// One-based and matched against the child names Car1 to CarN.
    /// </summary>
    public static int selecetIndex = 1;

    public static int showIndex = 1;

    private Vector2 oldLocal;

    /// <summary>
    /// True while a touch is held; it is cleared after a swipe fires, so one drag moves at most one
    /// car.
    /// </summary>
    private bool teached = false;


    /// <summary>
    /// Set from the child count in initCars and used as the upper clamp in nextCar.
    /// </summary>
    private int MAX_CARS;
    private Vector3 posVec = new Vector3(0, 0, 0);

    private GameObject targetObject;

    private GameObject childObject;

    private void Awake()
    {
        instance = this;
        targetObject = gameObject;
        initCars();
    }

    private void Start()
    {
        selecetIndex = showIndex;
        Player.witch_Car = selecetIndex;
        tweenCar(1f);
    }

    private int count;
    public void initCars()
    {
        // Both this loop and tweenCar expect the children to be named Car1 to count, and
        // GameObject.Find looks them up by name.
        count = targetObject.transform.childCount;
        if (count < 1)
            return;

        MAX_CARS = count;
        for (int i = 1; i < count + 1; i++)
        {
            // Car i starts at x = -(i-1)*20, so Car1 is at 0 and Car3 is at -40.
            GameObject.Find("Car" + i).transform.localPosition = new Vector3(-(i - 1) * 20, posVec.y, posVec.z);

            iTween.ScaleTo(GameObject.Find("Car" + i), iTween.Hash("z", 1.3f, "y", 1.3f, "x", 1.3f, "time", 0.5f));
            if (i == count)
            {
                iTween.ScaleTo(GameObject.Find("Car" + i), iTween.Hash("z", 1f, "y", 1f, "x", 1f, "time", 0.5));
            }
        }
    }

    void Update()
    {
        if (Player.gameState == Constant.State_Select)
        {
            if (Input.touchCount >= 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    oldLocal.x = Input.GetTouch(0).position.x;
                    oldLocal.y = Input.GetTouch(0).position.y;

                    teached = true;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    teached = false;
                }
            }
            if (teached)
            {
                // Dragging right by more than 100 pixels selects the previous car, and index 1
                // blocks it.
                if (Input.GetTouch(0).position.x - oldLocal.x > 100)
                {
                    // Swipes are ignored while the select UI is hidden, which is the case until
                    // Carshow_luntai sees the selected car settle.
                    if (!GameUI.showSelectUi)
                        return;
                    if (selecetIndex == 1)
                        return;

                    GameUI.showSelectUi = false;
                    GameUI.instance.sele_Tag.SetActiveRecursively(false);

                    // Resetting the start point and teached keeps the same drag from firing again
                    // on the next frame.
                    oldLocal.x = Input.GetTouch(0).position.x;
                    teached = false;
                    prevCar();
                }
                else if (oldLocal.x - Input.GetTouch(0).position.x > 100)
                {
                    if (!GameUI.showSelectUi)
                        return;

                    // Forward swipes stop at index 5 here, while nextCar separately clamps to
                    // MAX_CARS.
                    if (selecetIndex == 5)
                        return;

                    GameUI.showSelectUi = false;
                    GameUI.instance.sele_Tag.SetActiveRecursively(false);

                    oldLocal.x = Input.GetTouch(0).position.x;
                    teached = false;
                    nextCar();
                }
            }
        }




    }

    /* 选择下一辆小车 并移动小车 */
    public void nextCar()
    {
        selecetIndex++;

        // When the index was already at the last car, the increment is undone and no sound or
        // tween happens.
        if (selecetIndex > MAX_CARS)
        {
            selecetIndex = MAX_CARS;
            return;
        }
        // A negative sign reverses the wheel rotation in Carshow_luntai; prevCar sets it to 1.
        Carshow_luntai.luntai_tag = -1;

        MusicManager.instance.ChangeCar_Play();
        tweenCar(2.5f);
    }
    /* 选择前一辆小车 并移动小车 */
    public void prevCar()
    {
        selecetIndex--;
        if (selecetIndex < 1)
        {
            selecetIndex = 1;
            return;
        }
        Carshow_luntai.luntai_tag = 1;

        MusicManager.instance.ChangeCar_Play();
        tweenCar(2.5f);
    }

    public void tweenCar(float _time)
    {
        Debug.Log("carIsUnLock:   " + AssetsManager.carIsUnLock(selecetIndex));
        // Keeps the player's car choice in step with every tween, including the one that Start
        // triggers.
        Player.witch_Car = selecetIndex;

        for (int i = 1; i < count + 1; i++)
        {

            childObject = targetObject.transform.FindChild("Car" + i).gameObject;
            if (i == selecetIndex)
            {
                // The selected car moves to posVec, which is the local origin.
                iTween.MoveTo(childObject, iTween.Hash("islocal", true, "z", posVec.z, "y", posVec.y, "x", posVec.x, "time", _time));
            }
            else
            {
                // The other cars sit 20 units apart relative to the selection; with selecetIndex
                // 3, Car1 goes to x = 40 and Car5 goes to x = -40.
                iTween.MoveTo(childObject, iTween.Hash("islocal", true, "z", 0, "y", 0, "x", -(i - selecetIndex) * 20, "time", _time));
            }
        }
    }




    public int showWitch()
    {
        return 0;
    }


}//end onClass
