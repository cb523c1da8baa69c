using UnityEngine;

/// <summary>
/// Health, energy, stats and combat of a creature.
/// </summary>
[System.Serializable]
public class PhysiologyBase : MonoBehaviour {
	public delegate void AggressorCallback(Transform aggressor, Transform victim);

	public static int Experience;

	public CreatureType CreatureType;
	public string creatureName;
	public string packName;
	public Sex sex;
	public float health = 100;
	public float maxHealth = 100;
	public float energy = 100;
	public float maxEnergy = 100;
	// Fractions of the maximum under which isLowEnergy and isVeryLowHealth hold.
	public float lowEnergyFraction = 0.2f;
	public float veryLowHealthFraction = 0.1f;
	public float strength;
	public float staminaEnergyModifier = 1;
	public float energyRecoveryRate;
	// 0..1
	public float naturalAggressiveness;
	public float aggressiveness;
	public bool isHome;

	private int damagedFrame = -2;
	private float sentHealth = -1;
	private float sentEnergy = -1;
	private GameObject swTrigger;
	private bool dead = false;

	public virtual void Main () {
	}

	// Recovers energy over time until the creature dies, and tells the meters whenever health or energy changed, whoever changed them.
	public virtual void Update () {
		if(energyRecoveryRate > 0 && !dead)
			energy = Mathf.Min(maxEnergy, energy + energyRecoveryRate * Time.deltaTime);
		if(health != sentHealth){
			sentHealth = health;
			SendMessage("SetHealthPercentage", getHealthFraction(), SendMessageOptions.DontRequireReceiver);
		}
		if(energy != sentEnergy){
			sentEnergy = energy;
			SendMessage("SetEnergyPercentage", getEnergyFraction(), SendMessageOptions.DontRequireReceiver);
		}
	}

	// The creature's own name, else the name of its kind.
	public virtual string ProperName {
		get { return creatureName != null && creatureName != string.Empty ? creatureName : CreatureType.ToString(); }
	}

	// Of CreatureType to AggressorCallback: who is told when a creature of that kind is attacked.
	private static System.Collections.Hashtable aggressorWatchers = new System.Collections.Hashtable();

	public static void SubscribeToAggressors (AggressorCallback cb, CreatureType victimType) {
		aggressorWatchers[victimType] = (AggressorCallback)aggressorWatchers[victimType] + cb;
	}

	// An attacker's "Attack" on its victim tells those who watch the victim's kind.
	public virtual void Attack (Transform victim) {
		PhysiologyBase victimPhys = victim ? (PhysiologyBase)victim.GetComponent(typeof(PhysiologyBase)) : null;
		if(victimPhys && aggressorWatchers[victimPhys.CreatureType] != null)
			((AggressorCallback)aggressorWatchers[victimPhys.CreatureType])(transform, victim);
	}

	// Health stops at exactly 0, and the creature dies on the hit that brings it there.
	public virtual void Damage (float amount) {
		if(health <= 0 || amount <= 0)
			return;
		damagedFrame = Time.frameCount;
		health = Mathf.Clamp(health - amount, 0, maxHealth);
		if(health == 0)
			BroadcastMessage("Death", SendMessageOptions.DontRequireReceiver);
	}

	// Broadcast when the creature dies, by its damage or otherwise.
	public virtual void Death () {
		dead = true;
	}

	public virtual void UseEnergy (float amount) {
		energy = Mathf.Clamp(energy - amount, 0, maxEnergy);
	}

	// Food restores health and energy alike.
	public virtual void Recover (float amount) {
		if(health <= 0)
			return;
		health = Mathf.Clamp(health + amount, 0, maxHealth);
		energy = Mathf.Clamp(energy + amount, 0, maxEnergy);
	}

	// The attacker spends the energy, the target takes the damage.
	public virtual void DoAttack (float damage, float energyDrain, Physiology target) {
		UseEnergy(energyDrain);
		if(target)
			target.Damage(damage);
	}

	// A tired creature strikes weaker, a hurt one defends weaker.
	public virtual float AttackForce () {
		return strength * getEnergyFraction();
	}

	// Strength that holds off an attack, less as wounds add up.
	public virtual float DefenseForce () {
		return strength * getHealthFraction();
	}

	// Aggressiveness is the chance that the creature answers with aggression.
	public virtual bool isAggressive () {
		return Random.value < aggressiveness;
	}

	public virtual bool isElk () {
		return CreatureType == CreatureType.Elk;
	}

	public virtual bool isFullHealth () {
		return health >= maxHealth;
	}

	public virtual bool isFullEnergy () {
		return energy >= maxEnergy;
	}

	public virtual bool isLowEnergy () {
		return getEnergyFraction() < lowEnergyFraction;
	}

	public virtual bool isVeryLowHealth () {
		return getHealthFraction() < veryLowHealthFraction;
	}

	// Too tired to hang on: the prey's multiplier raises the energy a bite needs.
	public virtual bool isLowBiteEnergy (float multiplier) {
		return getEnergyFraction() < lowEnergyFraction * multiplier;
	}

	// Damage taken this frame or the last, so a reader early in the frame still sees a hit from late in the one before.
	public virtual bool wasDamaged () {
		return Time.frameCount - damagedFrame <= 1;
	}

	public virtual float getHealthFraction () {
		return health / maxHealth;
	}

	public virtual float getEnergyFraction () {
		return energy / maxEnergy;
	}

	public virtual string GetSocialStats () {
		return creatureName + " (" + packName + ", " + sex + ")\nHealth: " + health.ToString("0") + " / " + maxHealth.ToString("0")
			+ "\nAttack: " + AttackForce().ToString("0.0") + "  Defense: " + DefenseForce().ToString("0.0")
			+ "\nAggressiveness: " + aggressiveness.ToString("0.00") + " (natural " + naturalAggressiveness.ToString("0.00") + ")\nHome: " + isHome;
	}

	// The partner's mate: its kind and pack, the other sex, and the name, health and energy given (kept as given).
	public virtual void SetupMate (Physiology partner, string name, float health, float energy) {
		CreatureType = partner.CreatureType;
		packName = partner.packName;
		sex = partner.sex == Sex.Male ? Sex.Female : Sex.Male;
		creatureName = name;
		this.health = health;
		this.energy = energy;
	}

	// The stranger-wolf trigger that spawned this wolf; a bite on it starts that trigger's encounter.
	public virtual void SetSWTrigger (GameObject trigger) {
		swTrigger = trigger;
	}

	public virtual GameObject GetSWTrigger () {
		return swTrigger;
	}
}
