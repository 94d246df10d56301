/*
 * Sets the particle emission rate in proportion to the length of the shape module, both at Start
 * and while the object is selected in the editor.
 */
using UnityEngine;

namespace TapBounce{
	public class SetEmissionBasedOnEmitterSize : MonoBehaviour {
		public float emissionPerLenght;
		// Use this for initialization
		void Start () {
			ParticleSystem targetSystem = GetComponent<ParticleSystem>();
			ParticleSystem.EmissionModule emissionModule = targetSystem.emission;
			ParticleSystem.ShapeModule shapeModule = targetSystem.shape;
			// Rate = emissionPerLenght × length, so 5 per unit over a length of 4 gives 20
			// particles per second. The module structs write straight to the system, so no
			// reassignment is needed.
			emissionModule.rateOverTime = emissionPerLenght * shapeModule.length;
		}
		private void OnDrawGizmosSelected()
		{
			ParticleSystem targetSystem = GetComponent<ParticleSystem>();
			ParticleSystem.EmissionModule emissionModule = targetSystem.emission;
			ParticleSystem.ShapeModule shapeModule = targetSystem.shape;
			// Repeated here so the editor shows the matching rate while the object is selected.
			emissionModule.rateOverTime = emissionPerLenght * shapeModule.length;
		}
	}
}
