/*
 * Empty MonoBehaviour with no members.
 */
using UnityEngine;

namespace TapBounce{
	public class SizeEmitterAmountChanger : MonoBehaviour {
	}
}
