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
	public float strength;
	public float staminaEnergyModifier = 1;
	public float energyRecoveryRate;
	// 0..1
	public float naturalAggressiveness;
	public float aggressiveness;
	public bool isHome;

	public virtual void Main () {
	}

	public virtual string ProperName {
		get { throw new System.NotImplementedException(); }
	}

	public static void SubscribeToAggressors (AggressorCallback cb, CreatureType victimType) {
		throw new System.NotImplementedException();
	}

	public virtual void Damage (float amount) {
		throw new System.NotImplementedException();
	}

	public virtual void UseEnergy (float amount) {
		throw new System.NotImplementedException();
	}

	public virtual void Recover (float amount) {
		throw new System.NotImplementedException();
	}

	public virtual void DoAttack (float damage, float energyDrain, Physiology target) {
		throw new System.NotImplementedException();
	}

	public virtual float AttackForce () {
		throw new System.NotImplementedException();
	}

	public virtual float DefenseForce () {
		throw new System.NotImplementedException();
	}

	public virtual bool isAggressive () {
		throw new System.NotImplementedException();
	}

	public virtual bool isElk () {
		throw new System.NotImplementedException();
	}

	public virtual bool isFullHealth () {
		throw new System.NotImplementedException();
	}

	public virtual bool isFullEnergy () {
		throw new System.NotImplementedException();
	}

	public virtual bool isLowEnergy () {
		throw new System.NotImplementedException();
	}

	public virtual bool isVeryLowHealth () {
		throw new System.NotImplementedException();
	}

	public virtual bool isLowBiteEnergy (float multiplier) {
		throw new System.NotImplementedException();
	}

	public virtual bool wasDamaged () {
		throw new System.NotImplementedException();
	}

	public virtual float getHealthFraction () {
		return health / maxHealth;
	}

	public virtual float getEnergyFraction () {
		return energy / 100;
	}

	public virtual string GetSocialStats () {
		throw new System.NotImplementedException();
	}

	public virtual void SetupMate (Physiology partner, string name, float health, float energy) {
		throw new System.NotImplementedException();
	}

	public virtual void SetSWTrigger (GameObject trigger) {
		throw new System.NotImplementedException();
	}

	public virtual GameObject GetSWTrigger () {
		throw new System.NotImplementedException();
	}
}
