/*
 * Pairs a Unity Color with a separate texture alpha, so the tint and the texture opacity travel
 * together as one value.
 */
using UnityEngine;

namespace SpriteStudio
{
	public struct SBlendColor
	{
		public Color	color;
		public	float	fTextureAlpha;
	}
}
