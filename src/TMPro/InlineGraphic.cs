using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>
	/// Class which contains a reference to an graphic to be rendered inline with text.
	/// </summary>
	public class InlineGraphic : MaskableGraphic
	{
		public Texture texture;

		private InlineGraphicManager m_manager;
		
		public override Texture mainTexture
		{
			// Falls back to the white texture so the graphic still draws before a sprite sheet is
			// assigned.
			get { return texture == null ? s_WhiteTexture : texture; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// The texture is taken from the nearest parent manager's sprite sheet each time the
			// graphic is enabled.
			m_manager = GetComponentInParent<InlineGraphicManager>();
			if (m_manager != null && m_manager.spriteAsset != null)
				texture = m_manager.spriteAsset.spriteSheet;
		}

		/// <summary>
		/// Makes the protected base UpdateMaterial callable from outside.
		/// </summary>
		public new void UpdateMaterial()
		{
			base.UpdateMaterial();
		}
		
		/// <summary>
		/// This function is not used.
		/// </summary>
		protected override void UpdateGeometry()
		{
		}
	}
}
