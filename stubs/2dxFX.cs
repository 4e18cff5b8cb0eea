// Stand-in for the 2dxFX sprite effects: components holding only the fields the scripts set (no rendering here).
using UnityEngine;

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR, _ColorG, _ColorB;
}

public class _2dxFX_Outline : MonoBehaviour
{
    public Color _ColorX = new Color(1, 1, 0, 1);
    public float _OutLineSpread = 0.004f;
}

public class _2dxFX_GrayScale : MonoBehaviour { }

public class _2dxFX_DestroyedFX : MonoBehaviour
{
    public float Destroyed;
}

public class _2dxFX_Color : MonoBehaviour
{
    public float _Alpha = 1;
}

public class _2dxFX_ColorChange : MonoBehaviour { }
