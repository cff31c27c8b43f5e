using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// Update is meant to run once per frame and before Render.
	/// </summary>
	public interface IMediaPlayer
	{
		///<summary>
		/// Called once per frame to update the player (all or nothing function, can't ask it to do subset of functionality)
		/// This should not be called twice per frame.
		/// Calling Update() means the texture data retrieved with GetTexture() will be the latest (current)
		///</summary>
		void Update();

		///<summary>
		/// Called once per frame to do Unity specific rendering
		///</summary>
		void Render();
	}
}
