/*
 * Rotates this object 5 degrees per frame about x while its parent car is more than 0.2 from local
 * x = 0. Once the selected car stays within that range for over 0.5 seconds, it shows and
 * refreshes the select UI.
 */
using UnityEngine;

public class Carshow_luntai : MonoBehaviour
{
    /// <summary>
    /// Set by CarShower to 1 for the previous car and -1 for the next car.
    /// </summary>
    public static int luntai_tag=1;

    private float _luntai_time;

    void Update()
    {
        if (Mathf.Abs(transform.parent.transform.localPosition.x) > 0.2f)
        {
            transform.Rotate( - 5*luntai_tag, 0, 0);
            // Resetting the timer while the car moves means only continuous rest counts.
            _luntai_time = 0;
        }
        else if (transform.parent.transform.localPosition.x <= 0.2f && transform.parent.name == "Car" + CarShower.selecetIndex)
        {
            if (GameUI.showSelectUi)
                return;

            if (!GameUI.showSelectUi)
            {
                _luntai_time += Time.deltaTime;
                if (_luntai_time > 0.5f)
                {
                    GameUI.showSelectUi = true;
                    GameUI.instance.sele_Tag.SetActiveRecursively(true);
                    GameUI.instance.changeSelect();
                    _luntai_time = 0;
                }

            }
        }
    }
}
