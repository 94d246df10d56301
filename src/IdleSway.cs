/*
 * Sways the object around its start position between +SwayAmount and -SwayAmount. Time ping-pongs
 * over SwayCurve.Lenght and SwayCurve's curve shapes the motion; setting time beforehand offsets
 * the phase.
 */
using UnityEngine;
namespace TapBounce{
public class IdleSway : MonoBehaviour
{
    public Vector3 SwayAmount;
    private Vector3 NegativeSwayAmount;
    private Vector3 StartPosition;
    public ChangeCurve SwayCurve;
    public float time;

    public void Start()
    {
        StartPosition = transform.position;
        NegativeSwayAmount = -SwayAmount;
    }

    private void Update()
    {
        time += Time.deltaTime;
        transform.position = StartPosition + Vector3.Lerp(SwayAmount, NegativeSwayAmount, SwayCurve.AnimationCurve.Evaluate(Mathf.PingPong(time, SwayCurve.Lenght) / SwayCurve.Lenght));
    }
}
}
