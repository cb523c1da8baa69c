/*
 * Drops scent trigger objects through ScentManager in two ways. With autoStart on, LayScent runs
 * on a repeating timer and spans each stretch of ground walked by the nearest ancestor that has a
 * Physiology. It labels those objects by sex and creature type. The LaySpokes RPC instead stores a
 * trigger circle and starts LaySpokesCo. That coroutine walks this object's transform along spokes
 * toward the circle's centre. It drops scent objects along each spoke and places emitter particles
 * to match. Both paths use the static scentController set in Awake, and both overwrite
 * lastPositionLaid and the transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LayDownScentTrail : MonoBehaviour
{
  public float scentColliderInterval;

  private Vector3 lastPositionLaid;

  /// <summary>
  /// The field is static, so every instance shares the controller found by the most recent Awake.
  /// </summary>
  public static ScentController scentController;

  private string animalDescriptor;

  private Physiology phys;

  public float colliderRadius;

  public bool autoStart;

  public bool centerOnParticle;

  public float spokeDropSpacing;

  private TerrainData terrainData;

  private float currHeight;

  private Vector3 triggerCenter;

  private float triggerRadius;

  private int numSpokes;

  private int particlesPerFrame;

  public int dropsPerCollider;


  public LayDownScentTrail()
  {
    this.scentColliderInterval = 3f;
    this.animalDescriptor = "Elk";
    this.colliderRadius = 0.5f;
    this.autoStart = true;
    this.spokeDropSpacing = 0.5f;
    this.dropsPerCollider = 30;
  }

  public virtual void Awake()
  {
    // The name is looked up with its leading space exactly as written. If no object has that name,
    // Find returns null and the GetComponent call throws.
    scentController = (ScentController)GameObject.Find(" Scent Controller").GetComponent(typeof(ScentController));
  }

  public virtual void Start()
  {
    this.lastPositionLaid = this.transform.position;
    if (this.autoStart)
    {
      // The first call comes right away, then one every scentColliderInterval seconds. The repeat
      // is cancelled below if no Physiology is found.
      this.InvokeRepeating("LayScent", 0, this.scentColliderInterval);
      Transform ancestor = this.transform.parent;
      // The search starts at the parent, not this object, and climbs until some ancestor has a
      // Physiology.
      while (ancestor != null && ancestor.GetComponent(typeof(Physiology)) == null)
      {
        ancestor = ancestor.parent;
      }
      if (ancestor != null)
      {
        this.phys = (Physiology)ancestor.GetComponent(typeof(Physiology));
        // The descriptor begins with the sex. A creature type not listed below leaves it as just
        // "Male " or "Female ".
        this.animalDescriptor = this.phys.sex != Sex.Male ? "Female " : "Male ";
        CreatureType creatureType = this.phys.CreatureType;
        if (creatureType == CreatureType.Elk)
        {
          this.animalDescriptor = RuntimeServices.op_Addition(this.animalDescriptor, "Elk");
        }
        else if (creatureType == CreatureType.Hare)
        {
          this.animalDescriptor = RuntimeServices.op_Addition(this.animalDescriptor, "Hare");
        }
        else if (creatureType == CreatureType.Coyote)
        {
          this.animalDescriptor = RuntimeServices.op_Addition(this.animalDescriptor, "Coyote");
        }
        else if (creatureType == CreatureType.Wolf)
        {
          this.animalDescriptor = RuntimeServices.op_Addition(this.animalDescriptor, "Wolf");
        }
        else if (creatureType == CreatureType.Grizzly)
        {
          this.animalDescriptor = RuntimeServices.op_Addition(this.animalDescriptor, "Grizzly");
        }
      }
      else
      {
        MonoBehaviour.print("couldn't find a Physiology script!");
        this.CancelInvoke("LayScent");
        this.enabled = false;
      }
    }
    // The layer and terrain are set even when autoStart is false or the Physiology search failed.
    this.gameObject.layer = Layers.scent;
    this.terrainData = TerrainUtility.ActiveTerrain.terrainData;
  }

  public virtual void LayScent()
  {
    // Laying is skipped unless the object has moved at least the square root of 0.1 (about 0.316
    // units) since the last drop.
    if ((this.transform.position - this.lastPositionLaid).sqrMagnitude >= 0.1f)
    {
      // The object sits at the midpoint of the stretch and is as long as the distance plus both
      // collider radii. For example, a move of 2 units with radius 0.5 gives length 3. The name
      // includes Time.time.
      ScentManager.GetScentObject((this.lastPositionLaid + this.transform.position) * 0.5f, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.animalDescriptor, " (Scent: "), Time.time), ")"), this.transform, scentController.transform, Vector3.Distance(this.lastPositionLaid, this.transform.position) + this.colliderRadius * 2, this.colliderRadius, this.animalDescriptor, (ParticleRenderer)this.renderer);
      // This is only updated after a drop, so slow movement adds up across ticks until it passes
      // the threshold.
      this.lastPositionLaid = this.transform.position;
    }
    return;
  }

  [RPC]
  public virtual void LaySpokes(Vector3 trigCenter, float trigRadius, int nSpokes, int particlesPerFrame, string animal)
  {
    // Zero or negative counts are rejected before any state changes. So are radii that are zero,
    // negative, NaN (which fails the > 0 test) or infinite.
    if (nSpokes <= 0 || particlesPerFrame <= 0 || !(trigRadius > 0) || float.IsInfinity(trigRadius))
    {
      Debug.LogWarning("LaySpokes: invalid spoke parameters");
      return;
    }
    this.animalDescriptor = animal;
    this.triggerCenter = trigCenter;
    this.triggerRadius = trigRadius;
    this.numSpokes = nSpokes;
    this.particlesPerFrame = particlesPerFrame;
    // The coroutine is started by name. A second RPC during a run starts another coroutine that
    // works on the same fields and transform.
    this.StartCoroutine("LaySpokesCo");
    return;
  }

  public virtual IEnumerator LaySpokesCo()
  {
    // For example, radius 10 with spacing 0.5 gives 20 drops per spoke. With 4 spokes and 30 drops
    // per collider, that is 2400 particles. Checked arithmetic throws on overflow.
    int numDrops = checked((int)(this.triggerRadius / this.spokeDropSpacing));
    int scentDrops = checked(numDrops * this.numSpokes * this.dropsPerCollider);
    float spokeAngle = 360f / this.numSpokes;
    ParticleEmitter emitter = (ParticleEmitter)this.GetComponent(typeof(ParticleEmitter));
    // The Unity object test is false when Start has not yet fetched the terrain data.
    if (!this.terrainData)
    {
      this.terrainData = TerrainUtility.ActiveTerrain.terrainData;
    }
    this.transform.LookAt(this.triggerCenter);
    // After facing the centre, the object is placed triggerRadius from the centre along that
    // facing direction.
    this.transform.position = this.triggerCenter + this.transform.TransformDirection(Vector3.forward) * this.triggerRadius;
    emitter.ClearParticles();
    // All particles are emitted at once and emission is switched off, so only the particles placed
    // below exist.
    emitter.Emit(scentDrops);
    emitter.emit = false;
    Particle[] particles = emitter.particles;
    int particleIndex = 0;
    Debug.Log(RuntimeServices.op_Addition("numSpokes ", this.numSpokes));
    int j = 0;
    while (j < this.numSpokes)
    {
      // The world X and Z are divided by the terrain size because GetInterpolatedHeight takes 0 to
      // 1 coordinates.
      this.currHeight = this.terrainData.GetInterpolatedHeight(this.transform.position.x / this.terrainData.size.x, this.transform.position.z / this.terrainData.size.z);
      // This sets the previous point for the spoke's first segment: the ground-height position
      // moved triggerRadius along world +Z.
      this.lastPositionLaid = new Vector3(this.transform.position.x, this.currHeight, this.transform.position.z) + Vector3.forward * this.triggerRadius;
      // Moves one spacing toward the centre, then snaps to the interpolated terrain height.
      this.transform.position = this.transform.position + (this.triggerCenter - this.transform.position).normalized * this.spokeDropSpacing;
      this.currHeight = this.terrainData.GetInterpolatedHeight(this.transform.position.x / this.terrainData.size.x, this.transform.position.z / this.terrainData.size.z);
      this.transform.position = new Vector3(this.transform.position.x, this.currHeight, this.transform.position.z);
      int i = 0;
      while (i < numDrops)
      {
        // With centerOnParticle set, the collider is just two radii long. Otherwise it also spans
        // the segment. The descriptor passed always gets the "Female " prefix.
        ScentInfoBase si = ScentManager.GetScentObject((this.lastPositionLaid + this.transform.position) * 0.5f, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.animalDescriptor, " (Scent: "), Time.time), ")"), this.transform, scentController.transform, !this.centerOnParticle ? Vector3.Distance(this.lastPositionLaid, this.transform.position) + this.colliderRadius * 2 : this.colliderRadius * 2, this.colliderRadius, RuntimeServices.op_Addition("Female ", this.animalDescriptor), (ParticleRenderer)this.renderer);
        float distanceFromCenter = (this.triggerCenter - this.transform.position).magnitude;
        // The drop is back-dated in proportion to its distance from the centre. For example, with
        // maxEnergy 10, a drop at the full radius counts as laid 10 seconds ago, and one near the
        // centre as laid now.
        si.timeLaid = Time.time - emitter.maxEnergy * (distanceFromCenter / this.triggerRadius);
        float particleSpacing = this.spokeDropSpacing / this.dropsPerCollider;
        // The first particle sits one spokeDropSpacing behind the current point, on the side away
        // from the centre, so the particles fill the segment just walked.
        Vector3 first = this.transform.position - (this.triggerCenter - this.transform.position).normalized * particleSpacing * this.dropsPerCollider;
        for (int d = 0; d < this.dropsPerCollider; d = checked (d + 1))
        {
          // Particles beyond the array length are skipped, which covers an emitter that made fewer
          // than requested.
          if (particles.Length > particleIndex)
          {
            particles[particleIndex].position = TerrainUtility.GroundPoint(first + (this.triggerCenter - this.transform.position).normalized * particleSpacing * d);
            // Remaining energy is maxEnergy times (1 - distance / radius), which matches the
            // back-dated timeLaid above.
            particles[particleIndex].energy = emitter.maxEnergy * (1 - distanceFromCenter / this.triggerRadius);
            particleIndex = checked(particleIndex + 1);
          }
        }
        this.lastPositionLaid = this.transform.position;
        this.transform.position = this.transform.position + (this.triggerCenter - this.transform.position).normalized * this.spokeDropSpacing;
        // This step snaps to the ground with SampleHeight instead of GetInterpolatedHeight.
        this.transform.position = new Vector3(this.transform.position.x, TerrainUtility.ActiveTerrain.SampleHeight(this.transform.position), this.transform.position.z);
        // The array is written back after every drop, so the particles placed so far show during
        // the yields.
        emitter.particles = particles;
        // This yields whenever i is a multiple of particlesPerFrame, and that includes i = 0. For
        // example, with 5 it yields at drops 0, 5, 10 and so on, so the first drop of every spoke
        // waits a frame.
        if (i % this.particlesPerFrame == 0)
        {
          yield return null;
        }
        i = checked (i + 1);
      }
      // Turns by spokeAngle about the vertical axis (for example 90 degrees for 4 spokes), then
      // moves out by the radius along the new facing direction to start the next spoke.
      this.transform.rotation = this.transform.rotation * Quaternion.AngleAxis(spokeAngle, Vector3.up);
      this.transform.position = this.transform.position + this.transform.TransformDirection(Vector3.forward) * this.triggerRadius;
      j = checked (j + 1);
    }
  }

  public virtual void Main()
  {
    return;
  }

}
