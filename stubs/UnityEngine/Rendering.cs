// Stand-in for the Unity engine: renderers, text meshes, materials, meshes, sprites and textures; they hold what is set on them (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; set; } = 256;
		public virtual int height { get; set; } = 256;
	}

	public class Texture2D : Texture {
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		Texture2D tex;
		public Texture2D texture { get => tex ??= new Texture2D(256, 256) { name = name }; set => tex = value; }
		public float pixelsPerUnit { get; set; } = 100;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0));
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties;
		public Material() { properties = new Dictionary<string, object>(); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color value) => properties[property] = value;
		public Color GetColor(string property) => properties.TryGetValue(property, out object v) ? (Color)v : Color.white;
		public void SetTexture(string property, Texture value) => properties[property] = value;
		public Texture GetTexture(string property) => properties.TryGetValue(property, out object v) ? (Texture)v : null;
		public void SetFloat(string property, float value) => properties[property] = value;
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
		// A quad until a mesh is set.
		public Mesh mesh {
			// Unlike Unity, which gives a filter its own copy of the shared mesh on first access,
			// this returns the shared mesh itself. Editing it therefore changes every filter that
			// shares it.
			get => sharedMesh ??= new Mesh { name = "Quad", vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) } };
			set => sharedMesh = value;
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component {
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
