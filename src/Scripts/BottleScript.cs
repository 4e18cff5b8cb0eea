/*
 * Gives Bottle a grayScaleEffect property that returns the effect member inherited from
 * SequenceProperty.
 */
using UnityEngine;
using EduUtils.Visual;

public class Bottle : SequenceProperty<_2dxFX_GrayScale>
{
    public _2dxFX_GrayScale grayScaleEffect => effect;
}
