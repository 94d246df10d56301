/*
 * Keeps at most one instance per ParticleSystemID. Each instance is created on the first request
 * from the static PreloadedPrefabs set by SplashScreen, and later requests return that same
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapBounce{
public class ParticleSystemPool {
	public static PoolableParticleSystemPrefab[] PreloadedPrefabs;
	Dictionary<ParticleSystemID,ParticleSystem> particleSystemPool = new Dictionary<ParticleSystemID, ParticleSystem>();
	public ParticleSystem RequestParticleSystem(ParticleSystemID id)
	{
		if(particleSystemPool.ContainsKey(id))
		{
			return particleSystemPool[id];
		}else{
			// The first prefab with a matching ID is used.
			for(int i =0;i< PreloadedPrefabs.Length; i++)
			{
				if(PreloadedPrefabs[i].systemID == id)
				{
					ParticleSystem particleSystem  = UnityEngine.Object.Instantiate(PreloadedPrefabs[i].particleSystemPrefab);
					particleSystemPool.Add(PreloadedPrefabs[i].systemID,particleSystem);
					return particleSystem;
				}
			}
			// A failed request is not cached, so each request for an unknown ID searches again,
			// logs again and returns null.
			Debug.LogError("ParticleSystem request from pool failed " + id);
			return null;
		}
	}
}

[Serializable]
public class PoolableParticleSystemPrefab
{
	public ParticleSystem particleSystemPrefab;
	public ParticleSystemID systemID;
}
}
