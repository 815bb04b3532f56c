// Stand-in for the particle-effects plug-in's EffectSettings and CollisionInfo: it keeps the
// collisions that it is told of; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class CollisionInfo
{
}

public class EffectSettings : MonoBehaviour
{
	public readonly List<CollisionInfo> collisions = new List<CollisionInfo>();

	public void OnCollisionHandler(CollisionInfo info)
	{
		collisions.Add(info);
	}
}
