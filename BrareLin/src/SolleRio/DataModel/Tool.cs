using System;
using System.Data.Services.Client;
using System.Data.Services.Common;

namespace SolleRio.DataModel
{
	/// <summary>
	/// Tool is keyed on the Id property, so the client matches records to service entities by their
	/// Guid.
	/// </summary>
	[DataServiceKey("Id")]
	public class Tool : Asset
	{
		#region Factory Method

		/// <summary>
		/// Create a new Tool object.
		/// </summary>
		/// <param name="ID">Initial value of the ID property.</param>
		/// <param name="resourceColor">Initial value of the ResourceColor property.</param>
		/// <param name="created">Initial value of the Created property.</param>
		/// <param name="lastUpdated">Initial value of the LastUpdated property.</param>
		/// <param name="index">Initial value of the Index property.</param>
		/// <param name="sequenceNumber">Initial value of the SequenceNumber property.</param>
		/// <param name="year">Initial value of the Year property.</param>
		/// <param name="blocked">Initial value of the Blocked property.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
		public static Tool CreateTool(global::System.Guid ID, int resourceColor, global::System.DateTime created, global::System.DateTime lastUpdated, int index, long sequenceNumber, int year, bool blocked)
		{
			// Values are copied straight into the inherited properties. SequenceNumber is a long
			// here, unlike Index, and neither is validated.
			return new Tool
			{
				Id = ID,
				ResourceColor = resourceColor,
				Created = created,
				LastUpdated = lastUpdated,
				Index = index,
				SequenceNumber = sequenceNumber,
				Year = year,
				Blocked = blocked,
			};
		}
		#endregion
	}
}
