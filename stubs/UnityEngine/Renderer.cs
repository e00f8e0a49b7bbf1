// Stand-in for the engine (Unity 4 API), not the engine: renderer, materials, shaders, textures and text meshes; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public enum FilterMode { Point, Bilinear }
	public enum RenderingPath { UsePlayerSettings, VertexLit, DeferredLighting }

	public class Renderer : Component {
		public bool enabled = true;
		// The materials as assigned. A clone shares them until it first reads material(s); then it
		// gets copies of its own (a material knows the renderer that owns it).
		Material[] assigned;

		bool visible;

		// As of the frame's last check (Cull).
		public bool isVisible { get { return visible; } }

		// Each frame: an enabled renderer is visible while its object lies in view of the main
		// camera (always, with no main camera); OnBecameVisible and OnBecameInvisible tell the changes.
		internal static void Cull() {
			Camera cam = Camera.main;
			foreach (GameObject go in EngineHost.All.ToArray())
				foreach (Component c in go.components.ToArray()) {
					Renderer r = c as Renderer;
					if (r == null) continue;
					// Only the object's position point is tested, not the renderer's bounds as in
					// Unity, and other cameras do not count, where in Unity any camera seeing it
					// makes it visible.
					bool now = go.Live && r.enabled && (cam == null || cam.Sees(go.transform.position));
					if (now == r.visible) continue;
					r.visible = now;
					Messages.Send(go, now ? "OnBecameVisible" : "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver);
				}
		}

		public Material[] materials {
			get { Own(); return assigned; }
			set { assigned = (Material[])value.Clone(); foreach (Material m in assigned) if (m != null) m.owner = this; }
		}

		public Material material {
			get { Own(); return assigned[0]; }
			set { Own(); assigned = (Material[])assigned.Clone(); assigned[0] = value; if (value != null) value.owner = this; }
		}

		void Own() {
			if (assigned == null || assigned.Length == 0) assigned = new[] { new Material(Shader.Find("Diffuse")) { owner = this } };
			bool own = true;
			foreach (Material m in assigned) if (m != null && !ReferenceEquals(m.owner, this)) own = false;
			if (own) return;
			Material[] copies = new Material[assigned.Length];
			// A copy keeps the source's name here, while Unity's per-renderer copies get "
			// (Instance)" added to it.
			for (int i = 0; i < copies.Length; i++) copies[i] = assigned[i] == null || ReferenceEquals(assigned[i].owner, this) ? assigned[i] : new Material(assigned[i]) { owner = this };
			assigned = copies;
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader in this stub, where Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : new Color(1, 1, 1, 1); }
		public void SetTexture(string property, Texture value) { textures[property] = value; }
		public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
		public void SetTextureOffset(string property, Vector2 value) { offsets[property] = value; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : new Vector2(0, 0); }
		public void SetTextureScale(string property, Vector2 value) { scales[property] = value; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : new Vector2(1, 1); }
	}

	public class Texture : Object {
		public FilterMode filterMode = FilterMode.Bilinear;
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// miplevel is ignored, so every level reads the full-size pixels, where Unity gives the
		/// smaller array of that mip level.
		/// </summary>
		public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors, int miplevel = 0) { System.Array.Copy(colors, pixels, pixels.Length); }
		public void Apply() { }
	}

	public class TextMesh : Component {
		public string text = "";
	}
}
