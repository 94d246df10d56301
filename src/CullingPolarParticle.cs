/*
 * Places each particle of the attached system on a ring around the origin and stops this work
 * while the area is off camera. Each particle's direction comes from its random seed, and its
 * angle and radius are animated by remaining lifetime. A CullingGroup watches one bounding sphere
 * of 1.3 times Radius at the start position. When the sphere leaves Camera.main's view the system
 * is paused and Update is turned off, and when it comes back both resume. The group is disposed in
 * OnDestroy.
 */
using UnityEngine;

namespace TapBounce{
public class CullingPolarParticle : MonoBehaviour
{
    protected ParticleSystem systemToEdit;
    public float Radius;
    public int amountOfDirections;
    protected float degreesBetweenDirections;
    public ChangeCurve MovementOnRadius;
    public ChangeCurve RotationChangeCurve;
    public float RotationChangeAmount = 360;
    public bool prewarm;

    protected CullingGroup cullingGroup;

    protected Vector3 position;

    protected ParticleSystem.Particle[] particles;

    protected void Start()
    {
        cullingGroup = new CullingGroup();
        cullingGroup.targetCamera = Camera.main;
        // The sphere is built from the position at Start, so moving the object later leaves the
        // culling test at the old place.
        cullingGroup.SetBoundingSpheres(new BoundingSphere[] { new BoundingSphere(transform.position, Radius * 1.3f) });
        cullingGroup.SetBoundingSphereCount(1);
        cullingGroup.onStateChanged += OnCullingStateChanged;
        systemToEdit = GetComponent<ParticleSystem>();
        particles = new ParticleSystem.Particle[systemToEdit.main.maxParticles];
        degreesBetweenDirections = 360f / amountOfDirections;
        if (prewarm)
        {
            systemToEdit.Simulate(RotationChangeCurve.Lenght, true, false);
            systemToEdit.Play();
        }
    }

    protected void OnCullingStateChanged(CullingGroupEvent sphere)
    {
        if (sphere.isVisible)
        {
            systemToEdit.Play(true);
            enabled = true;
        }
        else
        {
            systemToEdit.Pause();
            enabled = false;
        }
    }

    protected virtual void Update()
    {
        // GetParticles is allocation free because we reuse the particles buffer between updates
        int numOfParticles = systemToEdit.GetParticles(particles);
        for (int i = 0; i < numOfParticles; i++)
        {
            // Example: with amountOfDirections 8, degreesBetweenDirections is 45, so a seed of 13
            // gives direction 13 % 8 = 5, that is 225 degrees.
            float angle = (particles[i].randomSeed % amountOfDirections) * degreesBetweenDirections;

            angle += RotationChangeCurve.AnimationCurve.Evaluate((particles[i].remainingLifetime / RotationChangeCurve.Lenght) % 1) * RotationChangeAmount;

            float particleRadius = MovementOnRadius.AnimationCurve.Evaluate((particles[i].remainingLifetime / MovementOnRadius.Lenght) % 1) * Radius;

            position.x = Mathf.Sin(Mathf.Deg2Rad * angle) * particleRadius;
            position.y = Mathf.Cos(Mathf.Deg2Rad * angle) * particleRadius;

            particles[i].position = position;
        }

        systemToEdit.SetParticles(particles, numOfParticles);
    }

    public void OnDestroy()
    {
        if(cullingGroup != null)
        {
            cullingGroup.Dispose();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, Radius * 1.3f);
    }
}
}
