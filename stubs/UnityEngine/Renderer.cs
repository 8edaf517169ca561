// Stand-in for UnityEngine's Renderer, MeshRenderer, Material, Shader, Texture and Texture2D: they hold the values set on them.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = { new Material((Shader)null) };

		public Material material { get { return m_materials[0]; } set { m_materials[0] = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// The image bytes it was loaded from (WWW.texture); a blank placeholder has no pixels to encode.
		internal byte[] m_image = new byte[0];
		public byte[] EncodeToPNG() { return m_image; }
		public byte[] EncodeToJPG() { return m_image; }
	}
}
