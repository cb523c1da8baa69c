/// <summary>
/// Positions, scales and turns the wedge ring to a territory, and fades each wedge by its quality.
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
        // The ring is raised 40 units above the given position; the scale is set on x and z only,
        // so the height keeps its prefab value.
        float num1 = this.gameObject.transform.position.y + 40;
        UnityEngine.Vector3 vector1 = this.gameObject.transform.position;
        float single1;
        UnityEngine.Vector3 vector2;
        float single2;
        UnityEngine.Vector3 vector3;
        int num2;
        UnityEngine.Vector3 vector4;
        vector1.y = single1 = num1;
        this.gameObject.transform.position = vector2 = vector1;
        single1 = theRadius;
        vector2 = this.gameObject.transform.localScale;
        vector2.x = single1;
        this.gameObject.transform.localScale = vector2 = vector2;
        single1 = theRadius;
        vector3 = this.gameObject.transform.localScale;
        vector3.z = single2 = single1;
        this.gameObject.transform.localScale = vector3 = vector3;
        // LookAt aims along theRotation, then the x euler angle is zeroed so the ring stays level
        // even when the direction has a vertical part.
        this.gameObject.transform.LookAt(thePosition + theRotation);
        num2 = 0;
        vector4 = this.gameObject.transform.eulerAngles;
        vector4.x = single2 = num2;
        this.gameObject.transform.eulerAngles = vector4 = vector4;
    }
    /// <summary>
    /// Expects qualities to hold at least as many entries as there are wedges; the loop indexes
    /// both arrays with the same counter.
    /// </summary>
    public virtual void SetQualities(float[] qualities)
    {
        int num1 = 0;
        for (; num1 < wedges.Length; ++num1)
        {
            // Maps quality 0..1 onto alpha minAlpha..1, so a worthless wedge stays faintly
            // visible; with minAlpha 0.25, quality 0.5 gives 0.625.
            float single1 = qualities[num1] * (1 - minAlpha) + minAlpha;
            UnityEngine.Color color1 = wedges[num1].renderer.material.color;
            float single2;
            UnityEngine.Color color2;
            color1.a = single2 = single1;
            wedges[num1].renderer.material.color = color2 = color1;
        }
    }
}
