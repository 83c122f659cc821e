// Stand-in for NGUI's widgets, which can't be had here: a label's text and a sprite, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UI2DSprite : MonoBehaviour { }
