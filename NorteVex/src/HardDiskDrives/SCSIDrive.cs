/// <summary>
///  Represents the class of SCSIDrive
/// </summary>
namespace NorteVex.HardDiskDrives
{
	/// <summary>
	/// It expresses the SCSI drive.
	/// </summary>
    public sealed class SCSIDrive:HardDiskDrive
	{
		#region Constructor / Destructor
        /// <summary>
        /// form Class constructor(nothing argument).
        /// </summary>
		public SCSIDrive()
		{

		}
        
        /// <summary>
        /// form Class constructor(string argument :The HDD-Path that should be set)
        /// </summary>
        /// <param name="sTarget">HDD-Path</param>
        public SCSIDrive(string sTarget)
        {
            // sTargetDrive is inherited from HardDiskDrive. The parameterless constructor leaves
            // it unset.
            sTargetDrive = sTarget;
        }
		#endregion
	}
}
