using UnityEngine;
namespace TapBounce{
/// <summary>
/// Moves a transform's local position from Start to End over Lenght seconds along the Easing curve.
/// </summary>
public class LocalMovementSequence : IIteratorSequence
{
    public float Lenght;
    public AnimationCurve Easing;
    public Vector3 Start;
    public Vector3 End;
    public Transform Transform;

    public LocalMovementSequence(float Lenght, AnimationCurve Easing, Vector3 Start, Vector3 end, Transform transform)
    {
        this.Lenght = Lenght;
        this.Easing = Easing;
        this.Start = Start;
        End = end;
        Transform = transform;
    }

    public virtual bool Tick(float TimeSinceStart)
    {
        Transform.localPosition = Vector3.LerpUnclamped(Start, End, Easing.Evaluate(TimeSinceStart / Lenght));
        return TimeSinceStart >= Lenght;
    }
}
}
