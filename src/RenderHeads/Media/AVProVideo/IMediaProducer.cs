/*
 * Supplies a texture, its frame count and whether it needs vertical flip.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaProducer
	{
		Texture GetTexture();

		int GetTextureFrameCount();

		bool RequiresVerticalFlip();
	}
}
