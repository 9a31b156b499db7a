using UnityEngine;



namespace Exploder
{
	public class TestVertexColors : MonoBehaviour
	{
		void Start()
		{
			// Reading .mesh gives this renderer its own mesh instance, so the shared asset stays
			// unchanged.
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			Vector3[] vertices = mesh.vertices;

			// create new colors array tohe same size as the vertices
			
			Color32[] colors = new Color32[vertices.Length];

			// assign the color to each vertex
			
			for (int i = 0; i < vertices.Length; i++)
			{
				// Color converts implicitly to Color32.
				colors[i] = Color.blue;
			}

			// assign the array of colors to the Mesh.
			
			mesh.colors32 = colors;
		}
	}
}
