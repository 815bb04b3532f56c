// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprites in (no art here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
