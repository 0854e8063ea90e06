/*
 * Stores an icon as raw bytes and turns it into an Image on demand, saving as PNG on the way in.
 * Only the ItemIcon setter raises change notification.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DaldaLia.M5.RcardModel
{
	/// <summary>
	/// Widget Icon Model
	/// </summary>
	public class DrawingItemIconModel : BaseModel
	{
		private byte[] _itemIconByte;

		public int Id { get; set; }

		public string Description { get; set; }

		public byte[] ItemIconByte
		{
			get { return _itemIconByte; }
			set { _itemIconByte = value; }
		}

		public Image ItemIcon
		{
			get
			{
				// Decodes a new Image from the bytes on every read; null bytes give a null image.
				return _itemIconByte != null ? Image.FromStream(new MemoryStream(_itemIconByte)) : null;
			}
			set
			{
				if (value == null)
				{
					_itemIconByte = null;
				}
				else
				{
					// Saves any assigned image as PNG, so ItemIconByte always holds PNG data after
					// this setter runs.
					MemoryStream memoryStream = new MemoryStream();
					value.Save(memoryStream, ImageFormat.Png);
					_itemIconByte = memoryStream.ToArray();
				}
				RaisePropertyChanged(() => ItemIcon);
			}
		}

		public string Name { get; set; }

		public bool ReadOnly { get; set; }
	}
}
