using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
	/// <summary>
	/// COM-visible layout and colour settings for one rectangular display area. Every instance
	/// starts from the values set in createDefaults.
	/// </summary>
	[ComVisible(true)]
	class RectangleAreaSettings : IRectangleAreaSettings
	{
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
		private float bgTransparency, textTransparency;

		internal IRectangleAreaSettings.DrawArea drawHandler;
		internal float  angleRad;

		internal void createDefaults()
		{
			angleRad = 0;
			// Defaults are stored as they are and do not pass through getTextColor/getBgColor, so
			// they keep full alpha until a colour property is set.
			foreColor = (Color)Color.Black;
			bgColor = (Color)Color.White;
			foreColorHighlite = (Color)Color.Black;
			bgColorHighlite = (Color)Color.Yellow;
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

		/// <summary>
		/// Replaces the alpha of c with textTransparency scaled to 0..255 and truncated, e.g. 1.0
		/// gives 255. c must box a Color or the cast throws. textTransparency outside 0..1 makes
		/// Color.FromArgb throw.
		/// </summary>
		internal ValueType getTextColor(ValueType c)
		{
			ValueType result;
			int alpha = (int)(255.0 * textTransparency);
			result = Color.FromArgb(alpha, (Color)c);
			return (result);
		}
		/// <summary>
		/// Same as getTextColor but uses bgTransparency, e.g. the default 0.7 gives 178.5,
		/// truncated to alpha 178.
		/// </summary>
		internal ValueType getBgColor(ValueType c)
		{
			ValueType result;
			int alpha = (int)(255.0 * bgTransparency);
			result = Color.FromArgb(alpha, (Color)c);
			return (result);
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
		/// <summary>
		/// The stored value already carries the text alpha. Because FromArgb replaces the alpha
		/// rather than scaling it, writing back a value read from here gives the same colour.
		/// </summary>
		public virtual ValueType ForeColor
		{
			get
			{
				ValueType result;
				result = this.foreColor;
				return (result);
			}
			set
			{
				if (null != foreColor)
				{
					IDisposable dispose = null;
					if (null != (dispose = foreColor as IDisposable)) dispose.Dispose();
					foreColor = null;
				}
				foreColor = getTextColor(value);
			}
		}
		/// <summary>
		/// An unknown name does not throw in Color.FromName; the setter then gives it the text
		/// alpha. A failure reaches the caller as a plain Exception with only the original message.
		/// </summary>
		public virtual void setForeColor(String colorName)
		{
			Exception exFailed = null;
			try
			{
				Color c = Color.FromName(colorName);
				ForeColor = (ValueType)c ;
			}catch(Exception ex)
			{
				exFailed = ex;
				throw new Exception(exFailed.Message);
			}
		}
		/// <summary>
		/// The stored value carries the background alpha from getBgColor, not the alpha of the
		/// value passed in.
		/// </summary>
		public virtual ValueType BgColor
		{
			get
			{
				ValueType result;
				result = this.bgColor;
				return (result);
			}
			set
			{
				if (null == bgColor)
				{
					IDisposable dispose = null;
					if (null != (dispose = bgColor as IDisposable)) dispose.Dispose();
					bgColor = null;
				}
				bgColor = getBgColor(value);
			}
		}
		public virtual void setBgColor(String colorName)
		{
			Exception exFailed = null;
			try
			{
				Color c = Color.FromName(colorName);
				BgColor = (ValueType)c;
			}
			catch (Exception ex)
			{
				exFailed = ex;
				throw new Exception(exFailed.Message);
			}
		}
		/// <summary>
		/// The highlight colour uses the text transparency, like ForeColor.
		/// </summary>
		public virtual ValueType ForeColorHighlite
		{
			get
			{
				ValueType result;
				result = this.foreColorHighlite;
				return (result);
			}
			set
			{
				if (null != foreColorHighlite)
				{
					IDisposable dispose = null;
					if (null != (dispose = foreColorHighlite as IDisposable)) dispose.Dispose();
					foreColorHighlite = null;
				}
				foreColorHighlite = (Color)getTextColor(value);
			}
		}
		public virtual void setForeColorHighlite(String colorName)
		{
			Exception exFailed = null;
			try
			{
				Color c = Color.FromName(colorName);
				ForeColorHighlite = (ValueType)c;
			}
			catch (Exception ex)
			{
				exFailed = ex;
				throw new Exception(exFailed.Message);
			}
		}
		/// <summary>
		/// The highlight background uses the background transparency, like BgColor.
		/// </summary>
		public virtual ValueType BgColorHighlite
		{
			get
			{
				ValueType result;
				result = this.bgColorHighlite;
				return (result);
			}
			set
			{
				if (null != bgColorHighlite)
				{
					IDisposable dispose = null;
					if (null != (dispose = bgColorHighlite as IDisposable)) dispose.Dispose();
					bgColorHighlite = null;
				}
				bgColorHighlite = (Color)getBgColor(value);
			}
		}
		public virtual void setBgColorHighlite(String colorName)
		{
			Exception exFailed = null;
			try
			{
				Color c = Color.FromName(colorName);
				BgColorHighlite = (ValueType)c;
			}
			catch (Exception ex)
			{
				exFailed = ex;
				throw new Exception(exFailed.Message);
			}
		}
		public virtual String FontFamlyName
		{
			get
			{
				String result;
				result = this.fontFamlyName;
				return (result);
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
				float result;
				result = fontSize;
				return (result);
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
				int result;
				result = fontWeight;
				return (result);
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
				float result;
				result = xOffset;
				return (result);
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
				float result;
				result = yOffset;
				return (result);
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
				float result;
				result = width;
				return (result);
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
				float result;
				result = height;
				return (result);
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
				String result;
				result = bgImage;
				return (result);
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
		/// <summary>
		/// A new value affects only colours set after it, because alpha is applied when a colour is
		/// assigned.
		/// </summary>
		public virtual float BgTransparency
		{
			get
			{
				float result;
				result = bgTransparency;
				return (result);
			}
			set
			{
				bgTransparency = value;
			}
		}
		public virtual int ZOrder
		{
			get
			{
				int result;
				result = zOrder;
				return (result);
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
				IRectangleAreaSettings.DrawArea result;
				result = drawHandler;
				return (result);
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
		/// Only the disposing path does any work; this class has no finalizer work.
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
