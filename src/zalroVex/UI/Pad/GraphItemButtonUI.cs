/*
 * Sets up the drag and zoom button bar of a graph item for a given grid layout and graph type. It
 * chooses which buttons are visible, colors their icons with either the fixed active RGB (30, 181,
 * 172) or gray, and sizes and places the bar and its icons for each simple layout. An optional
 * background image behind the drag button is faded through its UISkinColor component.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Skin;

namespace zalroVex.UI.Pad
{
	public class GraphItemButtonUI : MonoBehaviour
	{
		public RectTransform rectrans;

		public Button dragLargenButton;
		public Button zoomOutButton;
		public Button zoomInButton;

		public Image dragLargenImage;
		public Image dragLargenBgImage;
		public Image zoomOutImage;
		public Image zoomInImage;

		public void SetRectWidthAndHeight(RectTransform rect, float width, float height)
		{
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		}

		/// <summary>
		/// True gives the active color at full alpha, and false gives gray.
		/// </summary>
		public void SetButtonColor(Image image, bool state)
		{
			if (state)
			{
				image.color = new Color(30.0f / 255.0f, 181.0f / 255.0f, 172.0f / 255.0f, 1);
			}
			else
			{
				image.color = Color.gray;
			}
		}

		/// <summary>
		/// The mapping is inverted: true sets the background alpha to 0 and false sets it to 1. A
		/// missing image or a missing UISkinColor makes this do nothing.
		/// </summary>
		public void SetDraButtonColor(bool state)
		{
			if(dragLargenBgImage == null)
			{
				return;
			}
			UISkinColor color = dragLargenBgImage.GetComponent<UISkinColor>();
			if(color == null)
			{
				return;
			}
			if (state == false)
			{
				color.SetAlpha(1);
			}
			else
			{
				color.SetAlpha(0);
			}
		}

		/// <summary>
		/// Works in three passes, and a later pass can override an earlier one. The first sets
		/// visibility by layout and graph type, the second sets colors for the compare layouts, and
		/// the third sets position and size for each layout.
		/// </summary>
		public void SetVis(GraphGridType itemType, GraphType graphtype)
		{
			if (itemType == GraphGridType.SimpleBig || itemType == GraphGridType.SimpleFull)
			{
				zoomOutButton.gameObject.SetActive(true);
				zoomInButton.gameObject.SetActive(true);

				// The drag button appears only for curve graphs in the Big or Full layouts, and it
				// starts highlighted with its background fully opaque.
				if (graphtype == GraphType.Curve)
				{
					dragLargenButton.gameObject.SetActive(true);
					SetButtonColor(dragLargenImage, true);
					if(dragLargenBgImage != null)
					{
						UISkinColor color = dragLargenBgImage.GetComponent<UISkinColor>();
						if(color != null)
						{
							color.SetAlpha(1);
						}

					}
				}
				else
				{
					dragLargenButton.gameObject.SetActive(false);
				}
			}
			else
			{
				dragLargenButton.gameObject.SetActive(false);
				zoomOutButton.gameObject.SetActive(false);
				zoomInButton.gameObject.SetActive(false);
			}

			// For the compare layouts the zoom-in button is shown again here, but the layout pass
			// below hides both zoom buttons. The lasting effect of this block is the pair of icon
			// colors.
			if(itemType == GraphGridType.CompareVec)
			{
				zoomOutButton.gameObject.SetActive(false);
				zoomInButton.gameObject.SetActive (false);

				zoomOutImage.color = new Color(30.0f / 255.0f, 181.0f / 255.0f, 172.0f / 255.0f, 1);
				zoomInButton.gameObject.SetActive (true);
				zoomInImage.color = Color.gray;                
			}
			else if(itemType == GraphGridType.CompareVecBig)
			{
				zoomOutButton.gameObject.SetActive(false);
				zoomInButton.gameObject.SetActive (false);
				zoomOutImage.color = Color.gray;
				zoomInButton.gameObject.SetActive (true);
				zoomInImage.color = new Color(30.0f / 255.0f, 181.0f / 255.0f, 172.0f / 255.0f, 1);     
			}

			// The vertical layout uses a 140 by 44 bar at y -15 with 50 by 50 zoom icons. Big and
			// Full share a 150 by 60 bar with 40 by 40 icons, at y -40 and y -50.
			if (itemType == GraphGridType.SimpleVec)
			{
				rectrans.anchoredPosition = new Vector2(0, -15);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 44);

				SetRectWidthAndHeight(dragLargenImage.rectTransform, 36, 27);
				SetRectWidthAndHeight(zoomOutImage.rectTransform, 50, 50);
				SetRectWidthAndHeight(zoomInImage.rectTransform, 50, 50);
			}
			else if (itemType == GraphGridType.SimpleBig)
			{
				rectrans.anchoredPosition = new Vector2(0, -40);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);
				SetRectWidthAndHeight(dragLargenImage.rectTransform, 30, 27);
				if(dragLargenBgImage != null)
				{
					SetRectWidthAndHeight(dragLargenBgImage.rectTransform, 40, 40);   
				}
				SetRectWidthAndHeight(zoomOutImage.rectTransform, 40, 40);
				SetRectWidthAndHeight(zoomInImage.rectTransform, 40, 40);
			}
			else if (itemType == GraphGridType.SimpleFull)
			{
				rectrans.anchoredPosition = new Vector2(0, -50);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
				rectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);
				SetRectWidthAndHeight(dragLargenImage.rectTransform, 30, 27);
				if(dragLargenBgImage != null)
				{
					SetRectWidthAndHeight(dragLargenBgImage.rectTransform, 40, 40);   
				}
				SetRectWidthAndHeight(zoomOutImage.rectTransform, 40, 40);
				SetRectWidthAndHeight(zoomInImage.rectTransform, 40, 40);
			}
			else if (itemType == GraphGridType.CompareVec)
			{
				zoomOutButton.gameObject.SetActive(false);
				zoomInButton.gameObject.SetActive(false);
			}
			else if (itemType == GraphGridType.CompareVecBig)
			{
				zoomOutButton.gameObject.SetActive(false);
				zoomInButton.gameObject.SetActive(false);
			}

			
		}
		/// <summary>
		/// The null check is on the button, but only the zoom-out image color changes: gray when
		/// isFull is true, the active color otherwise.
		/// </summary>
		public void SetZootOutImageColor(bool isFull)
		{
			if(zoomOutButton != null)
			{
				if(isFull)
				{
					zoomOutImage.color = Color.gray;
				}
				else
				{
					zoomOutImage.color = new Color(30.0f / 255.0f, 181.0f / 255.0f, 172.0f / 255.0f, 1);
				}
			}
		}

	}
}
