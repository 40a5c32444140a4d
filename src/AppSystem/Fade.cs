/*
 * Common fade overlay, drawn on the layer given by Define.Layer.
 */
using UnityEngine;

namespace AppSystem
{
	public class Fade : Common.Fade
	{
		public Fade()
		{
		}

		protected override int getLayer()
		{
			return Define.Layer;
		}
	}
}
