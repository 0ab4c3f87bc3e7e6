/*
 * Builds a trailing ribbon mesh behind a laser. Each Update call snapshots the laser's points in
 * world space with a timestamp, then drops snapshots older than durTime and stitches the rest into
 * triangles. Reset runs on every enable and clears the mesh, the snapshot list and the running
 * vertex total together.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PriraRa{
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]

	public class LaserTailRenderer : MonoBehaviour {
		
		private MeshFilter mMeshFilter;
		private MeshRenderer mMeshRender;
		private Mesh mesh;
		public LaserRenderer laser;
		
		/// <summary>
		/// Seconds a snapshot survives; also the divisor that maps a snapshot's age to the 0..1 U
		/// coordinate.
		/// </summary>
		public float durTime = 0.5f;
		
		public struct LaserGroup{
			public float time;
			public Vector3[] positions;
		}

		/// <summary>
		/// Snapshots in capture order, oldest first; vertexCount is kept as the sum of their
		/// position lengths.
		/// </summary>
		private List<LaserGroup> positionGroups = new List<LaserGroup>();
		private Transform mTrans;
		
		private void Awake () {
            mTrans = transform;
			mesh = new Mesh();
			mMeshFilter = GetComponent<MeshFilter>();
            mMeshFilter.sharedMesh = mesh;
	    	mMeshRender = GetComponent<MeshRenderer>();
		}

        private void OnEnable()
        {
            Reset();
        }
		
		public void Reset () {

			mesh.Clear ();
			positionGroups.Clear();
			vertexCount = 0;
		}
		
		private int vertexCount;
		
		private void CreateMesh () {
			
			Vector3 posO = mTrans.position;

			LaserGroup laserGroup;
			
			// 下面添加一个点
			laserGroup = new LaserGroup();
			laserGroup.time = Time.time;
			laserGroup.positions = new Vector3[laser.positions.Length];

			for (int i = 0; i < laser.positions.Length; i++) {
				// Each offset is shifted by the transform's position at capture time, which fixes
				// this snapshot in world space.
				laserGroup.positions[i] = laser.positions[i] + posO;
			}
			
			vertexCount += laserGroup.positions.Length;
			positionGroups.Add (laserGroup);

			Vector3[] vertices = new Vector3[vertexCount];
			Vector2[] uvs = new Vector2[vertexCount];
			int[] triangles = new int[vertexCount * 6];

			// 删除老的
			for (int i = positionGroups.Count - 1; i >= 0 ; i--) {
				laserGroup = positionGroups[i];
				float age = Time.time - laserGroup.time;
				if (age > durTime) {
					vertexCount -= laserGroup.positions.Length;
					positionGroups.Remove (laserGroup);
				}
			}

			int verticeIndex = 0;
			int triangleLastIndex = 0;

			int lastVertexCount = 0;
			int lastVerOffset = 0;

			for (int groupIndex = 0; groupIndex < positionGroups.Count; groupIndex++) {
				laserGroup = positionGroups[groupIndex];
				float age = Time.time - laserGroup.time;
				int vC = laserGroup.positions.Length;
				float vInterval = 1f / (vC - 1);
				float agePercent = Mathf.Clamp01 (age / durTime);

				int verOffset = verticeIndex;

				for (int posit = 0; posit < vC; posit ++){
					// Each snapshot is converted back against the current position, so older
					// snapshots lag behind as the object moves.
					Vector3 p = laserGroup.positions[posit] - posO;
					vertices[verticeIndex] = p;
					// Example: age 0.25 s with durTime 0.5 gives U 0.5; with 5 points vInterval is
					// 0.25, so V runs 0, 0.25, 0.5, 0.75, 1.
					uvs[verticeIndex] = new Vector2(agePercent,posit * vInterval);
					verticeIndex ++;
				}

				if (groupIndex > 0) {
					
					// Rows of different length are joined by quads over the shorter row, then a
					// fan of single triangles covers the extra points of the longer row. For
					// example, 6 previous points and 4 current points give 3 quads plus 2 fan
					// triangles.
					if (vC < lastVertexCount){
						for (int vIndex = 0; vIndex < vC - 1; vIndex ++){
							triangles[triangleLastIndex ++] = verOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex + 1;
							
							triangles[triangleLastIndex ++] = verOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex + 1;
							triangles[triangleLastIndex ++] = verOffset + vIndex + 1;
						}

						for (int lv = 0; lv < lastVertexCount - vC; lv ++){
							triangles[triangleLastIndex ++] = verOffset + vC - 1;
							triangles[triangleLastIndex ++] = lastVerOffset + vC - 1 + lv;
							triangles[triangleLastIndex ++] = lastVerOffset + vC + lv;
						}
					} else {
						for (int vIndex = 0; vIndex < lastVertexCount - 1; vIndex ++){
							triangles[triangleLastIndex ++] = verOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex + 1;
							
							triangles[triangleLastIndex ++] = verOffset + vIndex;
							triangles[triangleLastIndex ++] = lastVerOffset + vIndex + 1;
							triangles[triangleLastIndex ++] = verOffset + vIndex + 1;
						}

						for (int cv = 0; cv < vC - lastVertexCount; cv ++){
							triangles[triangleLastIndex ++] = verOffset + lastVertexCount - 1 + cv;
							triangles[triangleLastIndex ++] = lastVerOffset + lastVertexCount - 1;
							triangles[triangleLastIndex ++] = verOffset + lastVertexCount + cv;
						}
					}



				}
				lastVertexCount = laserGroup.positions.Length;
				lastVerOffset = verOffset;
			}

			// Clearing first lets the new vertex array be assigned without the old triangles
			// pointing at indices that no longer exist.
			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.triangles = triangles;
			mesh.RecalculateBounds ();
		}
		
		
		private void Update () {
			
			if(this.laser == null || this.laser.positions == null){
				return;
			}
			CreateMesh ();
		}
		
	}
}
