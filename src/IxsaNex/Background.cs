/*
 * Builds a flat mesh at Start that is tileX by tileY in the middle and is framed by a ring
 * reaching twice as far. The inner quad is white and the ring is light grey, so the inner area
 * stands out from its border. UVs equal world x and y, so the texture coordinate grows by one per
 * unit. The tile sizes must be set before Start runs. GameWorld sets them right after
 * AddComponent, and it uses twice the map size.
 */
using DG.Tweening;
using UnityEngine;

namespace IxsaNex
{
    public class Background : MonoBehaviour
    {
        /// <summary>
        /// These are full widths. The inner quad spans ±tileX/2 and the whole mesh spans ±tileX,
        /// and the same holds for tileY.
        /// </summary>
        public float tileX = 20;
        public float tileY = 20;

        private MeshFilter meshFilter;

        private void Start()
        {
            meshFilter = GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            // Vertices 0 to 3 are the inner corners. Vertices 4 to 15 walk the outer edge
            // counterclockwise from the bottom-left corner, stopping at each inner-corner column
            // and row. Vertices 16 to 19 repeat the inner corners so the ring has its own copies
            // that can take the grey color without blending into the white quad.
            mesh.vertices = new Vector3[]
            {
            new Vector3(-tileX / 2, -tileY / 2, 0f),
            new Vector3(tileX / 2, -tileY / 2, 0f),
            new Vector3(tileX / 2, tileY / 2, 0f),
            new Vector3(-tileX / 2, tileY / 2, 0f),

            new Vector3(-tileX, -tileY, 0f),
            new Vector3(-tileX / 2, -tileY, 0f),
            new Vector3(tileX / 2, -tileY, 0f),
            new Vector3(tileX, -tileY, 0f),
            new Vector3(tileX, -tileY / 2, 0f),
            new Vector3(tileX, tileY / 2, 0f),
            new Vector3(tileX, tileY, 0f),
            new Vector3(tileX / 2, tileY, 0f),
            new Vector3(-tileX / 2, tileY, 0f),
            new Vector3(-tileX, tileY, 0f),
            new Vector3(-tileX, tileY / 2, 0f),
            new Vector3(-tileX, -tileY / 2, 0f),

            new Vector3(-tileX / 2, -tileY / 2, 0f),
            new Vector3(tileX / 2, -tileY / 2, 0f),
            new Vector3(tileX / 2, tileY / 2, 0f),
            new Vector3(-tileX / 2, tileY / 2, 0f),
            };

            // The first two triangles fill the inner quad. The other sixteen make eight ring
            // quads, and those use only the duplicate corners 16 to 19, never 0 to 3. Example: 4,
            // 5, 16 and 4, 16, 15 form the bottom-left corner square from (-tileX, -tileY) to
            // (-tileX/2, -tileY/2).
            mesh.triangles = new int[]{
                0, 1, 2,
                0, 2, 3,

                4, 5, 16,
                4, 16, 15,
                5, 6, 17,
                5, 17, 16,
                6, 7, 8,
                6, 8, 17,
                15, 16, 19,
                15, 19, 14,
                17, 8, 9,
                17, 9, 18,
                14, 19, 12,
                14, 12, 13,
                19, 18, 11,
                19, 11, 12,
                18, 9, 10,
                18, 10, 11
            };

            // The vertices array is read back from the mesh, so the UV and color arrays always
            // match its length of 20.
            Vector2[] uv = new Vector2[mesh.vertices.Length];
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                Vector3 point = mesh.vertices[i];
                uv[i] = new Vector2(point.x, point.y);
            }
            mesh.uv = uv;

            Color[] colors = new Color[mesh.vertices.Length];
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                // Only the first four vertices, which belong only to the inner quad, are white.
                // Every ring vertex, including the duplicate corners, is 0.9 grey.
                if (i < 4)
                {
                    colors[i] = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    colors[i] = new Color(0.9f, 0.9f, 0.9f, 1f);
                }
            }
            mesh.colors = colors;

            meshFilter.mesh = mesh;
        }

    }
}
