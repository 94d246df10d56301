/*
 * A Cannon that, on Explode, hides its graphics, swaps its ambient particles for launch particles
 * and fires shotAmount missiles in a fan. Pressing Space plays the BombExplosion animator state in
 * place of the base Update.
 */
using UnityEngine;

namespace TapBounce{
public class Bomb : Cannon {
	public int shotAmount;
	public float RotationSpread;
	public float StartShotRotation;
	public ParticleSystem LaunchParticles;
	public ParticleSystem AmbientParticles;
	public Transform graphicsTransform;
	protected override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			animator.Play("BombExplosion");
		}
	}
	public void Explode()
	{
		AmbientParticles.Stop();
		graphicsTransform.gameObject.SetActive(false);
		LaunchParticles.Play();
		Fire();
	}
	public override void Fire()
	{
		for(int i =0;i < shotAmount;i++)
		{
			Missile missile = FetchMissile();
			// A shot is skipped when FetchMissile returns null, so fewer missiles may fly than
			// shotAmount.
			if(missile != null)
			{
				missile.gameObject.SetActive(true);
				missile.transform.position = firingPoint.position;
				// Each angle is RotationSpread steps from StartShotRotation. For example, 4 shots
				// with spread 90 and start 45 fly at 45, 135, 225 and 315 degrees.
				float shotAngle = RotationSpread*i + StartShotRotation;
				missile.Launch(new Vector2(Mathf.Cos(shotAngle*Mathf.Deg2Rad),Mathf.Sin(shotAngle*Mathf.Deg2Rad))*speed,0f);
			}

		}
	}
	
}
}
