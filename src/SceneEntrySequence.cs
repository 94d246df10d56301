/*
 * Component whose InitializeSequence takes a gameplay-begin callback and has an empty body.
 */
using System;
using UnityEngine;

namespace TapBounce{
public class SceneEntrySequence : MonoBehaviour {
	public void InitializeSequence(System.Action gameplayBeginAction)
	{
		
	}
}
}
