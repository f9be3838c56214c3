/*
 * Each frame, this sets the AI component's x_Ai from one of its stored alternatives, chosen by
 * travel direction and by position relative to RoadManager's change markers. Cars that are
 * inactive or have Boom_tag set are skipped. Direction 1 picks between x_Ai_s and x_Ai_n, and
 * direction -1 between x_Ai_d and x_Ai_n. ChangePos_1 is tested first and then ChangePos_2; when
 * neither marker exists, the static AI.IN_OUT flag decides.
 */
using UnityEngine;


public class ChangeRoad : MonoBehaviour 
{
    void Update()
    {
        if (!transform.gameObject.active)
            return;
        // Once Boom_tag is set, x_Ai keeps whatever value it last had.
        if (transform.GetComponent<AI>().Boom_tag)
            return;


        if (transform.GetComponent<AI>().directionAi == 1)
        {
            if (RoadManager.instance.ChangePos_1 != null)
            {
                // Past ChangePos_1 in z the alternate value is used; with the marker at z 100, a
                // car at z 120 gets x_Ai_s and a car at z 90 gets x_Ai_n.
                if (transform.position.z > RoadManager.instance.ChangePos_1.position.z)
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_s;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }
            }
            else if (RoadManager.instance.ChangePos_2 != null)
            {
                // This comparison runs the other way from ChangePos_1: the alternate value applies
                // before ChangePos_2 (smaller z) and x_Ai_n applies from it onward.
                if (transform.position.z < RoadManager.instance.ChangePos_2.position.z)
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_s;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }
            }
            else if (RoadManager.instance.ChangePos_1 == null && RoadManager.instance.ChangePos_2 == null)
            {
                // Because IN_OUT is static, every AI car makes the same choice here.
                if (AI.IN_OUT)
                {

                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_s;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }

            }

        }
        else if (transform.GetComponent<AI>().directionAi == -1)
        {
            if (RoadManager.instance.ChangePos_1 != null)
            {
                // These are the same marker tests as for direction 1, but they use x_Ai_d as the
                // alternate value.
                if (transform.position.z > RoadManager.instance.ChangePos_1.position.z)
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_d;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }
            }
            else if (RoadManager.instance.ChangePos_2 != null)
            {
                if (transform.position.z < RoadManager.instance.ChangePos_2.position.z)
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_d;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }
            }
            else if (RoadManager.instance.ChangePos_1 == null && RoadManager.instance.ChangePos_2 == null)
            {
                if (AI.IN_OUT)
                {

                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_d;
                }
                else
                {
                    transform.GetComponent<AI>().x_Ai = transform.GetComponent<AI>().x_Ai_n;
                }

            }
        }
    }


}
