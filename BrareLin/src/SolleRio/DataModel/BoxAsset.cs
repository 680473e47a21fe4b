using System;
using System.Data.Services.Client;
using System.Data.Services.Common;

namespace SolleRio.DataModel
{
	/// <summary>
	/// The client keys BoxAsset entities on the Id property, so two instances with the same Id are
	/// treated as one entity when tracked or sent to the service.
	/// </summary>
	[DataServiceKey("Id")]
	public class BoxAsset : Asset
	{
		#region Factory Method

		/// <summary>
		/// Create a new BoxAsset object.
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
		public static BoxAsset CreateBoxAsset(global::System.Guid ID, int resourceColor, global::System.DateTime created, global::System.DateTime lastUpdated, int index, long sequenceNumber, int year, bool blocked)
		{
			// Properties are set through the inherited setters, so any change notification they
			// raise fires during construction; the Id is taken as given, and Guid.Empty is not
			// rejected here.
			return new BoxAsset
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

		#region Navigation Properties

		/// <summary>
		/// There are no comments for Boxes in the schema.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
		public global::System.Data.Services.Client.DataServiceCollection<BoxAssetLine> Boxes
		{
			get
			{
				return this._Boxes;
			}
			// Replacing the collection raises a Boxes change notification, but the new collection
			// may be null and is not checked.
			set
			{
				this._Boxes = value;
				this.OnPropertyChanged("Boxes");
			}
		}
		/// <summary>
		/// The collection starts empty rather than null, so callers can add lines without a null
		/// check.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
		private global::System.Data.Services.Client.DataServiceCollection<BoxAssetLine> _Boxes = new global::System.Data.Services.Client.DataServiceCollection<BoxAssetLine>(null, global::System.Data.Services.Client.TrackingMode.None);

		#endregion
	}
}
