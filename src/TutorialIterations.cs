/*
 * Two tween steps driven by a caller that passes the elapsed time. ChangeScaleIterator eases
 * localScale from its value at construction toward End. MoveToPosition eases world position
 * between the points it is given. Tick returns true once TimeSinceStart reaches Lenght.
 */
using UnityEngine;
namespace TapBounce{
public class ChangeScaleIterator : IIteratorSequence
{
    public float Lenght;
    public AnimationCurve Easing;
    public Vector3 Start;
    public Vector3 End;
    public Transform Transform;

    public ChangeScaleIterator(float Lenght, AnimationCurve Easing, Vector3 end, Transform transform)
    {
        this.Lenght = Lenght;
        this.Easing = Easing;
        Start = transform.localScale;
        End = end;
        Transform = transform;
    }

    public virtual bool Tick(float TimeSinceStart)
    {
        // LerpUnclamped lets easing curves overshoot past End; on the last tick the curve is read
        // at TimeSinceStart / Lenght, which can be past 1, so that value sets the final scale.
        Transform.localScale =  Vector3.LerpUnclamped(Start, End, Easing.Evaluate(TimeSinceStart / Lenght));
        if (TimeSinceStart >= Lenght)
        {
            return true;
        }
        return false;
    }
}

public class MoveToPosition : LocalMovementSequence
{
    public MoveToPosition(float Lenght, AnimationCurve Easing, Vector3 Start, Vector3 end, Transform transform) : base(Lenght, Easing, Start, end, transform)
    {
    }

    public override bool Tick(float TimeSinceStart)
    {
        Transform.position = Vector3.LerpUnclamped(Start, End, Easing.Evaluate(TimeSinceStart / Lenght));
        if (TimeSinceStart >= Lenght)
        {
            return true;
        }
        return false;
    }
}
}
