// Stands in for the engine's renderers (not rebuilt): they only hold their material.
namespace UnityEngine;

public class Renderer : Component
{
	Material m_Material;
	public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
}

public class MeshRenderer : Renderer { }
