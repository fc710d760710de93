/*
 * Builds one mesh of tire marks from a fixed-size ring buffer of sections. Wheels call AddSkidMark
 * with a contact point while they slide and pass back the index it returned. This joins one
 * wheel's consecutive sections into a strip of quads. LateUpdate rebuilds the whole mesh only in
 * frames where a mark was added. On each rebuild it lowers the alpha of the oldest marks, the ones
 * next in line to be overwritten.
 */
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
    public int maxMarks = 1024;
    public float markWidth = 0.275f;
    public float groundOffset = 0.02f;
    public float minDistance = 0.1f;
    public float transparency = 0.5f;
    public float lengthTransparency = 10;

    /// <summary>
    /// Counts every mark ever added, not only those still in the buffer; mark k lives in slot k %
    /// maxMarks.
    /// </summary>
    int numMarks = 0;
    markSection[] skidmarks = null;
    bool updated = false;
    /// <summary>
    /// Number of slots ahead of the write position that fade; the setter makes it wheels times
    /// lengthTransparency, so 4 wheels and 10 give 40.
    /// </summary>
    int wheelCountIndex = 40;
  
    public int wheelCount
    {
        set
        {
            wheelCountIndex = value * (int)lengthTransparency ;
        }
    }

    void Awake()
    {
        // Sections are created once and reused; each new mark overwrites the oldest slot.
        skidmarks = new markSection[maxMarks];
        for (int i = 0; i < maxMarks; i++) skidmarks[i] = new markSection();
        if (GetComponent<MeshFilter>().mesh == null) GetComponent<MeshFilter>().mesh = new Mesh();

    }

   public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        if (intensity > 1.0f)
            intensity = 1;

        intensity *= transparency;

        // Only a negative intensity is rejected; a value of 0 still adds an invisible section.
        if (intensity < 0)
            return -1;


        // Once the buffer has wrapped, mark 1029 reuses slot 5 with the default 1024 slots.
        markSection mark = skidmarks[numMarks % maxMarks];
        mark.pos = pos + normal * groundOffset;
        mark.normal = normal;
        mark.intensity = intensity;
        mark.lastIndex = lastIndex;
        // -1 starts a new strip: the section gets no edge points and is drawn only as the start of
        // the next section's quad.
        if (lastIndex != -1)
        {
            markSection last = skidmarks[lastIndex % maxMarks];
            Vector3 dir = (mark.pos - last.pos);
            // The edge direction is perpendicular to both the travel direction and the surface
            // normal, and each edge sits half a mark width from the centre.
            Vector3 currentRight = Vector3.Cross(dir, normal).normalized;
            mark.posl = mark.pos + currentRight * markWidth * 0.5f;
            mark.posr = mark.pos - currentRight * markWidth * 0.5f;
            mark.tangent = new Vector4(currentRight.x, currentRight.y, currentRight.z, 1.0f);
            // A strip start had no direction of its own, so it takes this section's tangent and
            // edge points.
            if (last.lastIndex == -1)
            {
                last.tangent = mark.tangent;
                last.posl = mark.pos + currentRight * markWidth * 0.5f;
                last.posr = mark.pos - currentRight * markWidth * 0.5f;

            }
        }

        numMarks++;
        updated = true;
        // Global index, returned so it can be passed back as lastIndex for the same wheel's next
        // mark.
        return numMarks - 1;
    }

    float timer = 0;
    void DeleteUpdate()
    {
        if (numMarks > 0)
        {
            timer += Time.deltaTime;
            if (timer > 0.1f)
            {
                timer = 0;
                numMarks++;
                updated = true;
            }
        }
    }

    void LateUpdate()
    {
        if (!updated)
            return;
        updated = false;

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();
        int validMarks = 0;
        // This first pass only counts sections to size the arrays. A section is drawn when its
        // predecessor has not been overwritten: with 1100 marks and 1024 slots, lastIndex must be
        // above 76.
        for (int i = 0; i < numMarks && i < maxMarks; i++)
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
                validMarks++;
        Vector3[] v = new Vector3[validMarks * 4];
        Vector3[] n = new Vector3[validMarks * 4];
        Vector4[] t = new Vector4[validMarks * 4];
        Color[] c = new Color[validMarks * 4];
        Vector2[] u = new Vector2[validMarks * 4];
        int[] tri = new int[validMarks * 6];

        validMarks = 0;
        // Slot the next mark will be written to, which holds the oldest section.
        int checkIndex = numMarks % maxMarks;
        for (int i = 0; i < numMarks && i < maxMarks; i++)
        {
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
            {
                markSection cur = skidmarks[i];
                // markSection is a class, so fading through this reference changes the stored
                // section and the fade builds up across rebuilds.
                markSection last = skidmarks[cur.lastIndex % maxMarks];
                v[validMarks * 4] = last.posl;
                v[validMarks * 4 + 1] = last.posr;
                v[validMarks * 4 + 2] = cur.posl;
                v[validMarks * 4 + 3] = cur.posr;
                n[validMarks * 4] = last.normal;
                n[validMarks * 4 + 1] = last.normal;
                n[validMarks * 4 + 2] = cur.normal;
                n[validMarks * 4 + 3] = cur.normal;
                t[validMarks * 4] = last.tangent;
                t[validMarks * 4 + 1] = last.tangent;
                t[validMarks * 4 + 2] = cur.tangent;
                t[validMarks * 4 + 3] = cur.tangent;

                // Fades the predecessors of sections in the wheelCountIndex slots after the write
                // position, wrapping past the end: with checkIndex 1000 and 40, slots above 1000
                // or below 16 fade. Each rebuild removes transparency / lengthTransparency, which
                // is 0.05 with the defaults.
                if ((checkIndex + wheelCountIndex > maxMarks && (i > checkIndex || i < ((checkIndex + wheelCountIndex) % (maxMarks)))) || (i > checkIndex && i < checkIndex+ wheelCountIndex))
                    last.intensity -= transparency / lengthTransparency;

                // The vertex colour is black, and only its alpha carries the intensity.
                c[validMarks * 4] = new Color(0, 0, 0, last.intensity);
                c[validMarks * 4 + 1] = new Color(0, 0, 0, last.intensity);
                c[validMarks * 4 + 2] = new Color(0, 0, 0, cur.intensity);
                c[validMarks * 4 + 3] = new Color(0, 0, 0, cur.intensity);
                u[validMarks * 4] = new Vector2(0, 0);
                u[validMarks * 4 + 1] = new Vector2(1, 0);
                u[validMarks * 4 + 2] = new Vector2(0, 1);
                u[validMarks * 4 + 3] = new Vector2(1, 1);
                // Two triangles per quad, (0,2,1) and (2,3,1); the out-of-order indices set the
                // winding.
                tri[validMarks * 6 + 0] = validMarks * 4 + 0;
                tri[validMarks * 6 + 2] = validMarks * 4 + 1;
                tri[validMarks * 6 + 1] = validMarks * 4 + 2;
                tri[validMarks * 6 + 3] = validMarks * 4 + 2;
                tri[validMarks * 6 + 5] = validMarks * 4 + 1;
                tri[validMarks * 6 + 4] = validMarks * 4 + 3;
                validMarks++;
            }
        }
        mesh.vertices = v;
        mesh.normals = n;
        mesh.tangents = t;
        mesh.triangles = tri;
        mesh.colors = c;
        mesh.uv = u;
    }
    /// <summary>
    /// Held by reference in the buffer; lastIndex is a global mark index, or -1 for a strip start.
    /// </summary>
    class markSection
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public float intensity = 0.0f;
        public int lastIndex;

        public Vector4 tangent = Vector4.zero;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
    }
}
