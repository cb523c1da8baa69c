using UnityEngine;

/// <summary>
/// State machine of a wolf pup: it waits where it was put, gets hungry, starves without food, grows on what it is fed,
/// answers the pack's howl and can be carried.
/// </summary>
[System.Serializable]
public class PuppyFSM : MonoBehaviour {
	public PuppyBrains brains;
	// Food in the pup: feeding fills it up to maxFood, it drains by hungerPerSecond; under hungryLevel the pup is
	// hungry, and at 0 it starves, losing starvingDamagePerSecond of health.
	public float food;
	public float maxFood;
	public float hungryLevel;
	public float hungerPerSecond;
	public float starvingDamagePerSecond;
	// Pounds gained for each unit of food eaten, up to maxWeight.
	public float poundsPerFood;
	public float maxWeight = 15;
	// A howl within hearingDistance is answered for howlTime seconds and raises the pack's affinity by affinityPerHowl.
	public float hearingDistance;
	public float howlTime;
	public float affinityPerHowl;
	// The zone the wolf picks the pup up by.
	public ActionZone zone;

	private Physiology phys;
	private Transform carrier;
	private float howlEnd;
	private float shownHealth = -1;

	public virtual void Awake () {
		phys = (Physiology)GetComponent(typeof(Physiology));
		brains = new PuppyBrains();
		brains.pup = this;
		PuppyBrains.PuppyRegistry.Add(brains);
	}

	public virtual void OnDestroy () {
		PuppyBrains.PuppyRegistry.Remove(brains);
	}

	public virtual bool IsHungry {
		get { return food < hungryLevel; }
	}

	public virtual void Update () {
		if (!phys)
			return;
		food = Mathf.Max(0, food - hungerPerSecond * Time.deltaTime);
		if (food == 0)
			phys.Damage(starvingDamagePerSecond * Time.deltaTime);
		if (brains.howling && Time.time >= howlEnd)
			brains.howling = false;
		brains.Health = phys.health;
		if (brains.Health != shownHealth) {
			shownHealth = brains.Health;
			PuppyManager.ShowPupHealth();
		}
		if (IsHungry)
			TrainPupsMission.Main.PupsHungry();
	}

	public virtual void Howl () {
		brains.howling = true;
		howlEnd = Time.time + howlTime;
		PuppyManager.PackAffinity = Mathf.Min(1, PuppyManager.PackAffinity + affinityPerHowl);
	}

	// The pup keeps still while the wolf bends down to it.
	public virtual void PauseForPickup () {
		brains.howling = false;
	}

	// Carried in the wolf's mouth: the wolf's boid holds it, and it cannot be picked up again.
	public virtual void Pickup (Transform attachPoint, ActionZone zone) {
		carrier = attachPoint;
		transform.parent = attachPoint;
		transform.localPosition = Vector3.zero;
		zone.Active = false;
		((BoidBase)attachPoint.root.GetComponent(typeof(BoidBase))).Pup = transform;
	}

	public virtual void Drop (Transform attachPoint) {
		carrier = null;
		transform.parent = null;
		transform.position = TerrainUtility.GroundPoint(transform.position);
		zone.Active = true;
		((BoidBase)attachPoint.root.GetComponent(typeof(BoidBase))).Pup = null;
	}

	// A pup that dies in the wolf's mouth is put down first; the wolf's drop then calls this again.
	public virtual void Death () {
		if (carrier) {
			WolfWalker walker = (WolfWalker)carrier.root.GetComponent(typeof(WolfWalker));
			walker.StartCoroutine(walker.DropDeadPup());
			return;
		}
		if (!brains.pup)
			return;
		brains.pup = null;
		brains.Health = 0;
		PuppyBrains.PuppyRegistry.Remove(brains);
		Destroy(gameObject);
		PuppyManager.PupDied();
	}

	public virtual void Feed (float amount) {
		food = Mathf.Min(maxFood, food + amount);
		brains.Weight = Mathf.Min(maxWeight, brains.Weight + amount * poundsPerFood);
		phys.Recover(amount);
		GrowPupsMission.Main.PupFed();
	}
}
