// Stand-in for the NGUI widgets the game's scripts use: nothing is drawn; each keeps its value.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIFilledSprite : MonoBehaviour
{
    public float fillAmount = 1f;
}
