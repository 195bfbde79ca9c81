/*
 * Caches one Material per shader name, creating it on the first request and reusing it afterwards.
 * Dispose destroys every cached material through GraphicsUtils.Destroy and empties the cache,
 * after which Get builds new materials.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
				var shader = Shader.Find(shaderName);
				// An unknown shader name throws rather than caching null.
				if (shader == null)
					throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

				// The name uses the text after the last '/', so "Hidden/Bloom" gives "PostFX -
				// Bloom". DontSave keeps the material out of saved scenes.
				material = new Material(shader)
				{
					name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
					hideFlags = HideFlags.DontSave
				};

				m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var kvp in m_Materials)
            {
                var material = kvp.Value;
                GraphicsUtils.Destroy(material);
            }

            m_Materials.Clear();
        }
    }
}
