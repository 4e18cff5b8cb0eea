/*
 * Base for board pieces. It holds the grid position, the target cell the board moves the piece
 * toward, the type that matches compare, and the flags the board reads; subclasses supply the
 * explosion, selection visuals and bottom-row removal test.
 */
using UnityEngine;
using EduUtils.GameUtil;

public abstract class CrushCandyElement : MonoBehaviour
{
    public GridPoint position;       
    public bool matchable;
    public bool movable;
    public int type;
    public GridPoint target;
    public bool isFalling;
    public bool isBlocking;
    public bool willMoveToMatch;
    public abstract void Explode();    
    public abstract void Selected();
    public abstract void UnSelected();
    public abstract bool BottomedOut();
    
    public override string ToString()
    {
        return ("Type=" +type+" Location="+position.ToString());
    }
}
