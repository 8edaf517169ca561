/*
 * Contract for loading a texture into an atlas page from a path, and unloading it.
 */
using System;

namespace Spine
{
	public interface TextureLoader
	{
		void Load(AtlasPage page, String path);
		void Unload(Object texture);
	}
}
