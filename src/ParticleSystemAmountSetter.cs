/*
 * Scales the emission rate with the size of the collider found on this object or a parent:
 * baseAmount times (width + height) / baseVolume; e.g. bounds of 3 by 1 with baseVolume 2 and
 * baseAmount 10 give 20.
 */
using UnityEngine;
namespace TapBounce{
public class ParticleSystemAmountSetter : MonoBehaviour
{
    public float baseAmount;
    public float baseVolume;

    private void Start()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        Collider2D parentCollider = GetComponentInParent<Collider2D>();
        if (particleSystem != null && parentCollider != null)
        {
            float size = parentCollider.bounds.size.x + parentCollider.bounds.size.y;
            particleSystem.emissionRate = baseAmount * (size / baseVolume);
        }
    }
}
}
