using System.Collections;
using UnityEngine;

/// <summary>
/// Makes the scent objects that the scent view finds, and shows or hides them.
/// </summary>
public class ScentManager
{
	private static bool scentsActive = false;
	// The scents laid, and beside each the trail renderer it was laid by.
	private static ArrayList scents = new ArrayList();
	private static ArrayList trails = new ArrayList();

	public static ScentInfoBase GetScentObject(Vector3 position, string objectName, Transform trail, Transform parent,
		float length, float radius, string description, ParticleRenderer trailRenderer)
	{
		GameObject go = new GameObject(objectName);
		go.layer = Layers.scent;
		go.transform.parent = parent;
		go.transform.position = position;
		// The capsule lies along the segment, from its middle towards the trail's last drop.
		if ((trail.position - position).sqrMagnitude > 0)
			go.transform.LookAt(trail.position);
		CapsuleCollider capsule = (CapsuleCollider)go.AddComponent(typeof(CapsuleCollider));
		capsule.isTrigger = true;
		capsule.direction = 2;
		capsule.height = length;
		capsule.radius = radius;
		ScentInfoBase scent = (ScentInfoBase)go.AddComponent(typeof(ScentInfo));
		scent.description = description;
		scent.timeLaid = Time.time;
		scents.Add(scent);
		trails.Add(trailRenderer);
		go.active = scentsActive;
		if (trailRenderer)
			trailRenderer.enabled = scentsActive;
		return scent;
	}

	/// <summary>
	/// Shows or hides the scents and their trails; scents older than their trail's particle life go.
	/// </summary>
	public static void SetScentsActive(bool active)
	{
		scentsActive = active;
		for (int i = scents.Count - 1; i >= 0; i--)
		{
			ScentInfoBase scent = (ScentInfoBase)scents[i];
			ParticleRenderer trail = (ParticleRenderer)trails[i];
			ParticleEmitter emitter = trail ? (ParticleEmitter)trail.GetComponent(typeof(ParticleEmitter)) : null;
			if (scent && emitter && Time.time - scent.timeLaid > emitter.maxEnergy)
				Object.Destroy(scent.gameObject);
			else if (scent)
			{
				scent.gameObject.active = active;
				if (trail)
					trail.enabled = active;
				continue;
			}
			scents.RemoveAt(i);
			trails.RemoveAt(i);
		}
	}
}
