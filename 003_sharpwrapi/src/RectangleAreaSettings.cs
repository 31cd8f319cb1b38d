/*
 * Holds the look and layout of one rectangular area: colours, font, offsets, size, z-order,
 * background image, transparency, rotation angle and a draw callback. The constructor sets the
 * defaults once. The colour setters fold the current transparency into the colour's alpha at the
 * moment of assignment, and the string overloads look a colour up by name before going through
 * those setters. Disposal runs an empty release step.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
	[ComVisible(true)]
	class RectangleAreaSettings : IRectangleAreaSettings
	{
		/// <summary>
		/// Boxed System.Drawing.Color values. The alpha helpers cast the incoming value to Color,
		/// so a value of any other struct type fails there with an InvalidCastException.
		/// </summary>
		private ValueType foreColor;
		private ValueType bgColor;
		private ValueType foreColorHighlite;
		private ValueType bgColorHighlite;
		private String fontFamlyName;
		private float fontSize;
		private int fontWeight;
		private float xOffset, yOffset;
		private float width, height;
		private int zOrder;
		private String bgImage;
		/// <summary>
		/// Each is multiplied by 255 to give an alpha; values outside 0..1 give an alpha outside
		/// 0..255, which Color.FromArgb rejects. Changing them affects only colours assigned
		/// afterwards, not colours already stored.
		/// </summary>
		private float bgTransparency, textTransparency;

		/// <summary>
		/// Stored and returned through DrawHandler; nothing in this class invokes it.
		/// </summary>
		internal IRectangleAreaSettings.DrawArea drawHandler;
		internal float  angleRad;

		/// <summary>
		/// Assigns the fields directly rather than through the setters, so the default colours keep
		/// full alpha: the white background stays opaque even though bgTransparency is 0.7.
		/// </summary>
		internal void createDefaults()
		{
			angleRad = 0;
			foreColor = Color.Black;
			bgColor = Color.White;
			foreColorHighlite = Color.Black;
			bgColorHighlite = Color.Yellow;
			fontFamlyName = "ArialNarow";
			fontSize = 11.0f;
			fontWeight = 400;
			xOffset = 0;
			yOffset = 0;
			width = 100;
			height = 100;
			zOrder = 0;
			bgImage = String.Empty;
			bgTransparency = 0.7f;
			textTransparency = 1.0f;
		}
		internal void releaseDefaults()
		{
		}

		internal ValueType getTextColor(ValueType c)
		{
			// Keeps the RGB part of c and replaces only its alpha. For example, textTransparency
			// 1.0 gives alpha 255, and bgTransparency 0.7 gives 255 * 0.7 = 178.5, truncated to
			// 178.
			int alpha = (int)(255.0 * textTransparency);
			return (Color.FromArgb(alpha, (Color)c));
		}
		internal ValueType getBgColor(ValueType c)
		{
			int alpha = (int)(255.0 * bgTransparency);
			return (Color.FromArgb(alpha, (Color)c));
		}


		public RectangleAreaSettings()
		{
			createDefaults();
		}
		private void destruct()
		{
			releaseDefaults();
		}

		#region declared in the COM interface
		public virtual ValueType ForeColor
		{
			get
			{
				return (this.foreColor);
			}
			set
			{
				if (null != foreColor)
				{
					IDisposable dispose = null;
					if (null != (dispose = foreColor as IDisposable)) dispose.Dispose();
					foreColor = null;
				}
				// The stored colour already carries the text alpha, so reading ForeColor back
				// returns the value with its alpha replaced; for example, opaque red set with
				// textTransparency 0.5 reads back with alpha 127.
				foreColor = getTextColor(value);
			}
		}
		/// <summary>
		/// Looks the colour up with Color.FromName; any failure is rethrown as a plain Exception
		/// carrying only the original message.
		/// </summary>
		public virtual void setForeColor(String colorName)
		{
			try
			{
				Color c = Color.FromName(colorName);
				ForeColor = c;
			}catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		public virtual ValueType BgColor
		{
			get
			{
				return (this.bgColor);
			}
			set
			{
				if (null == bgColor)
				{
					IDisposable dispose = null;
					if (null != (dispose = bgColor as IDisposable)) dispose.Dispose();
					bgColor = null;
				}
				// Stored with bgTransparency as its alpha, so with the default 0.7 an assigned
				// White reads back with alpha 178.
				bgColor = getBgColor(value);
			}
		}
		public virtual void setBgColor(String colorName)
		{
			try
			{
				Color c = Color.FromName(colorName);
				BgColor = c;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// The highlight colours follow the same alpha rules: text alpha for the fore colour,
		/// background alpha for the back colour.
		/// </summary>
		public virtual ValueType ForeColorHighlite
		{
			get
			{
				return (this.foreColorHighlite);
			}
			set
			{
				if (null != foreColorHighlite)
				{
					IDisposable dispose = null;
					if (null != (dispose = foreColorHighlite as IDisposable)) dispose.Dispose();
					foreColorHighlite = null;
				}
				foreColorHighlite = getTextColor(value);
			}
		}
		public virtual void setForeColorHighlite(String colorName)
		{
			try
			{
				Color c = Color.FromName(colorName);
				ForeColorHighlite = c;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		public virtual ValueType BgColorHighlite
		{
			get
			{
				return (this.bgColorHighlite);
			}
			set
			{
				if (null != bgColorHighlite)
				{
					IDisposable dispose = null;
					if (null != (dispose = bgColorHighlite as IDisposable)) dispose.Dispose();
					bgColorHighlite = null;
				}
				bgColorHighlite = getBgColor(value);
			}
		}
		public virtual void setBgColorHighlite(String colorName)
		{
			try
			{
				Color c = Color.FromName(colorName);
				BgColorHighlite = c;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		public virtual String FontFamlyName
		{
			get
			{
				return (this.fontFamlyName);
			}
			set
			{
				if (null != fontFamlyName)
				{
					fontFamlyName = null;
				}
				fontFamlyName = value;
			}
		}
		public virtual float FontSize
		{
			get
			{
				return (fontSize);
			}
			set
			{
				fontSize = value;
			}
		}
		public virtual int FontWeight
		{
			get
			{
				return (fontWeight);
			}
			set
			{
				fontWeight = value;
			}
		}
		public virtual float XOffset
		{
			get
			{
				return (xOffset);
			}
			set
			{
				xOffset = value;
			}
		}
		public virtual float YOffset
		{
			get
			{
				return (yOffset);
			}
			set
			{
				yOffset = value;
			}
		}
		public virtual float Width
		{
			get
			{
				return (width);
			}
			set
			{
				width = value;
			}
		}
		public virtual float Height
		{
			get
			{
				return (height);
			}
			set
			{
				height = value;
			}
		}
		public virtual String BgImage
		{
			get
			{
				return (bgImage);
			}
			set
			{
				if (null != bgImage)
				{
					bgImage = null;
				}
				bgImage = value;
			}
		}
		public virtual float BgTransparency
		{
			get
			{
				return (bgTransparency);
			}
			set
			{
				bgTransparency = value;
			}
		}
		/// <summary>
		/// Sort key for DrawingSettings.GetZorderAreaSettings; lower values come first.
		/// </summary>
		public virtual int ZOrder
		{
			get
			{
				return (zOrder);
			}
			set
			{
				zOrder = value;
			}
		}
		public virtual IRectangleAreaSettings.DrawArea DrawHandler
		{
			get
			{
				return (drawHandler);
			}
			set
			{
				drawHandler = value;
			}
		}
		public virtual float AngleRad
		{
			get { return(angleRad); }
			set { angleRad = value;	}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// destruct only calls the empty releaseDefaults, so disposing leaves every field as it
		/// was.
		/// </summary>
		protected virtual void Dispose(bool b)
		{
			if (true == b)
			{
				this.destruct();
			}
		}

		public void Dispose()
		{
			// suppress finalization of this disposed instance
			Dispose(true);
			GC.SuppressFinalize(this);
 		}
		#endregion
	}
}
