/*
 * Resolves collisions between this car and AI cars, but only while the game is in State_Normal.
 * Only the first contact point is used, and a hit on this car's wheels is ignored. Otherwise a
 * sound plays, a huohua effect is spawned at the contact, and the AI's Level is compared with this
 * car's Car._Level. A much stronger AI is flagged Boom_tag and, on a BF or BH hit, drains
 * PlayerLife.life. In every other case, the zone struck on the AI (L, R, BF or BH) decides whether
 * life gains or loses the AI's Oil_Make and what impulse throws the AI.
 */
using UnityEngine;

public class PP : MonoBehaviour {
    public Transform[] _trans;
    public GameObject huohua;
    private int AI_Level;
	private int P_Level;
    private Vector3 pos;
    private ContactPoint contact;

    void OnCollisionEnter(Collision other)
    {
		// Collisions in any other state, such as Ready or Reset, have no effect at all.
		if (Player.gameState != Constant.State_Normal) {
			return;
		}

        // Both sides are taken at their root, so tags and components are read from the whole car
        // rather than from the child collider that was hit.
        Transform _other = other.transform.root;
        Transform _self = this.transform.root;
        if (_other.transform.tag == "AI")
        {
            // The loop exits on the first contact. If that contact's collider on this car sits
            // under Wheels, the whole collision is dropped; otherwise that contact alone sets pos
            // and contact.
            foreach (ContactPoint c in other.contacts)
            {
                if (c.thisCollider.transform.parent.name == "Wheels")
                {
                    return;
                }
                if (c.thisCollider.transform.parent.name != "Wheels")
                {
                    pos = c.point;
                    contact = c;
                    break;
                }
            }
            MusicManager.instance.PP_Sounds_Play();
            GameObject obj = (GameObject)Instantiate(huohua, pos, Quaternion.identity);
            obj.transform.parent = _self;
            // An AI already flagged Boom_tag gets only the sound and sparks, so later hits do not
            // score it again.
            if (_other.transform.GetComponent<AI>().Boom_tag == true)
            {
                return;
            }
            if (_other.transform.GetComponent<AI>().ai_yan == false)
            {
                _other.transform.GetComponent<AI>().ai_yan = true;
            }

            AI_Level = _other.transform.GetComponent<AI>().Level;
			P_Level = _self.transform.GetComponent<Car>()._Level;
            float hitSpeed = other.relativeVelocity.magnitude;
            Debug.Log(contact.otherCollider.name);
            // Example: P_Level 3 against AI_Level 5 meets AI_Level >= P_Level + 2, and so does any
            // level 11 AI or a level 9 AI above the player. This branch returns early, so zha is
            // not set.
            if (AI_Level == 11 || (AI_Level == 9 && P_Level < AI_Level) || (AI_Level >= P_Level + 2))
            {
                _other.transform.GetComponent<AI>().Boom_tag = true;
                if (contact.otherCollider.name == "BF")
                {
                    int life = _other.transform.GetComponent<AI>().Oil_Make;
					// The drain is capped at 200, so Oil_Make 350 costs 200 and Oil_Make 120 costs
					// 120.
					PlayerLife.life -= life > 200 ? 200 : life;
                }
                if (contact.otherCollider.name == "BH")
                {
                    int life = _other.transform.GetComponent<AI>().Oil_Make;
					PlayerLife.life -= life > 200 ? 200 : life;
                }
                return;
            }
            // Below this point every zone flags Boom_tag, except BF and BH when the player's level
            // is lower and the AI faces the matching way; those cases only cost capped life. A
            // forward.z of exactly 0 matches no facing.
            if (contact.otherCollider.name == "L")
            {
                Debug.Log("dasfdaf");
                // The x sign of the sideways push flips with the AI's facing, and R uses the
                // opposite signs of L, so for the same facing L and R push opposite ways.
                if (_other.forward.z < 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
					if (_other.transform.GetComponent<AI>().Boom_tag == true) {
						// hitSpeed is the collision speed, so a faster impact gives a stronger push
						// along z.
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (-35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
					}
                }
                else if (_other.forward.z > 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
					if (_other.transform.GetComponent<AI>().Boom_tag == true) {
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
					}
                }
                // rate_tag records the side struck, 1 for L and 2 for R, whatever the facing.
                _other.GetComponent<AI>().rate_tag = 1;
            }
            else if (contact.otherCollider.name == "R")
            {
                if (_other.forward.z < 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
					if (_other.transform.GetComponent<AI>().Boom_tag == true) {
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
					}
                }
                else if (_other.forward.z > 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
					if (_other.transform.GetComponent<AI>().Boom_tag == true) {
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (-35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
					}
                }
                _other.GetComponent<AI>().rate_tag = 2;
            }
            else if (contact.otherCollider.name == "BF")
            {
                if (_other.forward.z < 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
						// The sideways push points away from the contact: a hit at a larger x than
						// the AI's centre pushes toward negative x.
						if (pos.x > _other.transform.position.x) {
							_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (-25000f, 35000f, hitSpeed * 1500f), pos, ForceMode.Impulse);
						} else {
							_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (25000f, 35000f, hitSpeed * 1500f), pos, ForceMode.Impulse);
						}
					} else {
						// Without Boom_tag, the AI is neither pushed nor scored, so a later
						// collision with it can still be resolved.
						int life = _other.transform.GetComponent<AI>().Oil_Make;
						PlayerLife.life -= life > 200 ? 200 : life;
					}
                }
                else if (_other.forward.z > 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
                    if (pos.x > _other.transform.position.x)
                    {
                        _other.GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(-35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
                    }
                    else
                    {
                        _other.GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(35000f, 55000f, hitSpeed * 600f), pos, ForceMode.Impulse);
                    }
                }
            }
            else if (contact.otherCollider.name == "BH")
            {
                if (_other.forward.z > 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
						if (pos.x > _other.transform.position.x) {
							// BH impulses go only up and along z; for example, hitSpeed 4 gives a
							// z push of 20000.
							_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (0f, 35000f, hitSpeed * 5000f), pos, ForceMode.Impulse);
						} else {
							_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (0f, 35000f, hitSpeed * 5000f), pos, ForceMode.Impulse);
						}
					} else {
						int life = _other.transform.GetComponent<AI>().Oil_Make;
						PlayerLife.life -= life > 200 ? 200 : life;
					}
                }
                else if (_other.forward.z < 0)
                {
					if (P_Level >= AI_Level) {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					} else {
						_other.transform.GetComponent<AI>().Boom_tag = true;
						PlayerLife.life += _other.transform.GetComponent<AI>().Oil_Make;
					}
					if (pos.x > _other.transform.position.x) {
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (0f, 35000f, hitSpeed * 5000f), pos, ForceMode.Impulse);
					} else {
						_other.GetComponent<Rigidbody>().AddForceAtPosition (new Vector3 (0f, 35000f, hitSpeed * 5000f), pos, ForceMode.Impulse);
					}
                }
            }

            if (_other.transform.GetComponent<AI>().Boom_tag == true)
            {
				// zha becomes 1 below level 6 and 2 above it; a level 6 AI keeps its current zha.
				if (AI_Level < 6) {
					_other.transform.GetComponent<AI>().zha = 1;
				} else if(AI_Level > 6) {
					_other.transform.GetComponent<AI>().zha = 2;
				}
            }
        }
        return;
    }
}
