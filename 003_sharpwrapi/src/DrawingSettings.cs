using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace sharpwrapi
{
	/// <summary>
	/// Groups the settings of every named display area of the gadget. Each area owns a separate
	/// RectangleAreaSettings instance.
	/// </summary>
	[ComVisible(true)]
	public class DrawingSettings : IDrawingSettings
	{
		private IRectangleAreaSettings adaptersArea ;
		private IRectangleAreaSettings signalStrengthBar;
		private IRectangleAreaSettings genericInfoArea;
		private IRectangleAreaSettings adaptersAdresses;
		private IRectangleAreaSettings signalStrengthArea;
		private IRectangleAreaSettings secutityInfoArea;
		private IRectangleAreaSettings networkRadar;

		/// <summary>
		/// Each area gets its own instance, so changing one area never changes another. All of them
		/// start with ZOrder 0.
		/// </summary>
		void createDefaultSettings()
		{
			adaptersAdresses = new RectangleAreaSettings();
			adaptersArea = new RectangleAreaSettings();
			signalStrengthBar = new RectangleAreaSettings();
			genericInfoArea = new RectangleAreaSettings();
			signalStrengthArea = new RectangleAreaSettings();
			secutityInfoArea = new RectangleAreaSettings();
			// This goes through the property setter, which stores the value in networkRadar.
			NetworkRadar = new RectangleAreaSettings();
		}
		/// <summary>
		/// An area that does not implement IDisposable is only dropped. Each field is nulled, so a
		/// second call does nothing.
		/// </summary>
		void releaseSettings()
		{
			if (null != adaptersAdresses)
			{
				IDisposable dispose = null;
				if (null != (dispose = adaptersAdresses as IDisposable)) dispose.Dispose();
				adaptersAdresses = null;
			}
			if (null != networkRadar)
			{ 
				IDisposable dispose=null;
				if (null != (dispose=networkRadar as IDisposable)) dispose.Dispose();
				networkRadar=null; 
			}
			if (null != adaptersArea)
			{
				IDisposable dispose = null;
				if (null != (dispose = adaptersArea as IDisposable)) dispose.Dispose();
				adaptersArea = null;
			}
			if (null != signalStrengthBar)
			{
				IDisposable dispose = null;
				if (null != (dispose = signalStrengthBar as IDisposable)) dispose.Dispose();
				signalStrengthBar = null;
			}
			if (null != genericInfoArea)
			{
				IDisposable dispose = null;
				if (null != (dispose = genericInfoArea as IDisposable)) dispose.Dispose();
				genericInfoArea = null;
			}
			if (null != signalStrengthArea)
			{
				IDisposable dispose = null;
				if (null != (dispose = signalStrengthArea as IDisposable)) dispose.Dispose();
				signalStrengthArea = null;
			}
			if (null != secutityInfoArea)
			{
				IDisposable dispose = null;
				if (null != (dispose = secutityInfoArea as IDisposable)) dispose.Dispose();
				secutityInfoArea = null;
			}
		}

		public DrawingSettings()
		{
			createDefaultSettings();
		}
		private void destruct()
		{
			releaseSettings();
		}

		#region declared in the COM interface
		public virtual IRectangleAreaSettings AdaptersAdresses
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.adaptersAdresses;
				return (result);
			}
			set
			{
				this.adaptersAdresses = value;
			}
		}
		public virtual IRectangleAreaSettings AdaptersArea
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.adaptersArea;
				return (result);
			}
			set
			{
				this.adaptersArea = value;
			}
		}
		public virtual IRectangleAreaSettings SignalStrengthBar
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.signalStrengthBar;
				return (result);
			}
			set
			{
				this.signalStrengthBar = value;
			}
		}
		public virtual IRectangleAreaSettings GenericInfoArea
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.genericInfoArea;
				return (result);
			}
			set
			{
				this.genericInfoArea = value;
			}
		}
		public virtual IRectangleAreaSettings SignalStrengthArea
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.signalStrengthArea;
				return (result);
			}
			set
			{
				this.signalStrengthArea = value;
			}
		}
		public virtual IRectangleAreaSettings SecutityInfoArea
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.secutityInfoArea;
				return (result);
			}
			set
			{
				this.secutityInfoArea = value;
			}
		}
		public virtual IRectangleAreaSettings NetworkRadar
		{
			get
			{
				IRectangleAreaSettings result;
				result = this.networkRadar;
				return (result);
			}
			set
			{
				this.networkRadar = value;
			}
		}
		#endregion

		#region my members used to expose areas to specific sorting
		/// <summary>
		/// Gives ascending ZOrder. The subtraction assumes the difference of two ZOrder values fits
		/// in an int.
		/// </summary>
		private static int AreaComparerZorder(IRectangleAreaSettings a, IRectangleAreaSettings b)
		{
			int result;
			result = (a.ZOrder - b.ZOrder);
			return (result);
		}
		private static System.Comparison<IRectangleAreaSettings> areaComparerZorder;
		/// <summary>
		/// Returns a new list on each call, holding all seven areas sorted by ascending ZOrder.
		/// List.Sort is not stable, so areas with equal ZOrder, such as the defaults that are all
		/// 0, come back in no fixed order. Every area must be non-null or the comparer throws.
		/// </summary>
		internal static List<IRectangleAreaSettings> GetZorderAreaSettings(IDrawingSettings settings)
		{
			List<IRectangleAreaSettings> result = null ;
			result = new List<IRectangleAreaSettings>();
			result.Add(settings.AdaptersAdresses);
			result.Add(settings.AdaptersArea);
			result.Add(settings.SignalStrengthBar);
			result.Add(settings.GenericInfoArea);
			result.Add(settings.SignalStrengthArea);
			result.Add(settings.SecutityInfoArea);
			result.Add(settings.NetworkRadar);
			// The delegate is created once and reused by later calls.
			if (null == areaComparerZorder)
			{
				areaComparerZorder = new System.Comparison<IRectangleAreaSettings>(AreaComparerZorder);
			}
			result.Sort(areaComparerZorder);
			return(result);
		}
		#endregion

		#region IDisposable Members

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
