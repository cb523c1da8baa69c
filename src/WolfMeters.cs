/*
 * Drives the wolf's HUD: health, energy, pack and territory meters each show one texture picked
 * from an array by a 0..1 percent, alongside mate and pup status icons, an experience label and a
 * badge. Start loads meter textures from Resources and keeps or removes widgets by episode and
 * networking mode. Update then swaps the badge and meter visibility as missions unlock.
 * SetPlayerWolf caches the wolf's Physiology and WolfWalker and sends the wolf to every registered
 * listener GameObject.
 */
using System;

[System.Serializable]
public class WolfMeters : UnityEngine.MonoBehaviour
{
    public float updateRate;
    public UnityEngine.GUITexture healthMeter;
    /// <summary>
    /// Texture arrays are sized in the inspector; Start fills them by index and the meter setters
    /// index into them.
    /// </summary>
    public UnityEngine.Texture2D[] healthTex;
    public UnityEngine.GUITexture energyMeter;
    public UnityEngine.Texture2D[] energyTex;
    public UnityEngine.GUITexture packMeter;
    public UnityEngine.Texture2D[] packTex;
    public UnityEngine.GUITexture territoryMeter;
    public UnityEngine.Texture2D[] territoryTex;
    public UnityEngine.Texture2D heartTex;
    public UnityEngine.Texture2D bonusTex;
    public UnityEngine.GUITexture[] pupStatusTex;
    public UnityEngine.GUIText expDisplay;
    public UnityEngine.Texture2D badgeBase;
    public UnityEngine.Texture2D badgeNoAffinity;
    public UnityEngine.Texture2D badgePups;
    public UnityEngine.AudioClip fullSound;
    [UnityEngine.HideInInspector]
    public Physiology phys;
    [UnityEngine.HideInInspector]
    public WolfWalker walker;
    private UnityEngine.GameObject status;
    private UnityEngine.GameObject statusBG;
    private UnityEngine.GUITexture statusTex;
    private UnityEngine.GameObject wolf;
    private UnityEngine.GUITexture badge;
    private FullFoodAlert fullMessage;
    [UnityEngine.HideInInspector]
    public System.Collections.ArrayList listeners;
    public WolfMeters()
    {
        updateRate = 0.75f;
        listeners = new System.Collections.ArrayList();
    }
    public virtual void Start()
    {
        int i = 0;
        // The loop length comes from healthTex, and each index loads a numbered asset: i = 0
        // appends 1 to the name, giving newhealth001.
        for (; i < healthTex.Length; ++i)
        {
            healthTex[i] = (UnityEngine.Texture2D)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition(
                "wolfmeter_health/newhealth00", i + 1));
            energyTex[i] = (UnityEngine.Texture2D)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition(
                "wolfmeter_energy/newstrength00", i + 1));
            // Pack and territory textures load only when the load target is WE_2.
            if (LoadSaveGame.loadTarget != WQEpisode.WE_2)
                continue;
            packTex[i] = (UnityEngine.Texture2D)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition(
                "wolfmeter_pack/pack_meter00", i + 1));
            territoryTex[i] =
                (UnityEngine.Texture2D)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition(
                    "wolfmeter_territory/terr_meter00", i + 1));
        }
        status = UnityEngine.GameObject.Find("wolfMateStatus");
        fullMessage = (FullFoodAlert)UnityEngine.Object.FindObjectOfType(typeof(FullFoodAlert));
        statusTex = (UnityEngine.GUITexture)status.GetComponent(typeof(UnityEngine.GUITexture));
        int pup;
        // The mate icon is made fully opaque and then hidden until SetMateStatus shows it.
        UnityEngine.Color statusColor = statusTex.color;
        statusColor.a = 1;
        statusTex.color = statusColor;
        status.active = false;
        // Meters start full.
        SetHealth(1);
        SetEnergy(1);
        if (LoadSaveGame.loadTarget != WQEpisode.WE_2 || GlobalState.DoNetworking)
        {
            statusBG = UnityEngine.GameObject.Find("wolfMateStatusBG");
            if (statusBG)
                statusBG.active = false;
            // In networked play the pup icons and experience label are destroyed, so later SetExp
            // calls find expDisplay false and return.
            if (GlobalState.DoNetworking)
            {
                i = 0;
                for (; i < pupStatusTex.Length; ++i)
                    if (pupStatusTex[i])
                        UnityEngine.Object.Destroy(pupStatusTex[i].gameObject);
                if (expDisplay)
                    UnityEngine.Object.Destroy(expDisplay.gameObject);
            }
        }
        else
        {
            // Otherwise the badge comes from wolfMeterBG, and pack, territory and pup icons start
            // empty or faded out.
            badge = UnityEngine.GameObject.Find("wolfMeterBG").guiTexture;
            badge.texture = badgeBase;
            SetAffinity(0);
            SetTerritory(0);
            for (pup = 0; pup < pupStatusTex.Length; ++pup)
                SetPupStatusAlpha(pup, 0);
        }
    }
    public virtual void Update()
    {
        // Only single-player outside WE_1 switches badge and meters, by how far the missions have
        // unlocked: territory locked shows the base badge and neither meter, territory alone adds
        // its meter, and pups unlocked shows both meters with the pups badge.
        if (GlobalStated.CurrentEpisode != WQEpisode.WE_1 && !GlobalState.DoNetworking)
        {
            if (!MarkTerritoryMission.Main.MissionIsUnlocked)
            {
                if (badge != null)
                    badge.texture = badgeBase;
                packMeter.enabled = false;
                territoryMeter.enabled = false;
            }
            else if (!TrainPupsMission.Main.MissionIsUnlocked)
            {
                if (badge != null)
                    badge.texture = badgeNoAffinity;
                packMeter.enabled = false;
                territoryMeter.enabled = true;
            }
            else
            {
                badge.texture = badgePups;
                packMeter.enabled = true;
                territoryMeter.enabled = true;
            }
        }
    }
    public virtual void RegisterListener(UnityEngine.GameObject go)
    {
        listeners.Add(go);
    }
    public virtual void SendWolfToListeners()
    {
        UnityEngine.GameObject listener;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(listeners);
        while (enumerator.MoveNext())
        {
            object item = enumerator.Current;
            if (!(item is UnityEngine.GameObject))
                item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(UnityEngine.GameObject));
            listener = (UnityEngine.GameObject)item;
            // DontRequireReceiver lets listeners without a SetWolf handler pass silently;
            // listeners registered later get the wolf only on the next SetPlayerWolf.
            listener.SendMessage("SetWolf", wolf, UnityEngine.SendMessageOptions.DontRequireReceiver);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, listener);
        }
    }
    public virtual void SetPlayerWolf(UnityEngine.GameObject theWolf)
    {
        wolf = theWolf;
        // Caches Physiology for SetExp's check and WolfWalker for GetSpeed.
        phys = (Physiology)wolf.GetComponent(typeof(Physiology));
        walker = (WolfWalker)wolf.GetComponent(typeof(WolfWalker));
        SendWolfToListeners();
        SetExp();
    }
    public virtual string GetName()
    {
        // The name is read from and written to a GUIText on this same GameObject.
        return ((UnityEngine.GUIText)this.gameObject.GetComponent(typeof(UnityEngine.GUIText))).text;
    }
    public virtual void SetName(string myName)
    {
        ((UnityEngine.GUIText)this.gameObject.GetComponent(typeof(UnityEngine.GUIText))).text = myName;
    }
    public virtual void SetExp()
    {
        if (!expDisplay)
            return;
        if (phys)
            expDisplay.text = string.Format("{0,0}", PhysiologyBase.Experience);
    }
    public virtual float GetSpeed()
    {
        return walker.gallopSpeed;
    }
    public virtual System.Collections.IEnumerator ShowFullMessage()
    {
        // Skipped when tutorials are off; otherwise plays fullSound through this object's
        // AudioSource and shows the alert for three seconds.
        if (!((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).showTutorials)
            yield break;
        this.audio.clip = fullSound;
        this.audio.Play();
        fullMessage.enabled = true;
        yield return new UnityEngine.WaitForSeconds(3);
        fullMessage.enabled = false;
    }
    public virtual void SetMateStatus(bool isVisible)
    {
        // Networked play shows the bonus icon with no background; otherwise the heart shows and
        // its background follows isVisible.
        if (GlobalState.DoNetworking)
        {
            statusTex.texture = bonusTex;
            if (statusBG)
                statusBG.active = false;
        }
        else
        {
            statusTex.texture = heartTex;
            if (statusBG)
                statusBG.active = isVisible;
        }
        status.active = isVisible;
    }
    public virtual void SetStatusAlpha(float alpha)
    {
        UnityEngine.Color color1 = statusTex.color;
        // Lerping halfway to zero halves the alpha, so 1 becomes 0.5.
        color1.a = UnityEngine.Mathf.Lerp(alpha, 0, 0.5f);
        statusTex.color = color1;
    }
    public virtual void SetPupStatusAlpha(int index, float alpha)
    {
        UnityEngine.Color color1 = pupStatusTex[index].color;
        color1.a = UnityEngine.Mathf.Lerp(alpha, 0, 0.5f);
        pupStatusTex[index].color = color1;
    }
    public virtual void SetPupHealth(System.Collections.ArrayList arr)
    {
        // Unpacks a pup index from arr[0] and an alpha from arr[1] and forwards them to
        // SetPupStatusAlpha.
        SetPupStatusAlpha(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(arr[0]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(arr[1]));
    }
    public virtual void SetHealth(float percent)
    {
        int slot = 0;
        // Picks slot round(length * percent) - 1, floored at 0: with 10 textures, 0.46 gives
        // round(4.6) - 1 = 4, 1 gives 9 and 0 gives 0.
        slot = (int)UnityEngine.Mathf.Clamp(
            UnityEngine.Mathf.Round(healthTex.Length * percent) - 1, 0,
            healthTex.Length);
        healthMeter.texture = healthTex[slot];
    }
    public virtual void SetEnergy(float percent)
    {
        int slot = 0;
        // Same mapping as SetHealth, over the energy textures.
        slot = (int)UnityEngine.Mathf.Clamp(
            UnityEngine.Mathf.Round(energyTex.Length * percent) - 1, 0, energyTex.Length);
        energyMeter.texture = energyTex[slot];
    }
    public virtual void SetAffinity(float percent)
    {
        int slot = 0;
        // Same mapping as SetHealth, over the pack textures.
        slot = (int)UnityEngine.Mathf.Clamp(
            UnityEngine.Mathf.Round(packTex.Length * percent) - 1, 0, packTex.Length);
        packMeter.texture = packTex[slot];
    }
    public virtual void SetTerritory(float percent)
    {
        int slot = 0;
        // Same mapping as SetHealth, over the territory textures.
        slot = (int)UnityEngine.Mathf.Clamp(
            UnityEngine.Mathf.Round(territoryTex.Length * percent) - 1, 0, territoryTex.Length);
        territoryMeter.texture = territoryTex[slot];
    }
}
