/*
 * Base component that supplies the candy template the board clones into each newly filled cell.
 */
using UnityEngine;

public abstract class ICandyGenerator : MonoBehaviour
{
    public abstract CrushCandyElement getElement();
}
