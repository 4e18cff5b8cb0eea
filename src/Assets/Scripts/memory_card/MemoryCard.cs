/*
 * Flips a card in two tweened halves. It first turns edge-on over 0.25 s, then shows or hides the
 * registered child face, then turns back over 0.25 s. While the state is FLIPING, new flips are
 * refused until the second half ends. registerChild must run before any flip or match, since both
 * use the child.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;

public class MemoryCard : MonoBehaviour {

    public enum CardState
    {
        FLIP_SIDE,
        FACE,
        FLIPING,
    }

    public CardState state;

    bool _matched = false;
    GameObject child;
    int _childType;

	public int childType
	{
		get{
			return _childType;
		}
	}

    public bool matched
    {
        get
        {
            return _matched;
        }
        set
        {
            _matched = value;
            // Any assignment, true or false, dims both the card and its child to half alpha.
            setHalfAlpha();
        }
    }

	public void registerChild(GameObject child, int childType)
	{
		this.child = child;
		this.child.transform.parent = transform;
		this._childType = childType;
		this.child.transform.localPosition = Vector3.zero;

        this.child.SetActive(false);
	}

    public void doFlip()
    {
        
        if (state == CardState.FLIPING)
        {
            Debug.Log("cannot flip now, animation in progress");
            return;
        }

        // The state is captured before it becomes FLIPING, so the callbacks know which side the
        // card started on.
        CardState currentState = state;
        transform.DORotate(new Vector3(90, 0f), 0.25f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(
            delegate { flipHalfDone(currentState); });

        state = CardState.FLIPING;
    }

    void flipHalfDone(CardState oldState)
    {
        if (oldState == CardState.FLIP_SIDE)
        {
            child.SetActive(true);
        }
        else{
            child.SetActive(false);
        }

        // Stops tweens keyed to this game object, without completing them, before the second half
        // starts.
        DOTween.Kill(gameObject, false);

        transform.DORotate(new Vector3(0, 0f), 0.25f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(
            delegate { flipDone(oldState); });;

    }

    void flipDone(CardState oldState)
    {
        if (oldState == CardState.FLIP_SIDE)
        {
            state = CardState.FACE;
        }
        else
        {
            state = CardState.FLIP_SIDE;
        }
    }

    void setHalfAlpha()
    {
        Color c = Color.white;
        c.a = 0.5f;
        GetComponent<SpriteRenderer>().color = c;
        child.GetComponent<SpriteRenderer>().color = c;
    }
}
