/*
 * Spins the coin 1.5 degrees about its local z axis every frame.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Transform _transform;
    void Awake()
    {
        _transform = this.gameObject.transform;
    }
    void Update()
    {
        _transform.Rotate(0, 0, 1.5f);
    }
}
