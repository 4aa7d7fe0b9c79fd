// Stand-in for Unity's rendering components and assets: UnityEngine.Renderer, MeshRenderer,
// TrailRenderer, LineRenderer, TextMesh, Material, Texture and Texture2D. Nothing is drawn; they hold
// the state the scripts set.
// Host: new Material() makes a plain material; LineRenderer.vertexCount, GetPosition, startColor
// and endColor read back what was set.
namespace UnityEngine
{
	public class Texture : Object { }

	public sealed class Texture2D : Texture { }

	public class Material : Object
	{
		[SerializeField] Color matColor = Color.white;
		[SerializeField] Texture matTexture;
		[SerializeField] Vector2 matScale = new Vector2(1f, 1f);

		public Material() { }

		// A copy of source, as Unity makes for renderer.material.
		public Material(Material source)
		{
			name = source.name;
			matColor = source.matColor;
			matTexture = source.matTexture;
			matScale = source.matScale;
		}

		public Color color { get { return matColor; } set { matColor = value; } }
		public Texture mainTexture { get { return matTexture; } set { matTexture = value; } }
		public Vector2 mainTextureScale { get { return matScale; } set { matScale = value; } }
	}

	public class Renderer : Component
	{
		static Material defaultMaterial;

		[SerializeField] bool rendererEnabled = true;
		[SerializeField] Material[] rendererMaterials = { DefaultMaterial };
		bool instanced;

		// A new renderer starts with this shared material, as a new Unity object gets the default one.
		static Material DefaultMaterial
		{
			get
			{
				if (defaultMaterial == null) defaultMaterial = new Material { name = "Default-Material" };
				return defaultMaterial;
			}
		}

		public bool enabled { get { return rendererEnabled; } set { rendererEnabled = value; } }

		// The first material as assigned, shared with whatever else uses it.
		public Material sharedMaterial
		{
			get { return rendererMaterials.Length > 0 ? rendererMaterials[0] : null; }
			set
			{
				if (rendererMaterials.Length == 0) rendererMaterials = new Material[1];
				rendererMaterials[0] = value;
				instanced = false;
			}
		}

		// Reading gives this renderer its own copy first (once), so changes touch only this renderer.
		public Material material
		{
			get
			{
				MakeInstances();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		void MakeInstances()
		{
			if (instanced) return;
			for (int i = 0; i < rendererMaterials.Length; i++)
			{
				Material m = rendererMaterials[i];
				if (m == null) continue;
				rendererMaterials[i] = new Material(m);
				rendererMaterials[i].name = m.name + " (Instance)";
			}
			instanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] linePositions = new Vector3[2];
		[SerializeField] Color lineStart = Color.white, lineEnd = Color.white;
		[SerializeField] bool lineWorldSpace = true;

		public bool useWorldSpace { get { return lineWorldSpace; } set { lineWorldSpace = value; } }
		public int vertexCount { get { return linePositions.Length; } }
		public Color startColor { get { return lineStart; } }
		public Color endColor { get { return lineEnd; } }

		// Keeps the positions that still fit; new ones are zero.
		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref linePositions, Mathf.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= linePositions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
				return;
			}
			linePositions[index] = position;
		}

		public Vector3 GetPosition(int index) { return linePositions[index]; }

		public void SetColors(Color start, Color end)
		{
			lineStart = start;
			lineEnd = end;
		}
	}

	public sealed class TextMesh : Component
	{
		[SerializeField] string meshText = "";

		public string text { get { return meshText; } set { meshText = value; } }
	}

	public sealed class Light : Behaviour { }
}
