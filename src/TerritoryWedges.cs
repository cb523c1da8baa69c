/// <summary>
/// Places, scales and turns a set of wedge objects above a point, then fades each wedge by a
/// matching quality value.
/// </summary>
[System.Serializable]
public class TerritoryWedges : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] wedges;
    public float minAlpha;
    public TerritoryWedges()
    {
        minAlpha = 0.25f;
    }
    public virtual void SetWedges(UnityEngine.Vector3 thePosition, UnityEngine.Vector3 theRotation, float theRadius)
    {
        this.gameObject.transform.position = thePosition;
        UnityEngine.Vector3 position = this.gameObject.transform.position;
        position.y += 40;
        this.gameObject.transform.position = position;
        UnityEngine.Vector3 scale = this.gameObject.transform.localScale;
        scale.x = theRadius;
        scale.z = theRadius;
        this.gameObject.transform.localScale = scale;
        // The look target sits at the unraised height, so the object tilts downward; zeroing the
        // pitch below keeps only the heading along theRotation.
        this.gameObject.transform.LookAt(thePosition + theRotation);
        UnityEngine.Vector3 angles = this.gameObject.transform.eulerAngles;
        angles.x = 0;
        this.gameObject.transform.eulerAngles = angles;
    }
    public virtual void SetQualities(float[] qualities)
    {
        for (int i = 0; i < wedges.Length; ++i)
        {
            // Maps quality 0..1 onto minAlpha..1, so with minAlpha 0.25 a quality of 0.5 gives
            // 0.625; qualities needs at least as many entries as wedges.
            float alpha = qualities[i] * (1 - minAlpha) + minAlpha;
            UnityEngine.Color color = wedges[i].renderer.material.color;
            color.a = alpha;
            wedges[i].renderer.material.color = color;
        }
    }
}
