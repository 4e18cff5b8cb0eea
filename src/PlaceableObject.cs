/*
 * Holds a grid object's id, name and grid position, and shows selection as an endlessly looping
 * scale shake that UnSelect stops.
 */
using UnityEngine;
using EduUtils.GameUtil;
using DG.Tweening;

public class PlaceableObject : MonoBehaviour{

	public int id;
    public string objectName;
    [HideInInspector]
    public GridPoint currentPosition = GridPoint.Zero;
    private Tweener shakeTween = null;

    public void Select()
    {
        shakeTween = transform.DOShakeScale(1, new Vector3(.2f, .2f), 1, 0f).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void UnSelect()
    {
        if (shakeTween != null)
        {
            // Completes the shake before killing it, then snaps the scale back to one.
            shakeTween.Kill(true);
            shakeTween = null;
            transform.DOScale(new Vector3(1,1,1),0.01f);
        }
    }

}
