/*
 * Holds seven rectangle area settings, each created with its own defaults when the object is
 * constructed and all disposed together when it is disposed. The COM-visible properties hand out
 * and replace the area objects by reference. GetZorderAreaSettings reads the same seven areas
 * through the interface and returns them ordered by ZOrder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace sharpwrapi
{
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
		/// Gives each of the seven slots a fresh area with default colours, font and a 100x100
		/// size; NetworkRadar is filled through its property, the others through their fields.
		/// </summary>
		void createDefaultSettings()
		{
			adaptersAdresses = new RectangleAreaSettings();
			adaptersArea = new RectangleAreaSettings();
			signalStrengthBar = new RectangleAreaSettings();
			genericInfoArea = new RectangleAreaSettings();
			signalStrengthArea = new RectangleAreaSettings();
			secutityInfoArea = new RectangleAreaSettings();
			NetworkRadar = new RectangleAreaSettings();
		}
		/// <summary>
		/// Disposes whatever area each slot holds at that moment, including areas handed in through
		/// the setters, and clears the slot, so a second call finds only nulls and does nothing.
		/// </summary>
		void releaseSettings()
		{
			if (null != adaptersAdresses)
			{
				adaptersAdresses.Dispose();
				adaptersAdresses = null;
			}
			if (null != networkRadar)
			{ 
				networkRadar.Dispose();
				networkRadar=null; 
			}
			if (null != adaptersArea)
			{
				adaptersArea.Dispose();
				adaptersArea = null;
			}
			if (null != signalStrengthBar)
			{
				signalStrengthBar.Dispose();
				signalStrengthBar = null;
			}
			if (null != genericInfoArea)
			{
				genericInfoArea.Dispose();
				genericInfoArea = null;
			}
			if (null != signalStrengthArea)
			{
				signalStrengthArea.Dispose();
				signalStrengthArea = null;
			}
			if (null != secutityInfoArea)
			{
				secutityInfoArea.Dispose();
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
		/// <summary>
		/// The setters replace the reference without disposing the previous area; whoever takes an
		/// area out keeps it, while the one stored here is disposed with this object.
		/// </summary>
		public virtual IRectangleAreaSettings AdaptersAdresses
		{
			get
			{
				return (this.adaptersAdresses);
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
				return (this.adaptersArea);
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
				return (this.signalStrengthBar);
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
				return (this.genericInfoArea);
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
				return (this.signalStrengthArea);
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
				return (this.secutityInfoArea);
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
				return (this.networkRadar);
			}
			set
			{
				this.networkRadar = value;
			}
		}
		#endregion

		#region my members used to expose areas to specific sorting
		/// <summary>
		/// Sorts ascending, so a lower ZOrder comes first; for example ZOrder 2 against 5 gives -3.
		/// </summary>
		private static int AreaComparerZorder(IRectangleAreaSettings a, IRectangleAreaSettings b)
		{
			return (a.ZOrder - b.ZOrder);
		}
		/// <summary>
		/// Built on first use and reused by later sorts.
		/// </summary>
		private static System.Comparison<IRectangleAreaSettings> areaComparerZorder;
		/// <summary>
		/// Works on any IDrawingSettings, not only this class. Every area must be non-null, because
		/// the comparison reads ZOrder from both. List.Sort is not stable, so areas with equal
		/// ZOrder come back in no fixed order; all seven have the default of 0.
		/// </summary>
		internal static List<IRectangleAreaSettings> GetZorderAreaSettings(IDrawingSettings settings)
		{
			List<IRectangleAreaSettings> result = new List<IRectangleAreaSettings>();
			result.Add(settings.AdaptersAdresses);
			result.Add(settings.AdaptersArea);
			result.Add(settings.SignalStrengthBar);
			result.Add(settings.GenericInfoArea);
			result.Add(settings.SignalStrengthArea);
			result.Add(settings.SecutityInfoArea);
			result.Add(settings.NetworkRadar);
			if (null == areaComparerZorder)
			{
				areaComparerZorder = new System.Comparison<IRectangleAreaSettings>(AreaComparerZorder);
			}
			result.Sort(areaComparerZorder);
			return(result);
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only the disposing path releases the areas; a call with false does nothing.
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
