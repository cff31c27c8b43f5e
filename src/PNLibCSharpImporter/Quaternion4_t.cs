using System.Runtime.InteropServices;
using Com.Torvafen.PNLib;
using Com.Torvafen.PNLibrary;

namespace PNLibCSharpImporter {
	/// <remarks>
	/// 四元数
	/// </remarks>
	/// <summary>
	/// A quaternion struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Quaternion4_t {
		/// <summary>
		/// 四元数角度信息
		/// </summary>
		public float s;
		
		/// <summary>
		/// 四元数x轴
		/// </summary>
		public float x;
		
		/// <summary>
		/// 四元数y轴
		/// </summary>
		public float y;
		
		/// <summary>
		/// 四元数z轴
		/// </summary>
		public float z;
		
		/// <summary>
		/// A static identity quaternion.
		/// </summary>
		public static Quaternion4_t identity
		{
			// s is the scalar part, so identity has s at 1 and a zero vector part; the field order
			// s, x, y, z is fixed by the sequential layout used for native calls.
			get
			{
				return new Quaternion4_t()
				{
					x = 0,
					y = 0,
					z = 0,
					s = 1
				};
			}
		}
	}
}
